/*
 * Decor entry whose category is derived from the numeric range of its DecorType, with a verb and a
 * localized name keyed by the type name.
 */
using System;
using UnityEngine;

[System.Serializable]
public class DecorData : BuildingData {
	public DecorDatabase.DecorType decorType = DecorDatabase.DecorType.none;
	public VerbumDatabase.Verb verb = VerbumDatabase.Verb.none;
	
	public DecorDatabase.DecorCategory GetCategory() {
		// The thousands band picks the category: 0–999 nature, 1000–1999 road, 2000–2999
		// structure, 3000 and up city decor; e.g. house2 (2001) is structure, lamp (3001) city
		// decor.
		int id = (int)decorType;
		if(id < 0) {
			Debug.LogWarning("Structure with decortype " + (int)decorType + " has no category");
			return DecorDatabase.DecorCategory.unassigned;
		} else if(id < 1000) {
			return DecorDatabase.DecorCategory.nature;
		} else if(id < 2000) {
			return DecorDatabase.DecorCategory.road;
		} else if(id < 3000) {
			return DecorDatabase.DecorCategory.structure;
		} else {
			return DecorDatabase.DecorCategory.cityDecor;
		}
	}
	
	public override void UpdateValues<T>(T input) {
		throw new NotImplementedException();
	}

	public override string GetLocalizedName() {
		return Local.STR[decorType.ToString()];
	}

	public VerbumDatabase.Verb getRandomVerb{
		get{
			return verb;
		}
	}

	public bool IsNature(){
		if( GetCategory()  == DecorDatabase.DecorCategory.nature){
			return true;
		} else {
			return false;
		}
	}
}
