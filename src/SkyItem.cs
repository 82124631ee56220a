using UnityEngine;

[RequireComponent(typeof(Dragable))]
[RequireComponent(typeof(FloatTowards))]
[RequireComponent(typeof(FloatingInSky))]
public class SkyItem : SceneObject {

	// three items of a kind make one of the next tier
	public enum SkyItemTier {
		tier1,
		tier2,
		tier3
	}

	public ItemData item;
	public SkyItemTier skyItemTier;
	public Transform goToTransform;		// the structure it came from
	public int coinsPerTier = 5;

	public FloatTowards floatTowards {
		get { return GetComponent<FloatTowards>(); }
	}

	public FloatingInSky floatingInSky {
		get { return GetComponent<FloatingInSky>(); }
	}

	public void SetupAccesser(ItemData item, Citizen citizen, Transform goToTransform, SkyItemTier skyItemTier) {
		this.item = item;
		this.goToTransform = goToTransform;
		GetComponent<SpriteRenderer>().sprite = item.sprite;
		SetSkyTier(skyItemTier);
		floatTowards.SetTarget(citizen == null ? null : citizen.transform);
		GetComponent<Dragable>().StopDragEvent += StoppedDragging;
	}

	public void SetSkyTier(SkyItemTier skyItemTier) {
		this.skyItemTier = skyItemTier;
		float scale = 1 + 0.25f * (int)skyItemTier;
		transform.localScale = new Vector3(scale, scale, 1);
	}

	public bool IsAttachedToTransform(Transform t) {
		return floatTowards.IsObjectTetheredToTransform(t);
	}

	// dropped on a creature that wants it, it is given away; a citizen pays coins and xp for it (a monster pays its own)
	protected void StoppedDragging() {
		Creature creature = GameController.instance.CheckCreatures(transform, item.itemType);
		if (creature != null && creature.ReceiveItem(item.itemType)) {
			if (creature is Citizen) {
				CoinController.instance.SpawnCoins(creature.transform.position, coinsPerTier * ((int)skyItemTier + 1));
				GameController.instance.progressionSystem.AddXpAndParticles(transform.position);
			}
			GameController.instance.itemController.RemoveSkyItem(this);
		}
	}
}
