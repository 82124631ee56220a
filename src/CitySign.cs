/*
 * Shows the town's name and the chosen avatar. Each click moves to the next avatar and redraws the
 * sign, except for an online spectator. Init may run many times but adds the click handler only
 * once.
 */
using UnityEngine;

[RequireComponent(typeof(Clickable))]
public class CitySign : MonoBehaviour {

	public TextMesh cityNameText;
	public SpriteRenderer avatarRenderer;

	protected bool subscribed;

	public Clickable clickable {
		get { return GetComponent<Clickable>(); }
	}

	protected CitySignController controller {
		get { return GameController.instance.citySignController; }
	}

	public void Init() {
		cityNameText.text = controller.cityName;
		avatarRenderer.sprite = controller.GetSelectedAvatar();
		if (!subscribed) {
			clickable.interAct += Clicked;
			subscribed = true;
		}
	}

	protected void Clicked(MouseTouchState mouseTouchState, ref bool used) {
		if (GameController.instance.isOnlineSpectator) {
			return;
		}
		// With 3 avatars, id 2 wraps to (2 + 1) % 3 = 0, the first avatar.
		controller.SetAvatarID((controller.GetAvatarID() + 1) % controller.avatars.Count);
		Init();
		used = true;
	}
}
