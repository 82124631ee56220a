/*
 * Tracks how often each noun and verb has been spelled right and wrong. New attempts are merged
 * into one WordContainer per word, and WordsUpdated is raised with the changed entry. Each word's
 * adaptation state, derived from those counts, decides how many letters the player must spell and
 * whether letter outlines show. It also keeps a learning pool of at most five nouns, from which
 * GetNeedFromLearningPool draws a noun the building controller currently lists as available.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class WordController : Serializer {
	public Action<WordContainer> WordsUpdated;
	public Action LearningPoolUpdated;

	public List<WordContainer> words = new List<WordContainer>();
	public List<ItemDatabase.Noun> learningPool = new List<ItemDatabase.Noun>();

	public enum wordAdaptationState {
		state1,
		state2,
		state3,
		state4,
		state5,
		state6
	}
	
	/// <summary>
	/// Counts correct spellings only.
	/// </summary>
	public int totalWordsSpelled {
		get {
			int total = 0;
			foreach (WordContainer w in words) {
				total += w.timesSpelledCorrectly;
			}
			return total;
		}
	}
	
	public override void Load() {
	}

	public override void Save() {
	}

	public void ResetController() {
		words = new List<WordContainer>();
		learningPool = new List<ItemDatabase.Noun>();
	}

	/// <summary>
	/// States 1–3 need one letter and states 4–6 need two; the default branch only runs for values
	/// outside the declared states.
	/// </summary>
	public int NumberOfLettersToSpell(wordAdaptationState state) {
		int amount = 1;
		switch (state) {
			case wordAdaptationState.state1:
			case wordAdaptationState.state2:
			case wordAdaptationState.state3:
				amount = 1;
				break;
			case wordAdaptationState.state4:
			case wordAdaptationState.state5:
			case wordAdaptationState.state6:
				amount = 2;
				break;
			default:
				Debug.LogWarning("state not implemented yet. Remember to setup in wordcontroller");
				break;
		}
		return amount;
	}
	
	/// <summary>
	/// Outlines show only in state1.
	/// </summary>
	public Letter.letterOutlineVisibility GetLetterVisibilityType(wordAdaptationState state) {
		Letter.letterOutlineVisibility amount = Letter.letterOutlineVisibility.outline;
		switch (state) {
			case wordAdaptationState.state1:
				amount = Letter.letterOutlineVisibility.outline;
				break;
			case wordAdaptationState.state2:
			case wordAdaptationState.state3:
			case wordAdaptationState.state4:
			case wordAdaptationState.state5:
			case wordAdaptationState.state6:
				amount = Letter.letterOutlineVisibility.none;
				break;
			default:
				Debug.LogWarning("state not implemented yet. Remember to setup in wordcontroller");
				break;
		}
		return amount;
	}
	
	public void TriedSpellWord_NOUN(ItemDatabase.Noun noun, bool success) {
		if (success) {
			AddWordNoun(noun, 1, 0);
		} else {
			AddWordNoun(noun, 0, 1);
		}
	}

	public void AddWordNoun(ItemDatabase.Noun itemType) {
		AddWordNoun(itemType, 1, 0);
	}

	/// <summary>
	/// Words are matched on itemType alone. A new word starts with the given counts, so a first
	/// call with (1, 0) records one correct spelling.
	/// </summary>
	public void AddWordNoun(ItemDatabase.Noun itemType, int amountCorrect, int amountIncorrect) {
		WordContainer w = words.Find(p => p.itemType == itemType);
		if (w != null) {
			w.timesSpelledCorrectly += amountCorrect;
			w.timesSpelledIncorrectly += amountIncorrect;
		} else {
			w = new WordContainer(itemType, amountCorrect, amountIncorrect);
			words.Add(w);
		}

		if (WordsUpdated != null) {
			WordsUpdated(w);
		}
	}

	/// <summary>
	/// A word never attempted counts as the easiest state.
	/// </summary>
	public wordAdaptationState GetWordAdaptationState_NOUN(ItemDatabase.Noun noun) {
		WordContainer word = words.Find(p => p.itemType == noun);
		
		//Word does not exists
		if (word == null) {
			return wordAdaptationState.state1;
		}
		
		return word.wordState;
	}
	
	public void TriedSpellWord_VERB(VerbumDatabase.Verb verb, bool success) {
		if (success) {
			AddWordVerb(verb, 1, 0);
		} else {
			AddWordVerb(verb, 0, 1);
		}
	}
	
	public void AddWordVerb(VerbumDatabase.Verb verbType) {
		AddWordVerb(verbType, 1, 0);
	}
	
	public void AddWordVerb(VerbumDatabase.Verb verbType, int amountCorrect, int amountIncorrect) {
		WordContainer w = words.Find(p => p.verbType == verbType);
		if (w != null) {
			w.timesSpelledCorrectly += amountCorrect;
			w.timesSpelledIncorrectly += amountIncorrect;
		}else {
			w = new WordContainer(verbType, amountCorrect, amountIncorrect);
			words.Add(w);
		}
		
		if (WordsUpdated != null) {
			WordsUpdated(w);
		}
	}
	
	public wordAdaptationState GetWordAdaptationState_VERB(VerbumDatabase.Verb verb) {
		WordContainer word = words.Find(p => p.verbType == verb);
		
		//Word does not exists
		if (word == null) {
			return wordAdaptationState.state1;
		}
		
		return word.wordState;
	}

	/// <summary>
	/// Entries whose itemType is none are treated as verbs. Counts are added to any existing entry
	/// rather than replacing it.
	/// </summary>
	public void AddMultipleWords(List<WordContainer> newWords) {
		foreach (WordContainer w in newWords) {
			if (w.itemType != ItemDatabase.Noun.none) {
				AddWordNoun(w.itemType, w.timesSpelledCorrectly, w.timesSpelledIncorrectly);
			} else {
				AddWordVerb(w.verbType, w.timesSpelledCorrectly, w.timesSpelledIncorrectly);
			}
		}
	}

	public ItemDatabase.Noun GetNeedFromLearningPool() {
		ItemDatabase.Noun need = ItemDatabase.Noun.none;

		if (GameController.instance.buildingController.GetAvailableItems().Count == 0) {
			need = ItemDatabase.Noun.none;
		} else {
			// Random.Range(0, 3) on ints yields 0, 1 or 2, so about one call in three ignores the
			// pool. An empty pool always falls back to any available item.
			if (UnityEngine.Random.Range(0, 3) == 0 || learningPool.Count == 0) {
				need = GameController.instance.buildingController.GetAvailableItems()[UnityEngine.Random.Range(0, GameController.instance.buildingController.GetAvailableItems().Count)];
			} else {
				// Each drawn noun that is not available is removed from this copy and another is
				// drawn. If the copy empties, an error is logged and any available item is used
				// instead.
				List<ItemDatabase.Noun> nounList = new List<ItemDatabase.Noun>(learningPool);
				need = nounList[UnityEngine.Random.Range(0, nounList.Count)];
				while (!GameController.instance.buildingController.GetAvailableItems().Contains(need)) {
					nounList.Remove(need);
					if (nounList.Count == 0) {
						Debug.LogError("None of the words in the learning pool is available to the player at the moment");
						need = GameController.instance.buildingController.GetAvailableItems()[UnityEngine.Random.Range(0, GameController.instance.buildingController.GetAvailableItems().Count)];
						break;
					}
					need = nounList[UnityEngine.Random.Range(0, nounList.Count)];
				}
			}
        }

        return need;
	}

	public void AddNounToLearningPool(ItemDatabase.Noun noun) {
        // This local list hides the field and reads word counts from the state controller's game
        // state, not from this controller's own list.
        List<WordContainer> words = GameController.instance.stateController.gameState.words;

        // Orders the pool by correct spellings, highest first, with nouns that have no record
        // last.
        learningPool.Sort(delegate(ItemDatabase.Noun a, ItemDatabase.Noun b) {
            WordContainer wordA = words.Find(w => w.itemType == a);
            WordContainer wordB = words.Find(w => w.itemType == b);

            if (wordA == null) {
                if (wordB == null) {
                    return 0;
                }
                return 1;
            }

            if (wordB == null) {
                return -1;
            }

			return wordB.timesSpelledCorrectly.CompareTo(wordA.timesSpelledCorrectly);
		});

        // Once the pool holds five, the first entry, the best-known noun after sorting, is dropped
        // before the new one is appended. For example, counts a:4, b:1, c:none, d:2, e:0 sort to
        // a, d, b, e, c, and a is removed.
        if(learningPool.Count >= 5) {
            learningPool.RemoveAt(0);
        }
        
        learningPool.Add(noun);

		if (LearningPoolUpdated != null) {
			LearningPoolUpdated();
		}
	}
	
	
}
