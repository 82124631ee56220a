/*
 * Spelling statistics for one word, which is either a noun or a verb with the other field set to
 * none, plus the adaptation level derived from those counts.
 */
using UnityEngine;

[System.Serializable]
public class WordContainer {
	public ItemDatabase.Noun itemType;
	public VerbumDatabase.Verb verbType;
	public int timesSpelledCorrectly;
    public int timesSpelledIncorrectly;

	public WordContainer() {
		itemType = ItemDatabase.Noun.none;
		verbType = VerbumDatabase.Verb.none;
		timesSpelledCorrectly = 0;
    }

	public WordContainer(ItemDatabase.Noun _itemType) : this(_itemType, 0, 0) {
	}

	public WordContainer(ItemDatabase.Noun _itemType, int _timesSpelledCorrectly, int _timesSpelledIncorrectly) {
		itemType = _itemType;
		verbType = VerbumDatabase.Verb.none;
		timesSpelledCorrectly = _timesSpelledCorrectly;
        timesSpelledIncorrectly = _timesSpelledIncorrectly;
	}

	public WordContainer(VerbumDatabase.Verb _verbType, int _timesSpelledCorrectly, int _timesSpelledIncorrectly) {
		verbType = _verbType;
		itemType = ItemDatabase.Noun.none;
		timesSpelledCorrectly = _timesSpelledCorrectly;
        timesSpelledIncorrectly = _timesSpelledIncorrectly;
	}

	public WordController.wordAdaptationState wordState {
		get {
			// Every three correct spellings raise the level and every two incorrect ones lower it,
			// clamped to the enum's range. For example, 7 correct and 3 incorrect give 2 - 1 = 1,
			// state2, while 20 correct and none wrong give 6, clamped to 5, state6.
			int correct = Mathf.FloorToInt(timesSpelledCorrectly/3f);
			int incorrect = Mathf.FloorToInt(timesSpelledIncorrectly/2f);
			WordController.wordAdaptationState state = (WordController.wordAdaptationState)Mathf.Clamp(correct - incorrect, 0, System.Enum.GetValues(typeof(WordController.wordAdaptationState)).Length - 1);
			return state;
		}
	}
}
