/*
 * Holds the inspector-filled list of ItemData and the Noun enum that identifies each item, and
 * bridges the list to saved ItemBackendDatabaseObject records. ConvertToBackendObject turns every
 * item into a fresh backend list, Load hands the backend type to the base class, and
 * ConvertToDatabaseObject copies each loaded record onto the item with the same Noun.
 * GetAvailableItems filters the list through the base class.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemDatabase : Database {

    public List<ItemData> items;
    protected List<ItemBackendDatabaseObject> backendItems;

	public int inspectorPage;

	
	public enum Noun{
		none = -1,

		/// <summary>
		/// Values are explicit, so adding a member never renumbers others; leading zeros are
		/// decimal, making 010 ten and 078 seventy-eight. Related nouns share a tens band, and
		/// unused slots such as 4 to 9 leave room to grow.
		/// </summary>
		bread  			= 000,
		cake		 	= 001,
		knife		 	= 002,
		pie  			= 003,

		buns         	= 010,
		candy        	= 011,
		chips        	= 012,
		icecream     	= 013,
		sugar			= 014,

		cup          	= 020,
		fork         	= 021,
		glass        	= 022,
		plate        	= 023,
		quilt        	= 024,
		rice         	= 025,
		squid        	= 026,
		spoon        	= 027,

		magic        	= 030,
		clown        	= 031,
		lion         	= 032,
		mouse        	= 033,

		cow			 	= 040,
		duck			= 041,
		chicken		    = 042,
		goat		    = 043,
		pig			    = 044,
		juice			= 045,
		banjo			= 046,

		hat			 	= 050,
		boots		 	= 051,
		shoes		 	= 052,
		tshirt		 	= 053,
		pants		 	= 054,
		jacket		 	= 055,
		socks			= 056,
		coat			= 057,

		axe			 	= 060,
		bell		 	= 061,
		ladder		 	= 062,
		fire			= 063,
		water			= 064,

		/// <summary>
		/// This band runs to 078, so its nine entries still fit below the next band at 080.
		/// </summary>
		apple		 	= 070,
		banana		 	= 071,
		carrot		 	= 072,
		cherry		 	= 073,
		corn		 	= 074,
		lemon		 	= 075,
		melon		 	= 076,
		pear		 	= 077,
		salad		 	= 078,

		comb		 	= 080,
		dye			 	= 081,
		hair		 	= 082,
		scissors	 	= 083,
		towel		 	= 084,
		vase		 	= 085,
		wax			 	= 086,

		pills		 	= 090,
		crutch		 	= 091,
		bed			 	= 092,
		bandage		 	= 093,

		one			 	= 100,
		two			 	= 101,
		three		 	= 102,
		four		 	= 103,
		milk		 	= 104,
		table		 	= 105,
		chair		 	= 106,

		book		 	= 110,
		gold		 	= 111,
		paper		    = 112,
		box			 	= 113,

		car			 	= 120,
		van			 	= 121,
		bus			    = 122,
		truck		 	= 123,
		train		    = 124,

		drums		 	= 130,
		flute		 	= 131,
		guitar		 	= 132,
		keyboard	 	= 133,
		violen		 	= 134,

		black			= 140,
		blue			= 141,
		brown			= 142,
		green			= 143,
		red				= 144,
		white			= 145,
		yellow			= 146,

		cave			= 150,
		dirt			= 151,
		flower			= 152,
		fox				= 153,
		rose			= 154,
		shovel			= 155,
		bench			= 156,
		tree			= 157,

		ant				= 160,
		cat				= 161,
		dog				= 162,
		bird			= 163,
		fish			= 164,
		bat				= 165,
		ball			= 166,

		slide			= 170,
		house			= 171,
		swing			= 172,
		kite			= 173,
		bike			= 174,

		gun				= 180,
		cap				= 181,
		badge			= 182,
		prison			= 183,
		locks			= 184,

		card			= 190,
		mail			= 191,
		stamp			= 192,

		pizza			= 200,
		five			= 201,
		six				= 202,
		seven			= 203,
		eight			= 204,
		nine			= 205,
		zero			= 206,

		sun				= 210,
		star			= 211,
		moon			= 212,
		earth			= 213,
		astronaut		= 214,

		teddy			= 220,
		doll			= 221,
		lizard			= 222,
		tank			= 223,
		tower			= 224,

		bear			= 230,
		giraffe			= 231,
		frog			= 232,
		ape				= 233,
		zebra			= 234,
		jaguar			= 235
	}
	
	public ItemData GetItem(Noun itemType) {
        // First item of that Noun, or null if the list has none.
        return items.Find(i => i.itemType == itemType);
	}
	
    public List<ItemData> GetAvailableItems()
    {
        return GetAvailable<ItemData>(items);
    }

    public override void Save() {
        Save(items, ref backendItems);
    }

    public override void Load() {
        Load<ItemBackendDatabaseObject>();
    }

    public override void ConvertToDatabaseObject<T>(List<T> input) {
        List<ItemBackendDatabaseObject> backendObjects = new List<ItemBackendDatabaseObject>();
        backendObjects = input as List<ItemBackendDatabaseObject>;
        for(int i = 0; i < backendObjects.Count; i++) {
            // Input must be a List<ItemBackendDatabaseObject>; records with a Noun that matches no
            // item are skipped, and a record's values go to the first matching item.
            ItemData itemData = items.Find(j => j.itemType == backendObjects[i].itemType);
            if(itemData != null) {
                itemData.UpdateValues(backendObjects[i]);
            }
        }
    }

    public override void ConvertToBackendObject<T>(List<T> input) {
        List<ItemData> inputItems = new List<ItemData>();
        inputItems = input as List<ItemData>;
        // Rebuilt on every call, so afterwards backendItems holds one record per item, in list
        // order, and nothing from a previous save.
        backendItems = new List<ItemBackendDatabaseObject>();
        for(int i = 0; i < inputItems.Count; i++) {
            backendItems.Add(new ItemBackendDatabaseObject(inputItems[i]));
        }
    }
}
