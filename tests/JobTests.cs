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

public class TownJobTests {
	static GameController game { get { return GameController.instance; } }

	[Fact]
	public void SavingAndContinuing_ASavedTownIsLoadedBackInItsSlot() {
		TestTown.Start();
		TestGame.Input("key M");
		game.decorController.AddNewDecor(new Vector2(3, 3), DecorDatabase.DecorType.blueOakTree, true);
		game.progressionSystem.AddXp(3);
		TestGame.Input("key X");
		TestGame.Wait(1);

		TestGame.Reopen(Scenes.Game);
		TestGame.Wait(8);
		game.startGameController.StartGame(HelperFunctions.SaveKey.WORLD1);
		TestGame.Wait(4);
		Assert.Equal(100, CoinController.instance.coins);
		Assert.Equal(3, game.progressionSystem.xp);
		Assert.Contains(game.decorController.decorInScene, d => d.decorData.decorType == DecorDatabase.DecorType.blueOakTree);
	}

	[Fact]
	public void Letters_OvensSendLettersUpIntoTheSky() {
		TestTown.Start();
		TestGame.Wait(12);
		var letters = game.lettersController.skyLettersInScene;
		Assert.True(letters.Count >= game.lettersController.minimumLettersInTheSky);
		var oven = game.ovenController.OvenFromArea(Globals.AreaLevel.area0);
		Assert.All(letters, l => Assert.True(l.transform.position.y > oven.transform.position.y));
	}

	[Fact]
	public void Coins_BounceOutAndAreCountedWhenTheyReachTheCounter() {
		TestTown.Start();
		CoinController.instance.SpawnCoins(new Vector3(5, 2, 0), 3);
		Assert.Equal(0, CoinController.instance.coins);
		TestGame.Wait(10);
		Assert.Equal(3, CoinController.instance.coins);
		Assert.Empty(Object.FindObjectsOfType<Coin>());
	}
}
