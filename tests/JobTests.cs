// One test for each job the game offers (shared/jobs.md), through the game's own code as the host joins it.
using System.Linq;
using UnityEngine;
using Xunit;

public class JobTests {
	static GameController game { get { return GameController.instance; } }

	[Fact]
	public void Intro_PlaysTheAdAndIntroThenLoadsTheGameScene() {
		TestGame.Open(Scenes.First);
		TestGame.Wait(3);
		Assert.Equal(Scenes.Intro, PlayerLoop.loadedScene);
		TestGame.Wait(6);
		Assert.Equal(Scenes.Game, PlayerLoop.loadedScene);
		Assert.Contains("Advertisement: showing an ad", TestGame.log.ToString());
	}

	[Fact]
	public void StartScreen_ShowsTheShippedTownAndTheFourMonsters() {
		TestGame.Open(Scenes.Game);
		TestGame.Wait(8);
		Assert.True(game.isStartScreen);
		Assert.Equal(2, game.buildingController.buildingsInScene.Count);
		Assert.Equal(5, game.roadController.roadsInScene.Count);
		Assert.Equal(2, game.citizenController.citizenObjectsInScene.Count);
		Assert.Equal(4, game.monsterController.monstersObjectsInScene.Select(m => m.monsterType).Distinct().Count());
	}

	[Fact]
	public void NewGame_InAnEmptySlotStartsTheTutorial() {
		TestGame.StartNewGame();
		Assert.False(game.isStartScreen);
		Assert.Equal(HelperFunctions.SaveKey.WORLD1, game.stateController.saveKey);
		Assert.True(TutorialController.instance.tutorialRunning);
		Assert.Empty(game.buildingController.buildingsInScene);
		Assert.NotEmpty(game.lettersController.skyLettersInScene);
	}
}
