/*
 * Stores a letter as a number that is also its CharType, and on every set refreshes its text and
 * sprite from that type.
 */
using UnityEngine;

public class Letter : MoveScaleAbleObject {

	// how much of a letter a spellword shows before it is answered
	public enum letterOutlineVisibility {
		none,
		outline,
		full
	}

	protected int _letterNumericValue;
	public string letter { get; protected set; }

	public CharType charType {
		get { return (CharType)_letterNumericValue; }
	}

	public int letterNumericValue {
		get { return _letterNumericValue; }
		set {
			_letterNumericValue = value;
			// The type's name is the key into Local.STR.
			letter = Local.STR[charType.ToString()];
			LetterData letterData = GameController.instance.letterDatabase.GetLetterDataFromType(charType);
			// Without a renderer or letter data, the old sprite stays.
			if (spriteRenderer != null && letterData != null) {
				spriteRenderer.sprite = letterData.sprite;
			}
		}
	}

	protected SpriteRenderer spriteRenderer {
		get { return GetComponent<SpriteRenderer>(); }
	}
}
