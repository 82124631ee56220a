/*
 * Stores the city name and avatar index shown on the start and in-game signs, pushing both values
 * to the game state controller whenever either setter runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class CitySignController : MonoBehaviour {

  public CityStartSign guiStartSign;
  public CitySign inGameSign;

  public List<Sprite> avatars;

  private string _cityName = "City";
  public string cityName {
    get { return _cityName; }
    set {
      _cityName = value;
      GameController.instance.stateController.SetGameStateCityInfo(value, avatarID);        
    }
  }

  private int _avatarID;
  public int avatarID {
    get { return _avatarID; }
    set {
      _avatarID = value;
      GameController.instance.stateController.SetGameStateCityInfo(cityName, value);
    }
  }

  public void Setup() {
    guiStartSign.SetupAsClosed();
    inGameSign.Init();
  }

  public void SetupFromSaveFile(string inputCityName, int inputAvatarID) {
    // A null or empty saved name keeps the current one, default "City"; the name is set before
    // avatarID so the avatar setter's push carries it.
    if(inputCityName != null && inputCityName != string.Empty){
    	cityName = inputCityName;
    }
    avatarID = inputAvatarID;

    inGameSign.Init();
    guiStartSign.SetupChildren();
  }

  public Sprite GetAvatar(int ID) {
    if(ID < 0 || ID >= avatars.Count) {
      Debug.LogError("Tried to get avatar with ID " + ID + ". No avatar with that ID. Returning avatar with ID 0");
      return avatars[0];
    }
    return avatars[ID];
  }

  public void SetAvatarID(int ID) {
    // Invalid IDs are clamped to 0, e.g. ID 7 with 5 avatars stores 0.
    if(ID < 0 || ID >= avatars.Count) {
      Debug.LogError("Tried to set avatarID to "+ ID +". No avatar with that ID. Setting avatarID to 0");
      avatarID = 0;
    } else {
      avatarID = ID;
    }
  }

  public int GetAvatarID() {
    return avatarID;
  }
  
  public Sprite GetSelectedAvatar() {
    return avatars[avatarID];
  }
}
