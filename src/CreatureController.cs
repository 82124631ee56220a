using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This class contains the basic functionality for Citizens and Monsters.
/// </summary>
public class CreatureController : ObjectController {
	public float collisionDistanceToCreature;
	public GameObject creaturePrefab;//The Creature prefab is a generic citizen Prefab
	
	//Creature extends Mono so its legal to do
	public T CheckCreatureItemHoverCollision<T> (Transform transform, ItemDatabase.Noun itemType, ref List<T> creatures) where T : Creature {
		foreach (T citizen in creatures) {
			// Returns the first creature in list order that has a need, touches the position and
			// wants this item. Returns null if there is none.
			if (citizen.wantsItemType != ItemDatabase.Noun.none && citizen.CollidesWithCreature (transform.position) && citizen.WantsItem (itemType)) {			
				return citizen;
			}
		}
		return null;
	}
}
