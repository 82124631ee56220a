/*
 * Holds one saved city as plain fields so it can be serialized whole: player progress (avatar, xp,
 * gold), one list per kind of placed object or effect, the word statistics and learning pool, the
 * city name, the camera position and the sky-letter allowance. The copy constructor builds a
 * snapshot whose lists can be changed without touching the source.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class GameState {
	//SERIALIZE ALL BELOW HERE
	public int avatarID;

	public float xp = 0;
	public int totalGold = 0;

	public List<BuildingBackendObject> buildings = new List<BuildingBackendObject>();
	public List<DecorBackendObject> decors = new List<DecorBackendObject>();
	public List<CageBackendObject> cages = new List<CageBackendObject>();
	public List<FartCageBackendObject> fartCages = new List<FartCageBackendObject>();
	public List<CitizenBackendObject> citizen = new List<CitizenBackendObject>();
	public List<MonsterBackendObject> monsters = new List<MonsterBackendObject>();
	public List<RoadBackendObject> roads = new List<RoadBackendObject>();
	public List<ControllerBackendObject> slime = new List<ControllerBackendObject>();
	public List<ControllerBackendObject> fartClouds = new List<ControllerBackendObject>();
	public List<WordContainer> words = new List<WordContainer>();
	public List<ItemDatabase.Noun> learningPool = new List<ItemDatabase.Noun>();

	public string cityName = string.Empty;

	public float cameraPositionX = 0;
	public float cameraPositionY = 0;

	public int allowedSkyLettersAmount = 0;
	// END OF SERIALIZATION

	public GameState() {

	}

	/// <summary>
	/// Each list is rebuilt with new List&lt;T&gt;(source), so adding or removing entries in the
	/// copy leaves the original list alone. The entries themselves are the same objects, so a
	/// WordContainer edited through the copy is edited in the source too.
	/// </summary>
	public GameState(GameState gs) {
		buildings = new List<BuildingBackendObject>(gs.buildings);
		decors = new List<DecorBackendObject>(gs.decors);
		cages = new List<CageBackendObject>(gs.cages);
		fartCages = new List<FartCageBackendObject>(gs.fartCages);
		citizen = new List<CitizenBackendObject>(gs.citizen);
		monsters = new List<MonsterBackendObject>(gs.monsters);

		roads = new List<RoadBackendObject>(gs.roads);

		slime = new List<ControllerBackendObject>(gs.slime);
		fartClouds = new List<ControllerBackendObject>(gs.fartClouds);

		words = new List<WordContainer>(gs.words);
		learningPool = new List<ItemDatabase.Noun>(gs.learningPool);
		
		cityName = gs.cityName;
		avatarID = gs.avatarID;

		xp = gs.xp;
		totalGold = gs.totalGold;

		cameraPositionX = gs.cameraPositionX;
		cameraPositionY = gs.cameraPositionY;

		allowedSkyLettersAmount = gs.allowedSkyLettersAmount;
	}

	
}
