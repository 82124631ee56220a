/*
 * Shared base for structures that join their grid neighbours: subclasses supply
 * UpdateConnectedSprite, and NewConnectorCreated runs it before TheGrid.UpdateGridTiles so the
 * tiles refresh after the shapes are recalculated. The helpers call SetTiles on each given
 * structure and turn transforms into position-only ControllerBackendObject records.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class ConnectController : StructureController
{
  protected ConnectController() { }
  
  // Sets up correct sprites, transforms etc. for all connect structures of the same type in scene
  protected abstract void UpdateConnectedSprite();

  public void NewConnectorCreated()
  {
    UpdateConnectedSprite();
    TheGrid.instance.UpdateGridTiles();
  }
  
  protected void SetupTiles<T>(List<T> connectedStructures) where T : ConnectStructure
  {
    for (int i = 0; i < connectedStructures.Count; i++)
    {
      connectedStructures[i].SetTiles();
    }
  }
  
  protected List<ControllerBackendObject> ConstructConnectControllerBackend(List<Transform> input)
  {
    List<ControllerBackendObject> list = new List<ControllerBackendObject>();

    for (int i = 0; i < input.Count; i++)
    {
      ControllerBackendObject backendObject = new ControllerBackendObject(input[i].position);
      list.Add(backendObject);
    }

    return list;
  }
}
