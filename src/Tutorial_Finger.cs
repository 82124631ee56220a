/*
 * A tutorial hand that shows the player gestures. Its coroutines tap in place, saw over a tool or
 * drag from one object to another, and each replaces whatever gesture was running; DisableFinger
 * or SuspendFingerRoutine stop them. Drag targets come through the game controller: the oven of
 * the current area, the running spellword, or the first citizen wanting the item's type.
 */
using UnityEngine;
using System.Collections;

public class Tutorial_Finger : MonoBehaviour
{

	public Sprite fingerUpSprite;
	public Sprite fingerDownSprite;
	public float gestureTime = 1f;

	protected SpriteRenderer spriteRenderer
	{
		get { return GetComponent<SpriteRenderer>(); }
	}

	public void EnableFinger()
	{
		gameObject.SetActive(true);
		spriteRenderer.enabled = true;
	}

	public void DisableFinger()
	{
		StopAllCoroutines();
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Hides the sprite but leaves the object and its gesture running.
	/// </summary>
	public void SetObjectState(bool state)
	{
		spriteRenderer.enabled = state;
	}

	public void SetPosition(Vector3 position)
	{
		// Keeps its own z, so moving never changes draw depth.
		transform.position = new Vector3(position.x, position.y, transform.position.z);
	}

	public void SetScale(float scale)
	{
		transform.localScale = new Vector3(scale, scale, 1);
	}

	public void SetFingerDown()
	{
		spriteRenderer.sprite = fingerDownSprite;
	}

	public void SetFingerUp()
	{
		spriteRenderer.sprite = fingerUpSprite;
	}

	public void SuspendFingerRoutine()
	{
		StopAllCoroutines();
	}

	// the GUI camera shows it, over the GUI; or the main camera, in the town
	public void MoveToGUISpace()
	{
		gameObject.layer = Interactable.guiLayer;
	}

	public void MoveToGameSpace()
	{
		gameObject.layer = 0;
	}

	public void SetFingerActive()
	{
		StopAllCoroutines();
		StartCoroutine(Tap());
	}

	protected IEnumerator Tap()
	{
		while (true)
		{
			SetFingerDown();
			// Half the gesture time is spent down and half up, so one tap lasts gestureTime; for
			// example, 1 second gives 0.5 down and 0.5 up.
			yield return new WaitForSeconds(gestureTime / 2);
			SetFingerUp();
			yield return new WaitForSeconds(gestureTime / 2);
		}
	}

	public void MoveLetterToOven(Transform letter)
	{
		ShowDrag(letter, NearestOven(), true);
	}

	public void MoveLetterToNearestOvenOnce(Transform letter)
	{
		ShowDrag(letter, NearestOven(), false);
	}

	public void MoveLetterToSpellword(Transform letter)
	{
		ShowDrag(letter, GameController.instance.lettersController.spellword, true);
	}

	public void MoveItemToCitizen(Transform item)
	{
		SkyItem skyItem = item.GetComponent<SkyItem>();
		// If no citizen wants the item, the target is null and the drag stops at once.
		ShowDrag(item, GameController.instance.citizenController.citizenObjectsInScene.Find(c => c.wantsItemType == skyItem.item.itemType), true);
	}

	// moves back and forth over the tool, as sawing does
	public void ShowSawTree(Transform tool)
	{
		StopAllCoroutines();
		StartCoroutine(Saw(tool));
	}

	protected IEnumerator Saw(Transform tool)
	{
		SetFingerDown();
		while (tool != null)
		{
			for (float t = 0; t < gestureTime && tool != null; t += Time.deltaTime)
			{
				// Swings 0.5 to either side of the tool once per gestureTime, and stops when the
				// tool is destroyed.
				SetPosition(tool.position + new Vector3(Mathf.Sin(t / gestureTime * 2 * Mathf.PI) * 0.5f, 0, 0));
				yield return null;
			}
		}
	}

	Oven NearestOven()
	{
		return GameController.instance.ovenController.OvenFromArea(GameController.instance.progressionSystem.areaLevel);
	}

	protected void ShowDrag(Transform from, Component to, bool repeat)
	{
		StopAllCoroutines();
		StartCoroutine(Drag(from, to, repeat));
	}

	// until the thing dragged or the place it goes is gone
	protected IEnumerator Drag(Transform from, Component to, bool repeat)
	{
		do
		{
			if (from == null || to == null)
			{
				yield break;
			}
			Vector3 start = from.position;
			SetPosition(start);
			SetFingerDown();
			// If the target disappears mid-move, the loop ends early and the next pass stops the
			// routine.
			for (float t = 0; t < gestureTime && to != null; t += Time.deltaTime)
			{
				SetPosition(Vector3.Lerp(start, to.transform.position, t / gestureTime));
				yield return null;
			}
			SetFingerUp();
			yield return new WaitForSeconds(gestureTime / 2);
		} while (repeat);
	}
}
