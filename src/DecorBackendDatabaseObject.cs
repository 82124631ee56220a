/*
 * Serializable save record for a decor piece: its type (default none), footprint sizes and build
 * time on top of the base record, copied field by field either from another record or from a
 * DecorData.
 */
using System;
using UnityEngine;

[System.Serializable]
public class DecorBackendDatabaseObject : BackendDatabaseObject {
	public DecorDatabase.DecorType decorType = DecorDatabase.DecorType.none;
	public int xSize;
	public int ySize;
	public int buildTime;

	public DecorBackendDatabaseObject() : base(){}

	public DecorBackendDatabaseObject(DecorBackendDatabaseObject decorBackend) : base(decorBackend) {
		this.decorType = decorBackend.decorType;
		this.xSize = decorBackend.xSize;
		this.ySize = decorBackend.ySize;
		this.buildTime = decorBackend.buildTime;
	}

	public DecorBackendDatabaseObject(DecorData decorData) : base(decorData) {
		this.decorType = decorData.decorType;
		this.xSize = decorData.xSize;
		this.ySize = decorData.ySize;
		this.buildTime = decorData.buildTime;
	}
}
