using UnityEngine;
using System;
using System.Collections;

public class Oven : MonoBehaviour
{

	public Globals.AreaLevel areaLevelOven;
	public float productionInterval = 3f;
	public Vector3 skyOffset = new Vector3(0, 4, 0);

	public bool isRecycleBinOpen;
	public event Action recieveLetterCallback;

	protected bool producing;

	// only the ovens of the areas that are open bake
	public bool isOvenActive
	{
		get { return areaLevelOven <= GameController.instance.progressionSystem.areaLevel; }
	}

	public bool CollidesWithOven(Vector3 position)
	{
		return collider2D.OverlapPoint(position);
	}

	public void ProduceLettersAccesser()
	{
		ProduceLettersAccesser(null);
	}

	// keeps the sky of its area filled with letters; calls back when the first one is out
	public void ProduceLettersAccesser(Action callback)
	{
		if (!producing)
		{
			producing = true;
			StartCoroutine(ProduceLetters(callback));
		}
		else if (callback != null)
		{
			callback();
		}
	}

	protected IEnumerator ProduceLetters(Action callback)
	{
		while (producing)
		{
			if (isOvenActive && GameController.instance.lettersController.ShouldSpawnLetter(areaLevelOven))
			{
				Vector3 skyPosition = transform.position + skyOffset + new Vector3(UnityEngine.Random.Range(-2f, 2f), 0, 0);
				if (GameController.instance.lettersController.AddSkyLetter(skyPosition, transform.position, areaLevelOven) != null && callback != null)
				{
					callback();
					callback = null;
				}
			}
			yield return new WaitForSeconds(productionInterval);
		}
	}

	public void StopLetterProduction()
	{
		producing = false;
		StopAllCoroutines();
	}

	public void OpenRecycleBin()
	{
		isRecycleBinOpen = true;
	}

	public void CloseRecycleBin()
	{
		isRecycleBinOpen = false;
	}

	// the letter goes back into the oven, and a new one comes out later
	public void RecieveLetter(SkyLetter skyLetter)
	{
		GameController.instance.lettersController.RemoveLetter(skyLetter);
		AudioController.instance.PlaySoundEffectNow("General Click Sound");
		if (recieveLetterCallback != null)
		{
			recieveLetterCallback();
		}
	}
}
