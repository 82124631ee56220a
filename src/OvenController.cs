using System.Collections.Generic;
using UnityEngine;

public class OvenController : StructureController
{
  #region Variables
  protected List<Oven> ovensInScene = new List<Oven>();
  #endregion

  #region Accessers
  public List<Oven> GetOvens()
  {
    return ovensInScene;
  }

  #endregion

  public Oven AddOvenToScene(Vector2 worldCord, Globals.AreaLevel areaLevel)
  {
    GameObject newObject = Instantiate(structurePrefab, worldCord, Quaternion.identity) as GameObject;
    ManageInstantiatedObject(newObject);

    Oven oven = newObject.GetComponent<Oven>();
    ovensInScene.Add(oven);

    oven.areaLevelOven = areaLevel;

    return oven;
  }

  /// <summary>
  /// Inactive ovens are skipped. Returns the first colliding oven in list order, or null.
  /// </summary>
  public Oven IsCollidingWithOven(Vector3 position)
  {
    for (int i = 0; i < ovensInScene.Count; i++)
    {
      if (ovensInScene[i].isOvenActive)
      {
        if (ovensInScene[i].CollidesWithOven(position))
        {
          return ovensInScene[i];
        }
      }
    }

    return null;
  }

  #region Recycle Bin Logic
  /// <summary>
  /// Applies to every oven, active or not.
  /// </summary>
  public void SetOvensOpen(bool state)
  {
    
    for (int i = 0; i < ovensInScene.Count; i++)
    {
      ovensInScene[i].isRecycleBinOpen = state;
    }
  }


  #endregion

  /// <summary>
  /// Search ovens in scene after oven with correct area level.
  /// This area level should be the current play area
  /// </summary>
  public Oven OvenFromArea(Globals.AreaLevel areaLevel)
  {
    // Returns the first match, or null if no oven has that area level.
    return ovensInScene.Find(o => o.areaLevelOven == areaLevel);
  }

  /// <summary>
  /// Trigger oven production for all ovens in same area or lower
  /// </summary>
  /// <param name="areaLevel">Current area</param>
  public void CheckOvenProduction(Globals.AreaLevel areaLevel)
  {
    for (int i = 0; i < ovensInScene.Count; i++)
    {
      // Compares the enum's underlying values, so AreaLevel members must be declared in ascending
      // area order for "same area or lower" to hold.
      if (ovensInScene[i].areaLevelOven <= areaLevel)
      {
        ovensInScene[i].ProduceLettersAccesser();
      }
    }
  }
}
