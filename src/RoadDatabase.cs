/*
 * Lists road kinds and their entries, each a building with the connection pieces that make up the
 * road. GetRoadData returns the first entry of a type, or null if there is none. The saved form
 * carries the road type plus the base fields.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoadDatabase : Database {

	public List<RoadData> roads;

	public enum RoadType{
		Road_Dirt = 0,
		Road_Cobble = 1,
		Road_Blue = 2,
		Road_Asphalt = 3,
		Road_Dirt2 = 4
	}

	public RoadData GetRoadData(RoadType roadType){
		return roads.Find(c=>c.roadType == roadType);
	}
}

[System.Serializable]
public class RoadData : BuildingData{
	public RoadDatabase.RoadType roadType;

	public List<ConnectionPiece> roadPieces;

	public RoadData(){

	}
}

[System.Serializable]
public class RoadBackendDatabaseObject : BackendDatabaseObject{
	public RoadDatabase.RoadType roadType;

	public RoadBackendDatabaseObject(){
		
	}

	public RoadBackendDatabaseObject(RoadBackendDatabaseObject roadBackend) : base(roadBackend){
		roadType = roadBackend.roadType;
	}

	public RoadBackendDatabaseObject(RoadData roadData) : base (roadData){
		roadType = roadData.roadType;
	}
}
