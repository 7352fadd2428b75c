/*
 * Tests of level play, each run by a Commands object that takes text commands: World.Start makes
 * the game, World.Open loads a scene, "frames N" advances time, "move Car x y z" places the truck
 * and "click" presses a button. Results are read back through World.Get, Commands.Find, the
 * singletons and the static GameData fields. CollectCan and Win chain these commands into the
 * normal path to a win, and later tests rely on them. GameData and PlayerPrefs are static state,
 * so some tests set them before opening a scene to steer how it starts.
 */
using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class LevelTests
	{

		// Parks in the can's ring and waits while the arm empties the can.
		static void CollectCan(Commands game, string ring = "0 0 20")
		{
			// The first 40 frames let level start-up finish before the truck moves; the start test
			// shows the clamp opening and the gas button enabled by then. The 250 frames
			// afterwards cover the whole hit, lift and lower sequence.
			game.Run("frames 40");
			game.Run("move Car " + ring);
			game.Run("frames 250");
		}

		// Plays a level to the win: level 1 through the factory, level 2 (no factory) by its two cans.
		static void Win(Commands game, string level)
		{
			World.Open(game, level);
			CollectCan(game);
			// Level2 has a second can ring at -10 0 20; the first can in both levels uses the
			// default ring.
			if (level == "Level2") CollectCan(game, "-10 0 20");
			// Stopping at 30 0 32 first opens the factory door, which the door test shows after 20
			// frames there; only then does 30 0 40 reach the slot that empties the container.
			game.Run("move Car 30 0 32");
			game.Run("frames 10");
			game.Run("move Car 30 0 40");
			// Up to 600 single frames, stopping as soon as the win is set; for Level2 the second
			// can already wins, so the loop ends at once.
			for (int i = 0; i < 600 && !GameData.isWin; i++) game.Run("frames 1");
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void LevelStartReadsItsTimesBindsRingsDoorsAndMenusThenOpensTheClamp(bool debug)
		{
			Commands game = World.Start();
			var times = ((GameObject)Resources.Load("TimeManager")).GetComponent<LevelTimeManager>();
			times.debugVersion = debug;
			// Debug mode uses twice the last time entry and normal mode uses the first; either way
			// actionTimeAddedGet is added, and the range below allows 0.05 s to elapse during
			// start-up.
			float time = (debug ? times.gameTimeArray[times.gameTimeArray.Length - 1] * 2 : times.gameTimeArray[0]) + times.actionTimeAddedGet;
			World.Open(game, "Level1");
			var main = GameMain.GetInstance();
			Car car = Car.GetInstance();

			Assert.Equal(1, GameData.currentLevel);
			Assert.InRange(GameData.gameTime, time - 0.05f, time);
			Assert.Equal(times.gameWinGoldTimeArray[0], GameData.winGold);
			Assert.Equal(times.gameWinGilverTimeArray[0], GameData.winGilver);
			Assert.Equal(times.gameWinCopperTimeArrary[0], GameData.winCopper);
			Assert.Same(World.Get<TrashcanControl>("Trashcan1"), World.Get<StopStage>("CanRing1").tagetTrashControl);
			Assert.Same(World.Get<StopStage>("FactoryStage"), main.trashFactoryParkingStage);
			Assert.True(World.Get<DoorTrigger>("FactoryDoor").enabled);
			// The arrows are hidden at zero scale until the door opens, after which the door test
			// expects scale one.
			Assert.Equal(Vector3.zero, Commands.Find("DoorArrows").transform.localScale);
			Assert.Same(main.winMenu, ZallalinSDKManager.GetInstance().winMenu);
			Assert.Same(main.overMenu, ZallalinSDKManager.GetInstance().overMenu);
			Assert.Equal("0 / 1", main.missionInfo.infoText.text);
			Assert.False(main.gasButton.enabled);
			Assert.Equal("Collect", car.cameraFollow.cameraName);

			// After 40 frames the clamp is opening, the clamp angle is 60, gas is allowed and the
			// camera switches to "Follow".
			game.Run("frames 40");
			Assert.True(car.trashmaster.inOpeningCapClampState);
			Assert.False(car.trashmaster.inActionState);
			Assert.Equal(60f, World.Get<RotationItem>("CapClamp").GetCurrentValue());
			Assert.True(main.gasButton.enabled);
			Assert.Equal("Follow", car.cameraFollow.cameraName);
		}

		[Fact]
		public void InTheCityTheLevelKeepsTheChosenNumber()
		{
			Commands game = World.Start();
			// Setting the level before loading Level1 into the City keeps 2 rather than the
			// scene's own 1, and the time comes from GetGameTime(2).
			GameData.currentLevel = 2;
			World.Open(game, "City");
			Application.LoadLevelAdditive("Level1");
			game.Run("frames 2");
			Assert.Equal(2, GameData.currentLevel);
			Assert.InRange(GameData.gameTime, GameData.GetGameTime(2) - 0.05f, GameData.GetGameTime(2));
		}

		[Theory]
		[InlineData(65.7f, "Time:01:05s", false)]
		[InlineData(0.01f, "Time:00:00s", true)]
		public void TheClockCountsDownInMinutesAndSecondsAndAtZeroTheGameIsOver(float left, string text, bool over)
		{
			Commands game = World.Start();
			World.Open(game, "Level1");
			// With 65.7 s left the clock shows 1 minute 5 seconds and drops the fraction; 0.01 s
			// runs out within two frames, showing 00:00 and turning on the over menu.
			GameData.gameTime = left;
			game.Run("frames 2");
			Assert.Equal(text, World.Get<Text>("TimeText").text);
			Assert.Equal(over, GameData.isGameOver);
			Assert.Equal(over, GameMain.GetInstance().overMenu.isOn);
		}

		[Fact]
		public void ParkedInTheRingTheArmLiftsAndEmptiesTheCanInOrder()
		{
			Commands game = World.Start();
			World.Open(game, "Level1");
			game.Run("frames 40");
			var trash = Car.GetInstance().trashmaster;
			var can = World.Get<TrashcanControl>("Trashcan1");
			// Single also checks that the can holds exactly one trash object; it is kept to show
			// later that it ends detached.
			GameObject kept = can.trashes.Single(t => t != null);
			RotationItem arm = World.Get<RotationItem>("Arm"), clamp = World.Get<RotationItem>("CapClamp");
			game.Run("move Car 0 0 20");
			var phases = new List<string>();
			for (int i = 0; i < 250; i++)
			{
				game.Run("frames 1");
				// The arm's direction takes priority over the clamp's, and only changes of phase
				// are recorded, so the expected list means exactly one hit, then one lift, then
				// one lower.
				string phase = arm.actionDirection > 0 ? "lift" : arm.actionDirection < 0 ? "lower" : clamp.actionDirection != 0 ? "hit" : null;
				if (phase != null && (phases.Count == 0 || phases[phases.Count - 1] != phase)) phases.Add(phase);
			}
			Assert.Equal(new[] { "hit", "lift", "lower" }, phases);
			Assert.False(trash.inCollectingTrashState);
			Assert.True(can.HasClear);
			Assert.Null(can.transform.parent);
			Assert.Null(kept.transform.parent);
			Assert.True(World.Get<StopStage>("CanRing1").ISComplete);
			Assert.Equal("1 / 1", World.Get<Text>("MissionText").text);
			// Level1 still needs the factory, so emptying its only can does not win.
			Assert.False(GameData.isWin);
		}

		[Fact]
		public void WithoutAFactoryTheLastCanClearsTheLevelAtOnce()
		{
			Commands game = World.Start();
			World.Open(game, "Level2");
			CollectCan(game);
			Assert.Equal("1 / 2", World.Get<Text>("MissionText").text);
			Assert.Equal(21f, Car.GetInstance().transform.position.z, 2);
			Assert.False(GameData.isWin);
			CollectCan(game, "-10 0 20");
			Assert.Equal("2 / 2", World.Get<Text>("MissionText").text);
			Assert.True(GameData.isWin);
		}

		[Fact]
		public void AtTheFactoryTheDoorOpensOnceTheCansAreInAndTheSlotEmptiesTheContainer()
		{
			Commands game = World.Start();
			World.Open(game, "Level1");
			var stage = World.Get<StopStage>("FactoryStage");
			var trash = Car.GetInstance().trashmaster;
			// Before any can is collected, driving through the door area leaves the door leaf shut
			// and no clearing starts.
			game.Run("move Car 30 0 32");
			game.Run("move Car 30 0 40");
			game.Run("frames 100");
			Assert.Equal(Vector3.zero, Commands.Find("DoorLeaf").transform.localPosition);
			Assert.False(trash.inClearTrashState);

			CollectCan(game);
			// The factory stage's first cube timer reads -1 while the truck is away from it.
			Assert.Equal(-1f, stage.cube1.time);
			game.Run("move Car 30 0 32");
			game.Run("frames 20");
			Assert.Equal(new Vector3(0, 4, 0), Commands.Find("DoorLeaf").transform.localPosition);
			Assert.Equal(Vector3.one, Commands.Find("DoorArrows").transform.localScale);
			Assert.True(Car.GetInstance().inTrashFactoryArea);

			// At z 40.5 both cubes have held the truck for over a second, but neither clearing nor
			// the win starts; only z 40 does.
			game.Run("move Car 30 0 40.5");
			game.Run("frames 100");
			Assert.True(stage.cube1.time > 1 && stage.cube2.time > 1);
			Assert.False(stage.winOver);
			Assert.False(trash.inClearTrashState);

			game.Run("move Car 30 0 40");
			float opened = 0;
			for (int i = 0; i < 400; i++)
			{
				game.Run("frames 1");
				opened = Mathf.Max(opened, World.Get<RotationItem>("Container").GetCurrentValue());
			}
			// The container tips to a peak of 45 while emptying.
			Assert.Equal(45f, opened);
			Assert.Null(trash.trashRandom.transform.parent);
			Assert.True(stage.ISComplete);
			Assert.True(GameData.isWin);
		}

		[Theory]
		[InlineData(15f, false, true)]
		[InlineData(345f, false, true)]
		[InlineData(90f, false, false)]
		[InlineData(180f, false, false)]
		[InlineData(180f, true, true)]
		public void TheRingAcceptsTheTruckWithinItsAngle(float angle, bool inverse, bool accepted)
		{
			Commands game = World.Start();
			World.Open(game, "Level1");
			var ring = World.Get<StopStage>("CanRing1");
			// 15 and 345 lie on either side of the ring's direction and are accepted; 90 and 180
			// are rejected unless the inverse flag is set, which then accepts 180.
			ring.allowInverseDiretion = inverse;
			Assert.Equal(accepted, ring.CheckInAngle(angle));
		}

		[Theory]
		[InlineData("0 0 23.5", 0f)]
		[InlineData("0 0 20", 0.6f)]
		public void TheRingsPercentAddsBothCubesTimesOnlyWhileBothHoldTheTruck(string position, float percent)
		{
			Commands game = World.Start();
			World.Open(game, "Level1");
			// At z 23.5 the ring reads 0, and parked at 20 for 16 frames it reads 0.6, compared to
			// one decimal.
			game.Run("move Car " + position);
			game.Run("frames 16");
			Assert.Equal(percent, World.Get<StopStage>("CanRing1").Percent, 1);
		}

		[Theory]
		[InlineData(3, -1, 3)]
		[InlineData(2, 3, 3)]
		[InlineData(1, 0, 1)]
		[InlineData(0, -1, 0)]
		public void TheWinMenuShowsStarsByTimeLeftAndSavesOnlyABetterGrade(int stars, int saved, int grade)
		{
			Commands game = World.Start();
			// A saved value of -1 means nothing is stored beforehand.
			if (saved >= 0) PlayerPrefs.SetInt("Level1", saved);
			Win(game, "Level1");
			game.Run("frames 20");
			Assert.Equal(new Vector3(0, 1200, 0), Commands.Find("WinMenu").transform.localPosition);
			// Time left is set to the exact gold, silver or copper threshold, or one below copper
			// for no stars. For example, two stars against a saved 3 keeps 3, while one star
			// against a saved 0 stores 1.
			GameData.gameTime = stars == 3 ? GameData.winGold : stars == 2 ? GameData.winGilver : stars == 1 ? GameData.winCopper : GameData.winCopper - 1;
			game.Run("frames 100");
			Assert.Equal(Vector3.zero, Commands.Find("WinMenu").transform.localPosition);
			for (int i = 1; i <= 3; i++)
				Assert.Equal(i <= stars ? 100f : 600f, Commands.Find("Star" + i).transform.localPosition.y);
			Assert.Equal(grade, PlayerPrefs.GetInt("Level1"));
			Assert.Contains("Rateme: level 1 complete", Engine.Log);
			Assert.Equal(new Vector3(0, -100, 0), Commands.Find("WinButtons").transform.localPosition);
		}
	
		[Theory]
		[InlineData("Level1", "Next", "City", 2)]
		[InlineData("Level2", "Next", "ChooseLevel", 3)]
		[InlineData("Level1", "WinRetry", "City", 1)]
		[InlineData("Level1", "WinHome", "StartSurface", 1)]
		[InlineData("Level1", "WinLevels", "ChooseLevel", 1)]
		public void TheWinMenuButtonsLeadOnToTheNextLevelTheSameLevelOrTheMenus(string level, string button, string scene, int next)
		{
			Commands game = World.Start();
			Win(game, level);
			game.Run("frames 150");
			game.Run("click " + button);
			game.Run("frames 200");
			// Next from Level2 goes to ChooseLevel with level 3, and retry keeps level 1; only the
			// City scene has a GameMain.
			Assert.Equal(scene, Application.loadedLevelName);
			Assert.Equal(next, GameData.currentLevel);
			Assert.Equal(scene == "City", GameMain.GetInstance() != null);
			// Only next and retry reset the level state.
			Assert.Equal(scene != "City", GameData.isWin);
		}
	}
}
