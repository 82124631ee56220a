/*
 * Defines every decor type and the categories they fall into, and keeps the inspector-filled decor
 * list with a lookup by type and an availability filter through the base class.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DecorDatabase : Database {
	
	public enum DecorType {
		none = -1,
		
		/// <summary>
		/// Leading zeros are decimal in C#, so 010 is ten and 080 is eighty; families of ten share
		/// a tens band, and the thousands band fixes the category in DecorData.GetCategory.
		/// </summary>
		greenPineTree				= 000,
		bluePineTree				= 001,
		pinkPineTree  			= 002,
		
		greenSphereTree			= 010,
		blueSphereTree			= 011,
		yellowSphereTree		= 012,
		
		greenOakTree			= 020,
		blueOakTree				= 021,
        pinkOakTree             = 022,
		
		greenSpiralTree			= 030,
		orangeSpiralTree		= 031,
        purpleSpiralTree        = 032,
		
		blueSquareTree			= 040,
		pinkSquareTree			= 041,
		yellowSquareTree		= 042,
		
		greenHeartTree			= 050,
		blueHeartTree   		= 051,
		pinkHeartTree   		= 052,
		
		greenHeart2Tree			= 060,
		yellowHeart2Tree		= 061,
		purpleHeart2Tree		= 062,

        greenBigTree            = 070,
        orangeBigTree           = 071,
        purpleBigTree           = 072,
		
		fartTree1 				= 080,
		fartTree2 				= 081,
		fartTree3 				= 082,
		
		slimeTree1				= 090,
		slimeTree2				= 091,
		slimeTree3				= 092,
		slimeTree4				= 093,
		
		/// <summary>
		/// Rocks (100s) and bushes (200s) still sit below 1000, so they count as nature.
		/// </summary>
		singleRockOne			= 100,
		clusterRocksOne			= 110,
		clusterRocksTwo			= 111,
		
		greenBush1				= 200,
		blueBush1				= 201,
		orangeBush1				= 202,
		
		greenBush2				= 210,
		pinkBush2				= 211,
		purpleBush2				= 212,
		
		/// <summary>
		/// No member falls in 1000–1999, so none is classed as road; houses land in structure and
		/// 3000 upward in city decor.
		/// </summary>
		house1					= 2000,
		house2					= 2001,
		house3					= 2002,
		house4					= 2003,
		
		benchWood				= 3000,
		lamp					= 3001,
		swing					= 3002,
		well					= 3003,
		clock					= 3004,
		slide					= 3005,
		bench2					= 3006,
		birdhouse				= 3007,
		giftPile				= 3008,
		lamp2					= 3009,
        statueFemale            = 3010,
        statueGuy               = 3011,
		
		flowerbedFlower			= 3020,
		flowerbedMushroom       = 3021,
		pottedPlant             = 3022,
		flowerArch              = 3023,
		flowerArch2             = 3024,
		mushroomBig             = 3025,

		fountainRound					= 3030,
		fountain2						= 3031,
		fountain3						= 3032,

		art1							= 3040
	}
	
	public enum DecorCategory {
		unassigned,
		nature,
		structure,
		road,
		cityDecor
	}
	
	/// <summary>
	/// Starts empty rather than null, so lookups on an unfilled list return null instead of
	/// throwing.
	/// </summary>
	public List<DecorData> decors = new List<DecorData>();
	
	public DecorData GetDecorData(DecorType decorType) {
		// Returns the first entry of that type, or null when none exists.
		return decors.Find(d => d.decorType == decorType);
	}
	
	public List<DecorData> GetAvailableDecor () {
		return GetAvailable<DecorData>(decors);
	}

	public override void Save () {
		throw new NotImplementedException ();
	}

	public override void Load () {
		throw new NotImplementedException ();
	}

	public override void ConvertToBackendObject<T> (List<T> input) {
		throw new NotImplementedException ();
	}
	public override void ConvertToDatabaseObject<T> (List<T> input) {
		throw new NotImplementedException ();
	}
}
