/*
 * Holds the scene's list of CitizenData and bridges it to saved CitizenBackendDatabaseObject
 * records. ConvertToBackendObject turns every citizen into a fresh backend list, loading hands the
 * backend type to the base class, and ConvertToDatabaseObject copies each loaded record onto the
 * citizen of the same type. Lookups and unlock changes match on CitizenType.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CitizenDatabase : Database {

    public List<CitizenData> citizens;
    protected List<CitizenBackendDatabaseObject> backendCitizens;

    public enum CitizenType {
        /// <summary>
        /// Members after None are numbered implicitly from 0, so inserting one shifts the numbers
        /// of all that follow.
        /// </summary>
        None = -1,
        acrobat,
        astronaut,
        baker,
        boy,
        cannonKing,
        captain,
        cheerleader,
        chineseGirl,
        clown,
        doctor,
        farmer,
        fireman,
        fisher,
        gardener,
        gentleMan,
        girl,
        grocer,
        hairDresser,
        librarian,
        maestro,
        mayor,
        mechanic,
        musician,
        nurse,
        oldLady,
        oldMan,
        painter,
        police,
        postMan,
        rockstar,
        robot,
        sailor,
        santa,
        scientist,
        soccerPlayer,
        teacher,
        zooKeeper,
        princess,
        queen
    }

    public CitizenData GetCitizen(CitizenType type) {
        CitizenData citizenData = null;
        // The loop does not stop at a match, so with duplicate types the last entry wins; no match
        // yields null plus a warning.
        foreach (var citizen in citizens) {
            if (citizen.citizenType == type) {
                citizenData = citizen;
            }
        }
        if (citizenData == null) {
            Debug.LogWarning(string.Format("could not find citizen of type: " + type + " in database.\nAdd citizen type to the citizenDatabase in GameController prefab"));
        }
        return citizenData;
    }

    public List<CitizenData> GetAvailableCitizen() {
        return GetAvailable(citizens);
    }

    public void SetCitizenState(CitizenType type, bool state){
        try
        {
            // Find returns null for a missing type, so the property write throws; the catch only
            // logs it and nothing changes.
            citizens.Find(c => c.citizenType == type).unlocked = state;
        }
        catch(Exception e){
            Debug.Log(string.Format ("exception: {0}", e));
        }
    }

    public override void Save() {
        Save(citizens, ref backendCitizens);
    }
    
    public override void Load() {
        Load<CitizenBackendDatabaseObject>();
    }
    
    public override void ConvertToDatabaseObject<T>(List<T> input) {
        List<CitizenBackendDatabaseObject> backendObjects = new List<CitizenBackendDatabaseObject>();
        backendObjects = input as List<CitizenBackendDatabaseObject>;
        for(int i = 0; i < backendObjects.Count; i++) {
            // Records whose type has no citizen in the list are skipped; input must be a
            // List<CitizenBackendDatabaseObject>.
            CitizenData citizenData = citizens.Find(j => j.citizenType == backendObjects[i].citizenType);
            if(citizenData != null) {
                citizenData.UpdateValues(backendObjects[i]);
            }
        }
    }

    public override void ConvertToBackendObject<T>(List<T> input) {
        List<CitizenData> inputCitizens = new List<CitizenData>();
        inputCitizens = input as List<CitizenData>;
        // Replaced, not appended to, so each call yields exactly one record per citizen, in list
        // order.
        backendCitizens = new List<CitizenBackendDatabaseObject>();
        for(int i = 0; i < inputCitizens.Count; i++) {
            backendCitizens.Add(new CitizenBackendDatabaseObject(inputCitizens[i]));
        }
    }
}
