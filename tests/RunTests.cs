/*
 * Plays single-player runs in the game scene and checks the runner, the power-ups and the level
 * generator. A fixed UnityEngine.Random seed is set before each run starts, so the level for a
 * given seed repeats from one test to the next. Helpers place a pickup or a lego obstacle one unit
 * ahead of the runner and trigger the touch through TestGame's "hit" command. Console captures
 * standard output during a run, so a test can require that no ERROR line was logged.
 */
using System;
using System.IO;
using System.Linq;
using RBR.Config;
using RBR.Example;
using RBR.UI.Game;
using RBR.UI.Game.Components;
using RBR.UI.Game.GameOver;
using RBR.UI.Game.Obstacles;
using RBR.UI.Game.Pause;
using RBR.UI.Game.States;
using RBR.UI.Game.Unit;
using RBR.UI.Game.Unit.States;
using RBR.UI.Game.Unit.States.PowerUp;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace RBR.Tests
{
	public class RunTests
	{
		/// <summary>
		/// From the main menu into a run; the seed makes a level with rockets and planes early on.
		/// </summary>
		internal static GameSceneController StartRun(int seed = 2)
		{
			TestGame.BootToMenu();
			return EnterRun(seed);
		}

		internal static GameSceneController EnterRun(int seed = 2)
		{
			// The seed is set before the click, so the level built on entering the scene is the
			// same for a given seed.
			UnityEngine.Random.InitState(seed);
			TestGame.Do("click SinglePlayer", 0.5f);
			return TestGame.Find<GameSceneController>();
		}

		/// <summary>The runner touches the next object with that tag, waiting until one is ahead.</summary>
		internal static void HitNext(string tag)
		{
			// Up to 100 tries, 0.1 seconds apart, gives about ten seconds of running before the
			// test gives up.
			for (var i = 0; i < 100; i++)
			{
				// An empty reply means the runner touched one; any other reply means none is in
				// reach yet.
				if (TestGame.Do("hit " + tag, 0.1f) == "")
				{
					return;
				}
			}
			throw new Exception("no " + tag + " came");
		}

		/// <summary>Hands the runner a pickup of that type: it appears just ahead and the runner touches it.</summary>
		private static void PickUp(GameSceneController scene, PowerUpType type)
		{
			// PowerUps is indexed by the enum value, so each type maps to its own pickup object.
			var pickup = scene.View.PowerUps[(int)type];
			// The pickup is moved one unit ahead on x and then activated, so the zero-time hit
			// below finds it at once.
			pickup.transform.position = scene.View.Unit.transform.position + new Vector3(1f, 0f, 0f);
			pickup.gameObject.SetActive(true);
			Assert.Equal("", TestGame.Do("hit PowerUp", 0f));
		}

		/// <summary>A lego obstacle just ahead of the runner, which it then touches.</summary>
		private static MonoBehaviour HitObstacle(GameSceneController scene)
		{
			// Taken from the lego pool one unit ahead and returned, so a test can later check
			// whether it was broken.
			var lego = scene.View.LegoDoublePool.Get(scene.View.Unit.transform.position + new Vector3(1f, 0f, 0f));
			Assert.Equal("", TestGame.Do("hit Obstacle", 0f));
			return lego;
		}

		/// <summary>The console while a run is played; the engine logs every exception a script throws as ERROR.</summary>
		private static string Console(Action play)
		{
			// The old writer is restored in finally, so a failing assertion inside play does not
			// leave standard output redirected.
			var console = System.Console.Out;
			var output = new StringWriter();
			System.Console.SetOut(output);
			try
			{
				play();
			}
			finally
			{
				System.Console.SetOut(console);
			}
			return output.ToString();
		}

		[Fact]
		public void ADjKalOutfitRunsOnItsRig()
		{
			TestGame.BootToMenu().Profile.EquippedBodyType = BodyType.DjKal;
			// The DjKal outfit gives a unit whose object name starts with MelviRel.
			Assert.StartsWith("MelviRel", EnterRun().View.Unit.name);
		}

		[Fact]
		public void SinglePlayerRunOpensRunsJumpsCollectsAndSpawnsTheLevel()
		{
			TestGame.BootToMenu();
			string console = Console(() =>
			{
				var scene = EnterRun();
				var unit = scene.View.Unit;
				// On entry the scene plays its opening animation, the runner is in its start
				// state, and the stroller is hidden.
				Assert.IsType<GamePlayAnimationState>(scene.StateMachine.State);
				Assert.IsType<UnitStartState>(unit.StateMachine.State);
				Assert.False(unit.View.StrollerAnimation.gameObject.activeSelf);

				TestGame.Do("wait 2");
				Assert.IsType<GamePlayState>(scene.StateMachine.State);
				Assert.True(scene.Model.DistanceTravelled > 20);
				// After two seconds play has begun, the runner is past 20 m, and the label shows
				// the same distance with an " m" suffix.
				Assert.Equal(scene.Model.DistanceTravelled + " m", TestGame.Text("Distance").text);

				TestGame.Do("hit Ground", 0.1f);
				TestGame.Do("tap");
				Assert.IsType<UnitJumpState>(unit.StateMachine.State);
				Assert.Equal(1, scene.Model.Jumps);

				HitNext("Coin");
				Assert.Equal(1, scene.Model.Coins);
				Assert.Equal("1", TestGame.Text("Coins").text);

				// A collected coin shrinks to nothing and can't be touched again: no set holds more than five.
				for (var i = 0; i < 8; i++)
				{
					TestGame.Do("hit Coin", 0.05f);
				}
				// Counting the coin from HitNext, nine touches must leave a total between 2 and 5.
				Assert.InRange(scene.Model.Coins, 2, 5);

				// Past the first rockets and planes of this level: both fly and are dodged.
				int sets = Math.Max(scene.Model.RocketSequence.FindIndex(i => i > 0), scene.Model.PlaneSequence.FindIndex(i => i > 0)) + 2;
				// Seed 2 must put both first groups early, by set 6, so the loop stays short.
				Assert.InRange(sets, 3, 8);
				var rocketSeen = false;
				var planesSeen = false;
				while (unit.transform.position.x < sets * scene.Model.Threshold)
				{
					Engine.Run(0.5f);
					rocketSeen |= scene.View.Rockets.Any(r => r.gameObject.activeSelf);
					planesSeen |= scene.IsPlanesActive;
				}
				Assert.True(rocketSeen && planesSeen);
				Assert.True(scene.Model.Dodges > 0);

				// Templates come from the pools ahead and go back to them once passed.
				float x = unit.transform.position.x;
				var items = Object.FindObjectsOfType<Transform>().Where(t => t.gameObject.activeInHierarchy &&
					(t.CompareTag("Coin") || t.CompareTag(ObstacleBehaviour.TAG) || t.CompareTag("Platform"))).ToList();
				Assert.Contains(items, t => t.position.x > x);
				// Something active lies ahead of the runner, and nothing active lies more than 40
				// units behind it.
				Assert.DoesNotContain(items, t => t.position.x < x - 40f);

				// Scenery follows: parallax layers, decorations and ground tiles stay around the runner.
				Assert.All(scene.View.ParallaxLayers, layer => Assert.InRange(layer.transform.position.x, x - 100f, x + 10f));
				Assert.Contains(scene.View.FrontDecorationSet, d => d.activeSelf && d.transform.position.x > x - 30f);
				Assert.Contains(Object.FindObjectsOfType<TileReplicatorBehaviour>()[0].GetComponentsInChildren<Transform>(), t => t.CompareTag("Ground") && t.position.x > x);

				// By this distance, speed has grown above its starting value.
				Assert.True(unit.Model.SpeedMultiplier > 1f);
			});
			Assert.DoesNotContain("ERROR", console);
		}

		[Fact]
		public void TapJumpsFromTheGroundThenOnceMoreInTheAirUntilTheGroundIsTouchedAgain()
		{
			var scene = StartRun();
			var unit = scene.View.Unit;
			TestGame.Do("wait 1.5");

			// As at the prompt: the runner lands, stays on the ground, and each tap comes a little later.
			TestGame.Do("hit Ground");
			Assert.IsType<UnitRunState>(unit.StateMachine.State);
			// After landing, three taps 0.2 seconds apart give two jumps, one from the ground and
			// one in the air, and the third tap is ignored.
			TestGame.Do("tap", 0.2f);
			TestGame.Do("tap", 0.2f);
			TestGame.Do("tap", 0.2f);
			Assert.Equal(2, scene.Model.Jumps);

			// Touching ground again allows another jump.
			TestGame.Do("hit Ground");
			TestGame.Do("tap");
			Assert.Equal(3, scene.Model.Jumps);
			Assert.IsType<UnitJumpState>(unit.StateMachine.State);
		}

		[Fact]
		public void WingsFlyInvincibleUntilAnObstacleTakesThemThenOneSecondOfGraceAndTheFlightCountsOnce()
		{
			var scene = StartRun();
			var unit = scene.View.Unit;
			TestGame.Do("wait 1.5");

			PickUp(scene, PowerUpType.Wings);
			Assert.IsType<UnitFlyState>(unit.StateMachine.State);
			float start = unit.transform.position.x;

			// After 1.5 seconds of flight an obstacle takes the wings: the runner falls, the
			// power-up is gone, and DistanceFly is within one unit of the distance flown.
			Engine.Run(1.5f);
			HitObstacle(scene);
			float flown = unit.transform.position.x - start;
			Assert.IsType<UnitFallState>(unit.StateMachine.State);
			Assert.Null(unit.Model.PowerUp);
			Assert.InRange(unit.Model.DistanceFly, flown - 1f, flown);

			// Half a second later an obstacle only keeps the fall going; 1.2 seconds after the
			// wings are lost, the next obstacle kills.
			Engine.Run(0.5f);
			HitObstacle(scene);
			Assert.IsType<UnitFallState>(unit.StateMachine.State);

			Engine.Run(0.7f);
			HitObstacle(scene);
			Assert.IsType<UnitDeadState>(unit.StateMachine.State);
			Assert.True(scene.View.GameOverPopUp.gameObject.activeSelf);
		}

		[Fact]
		public void PickupsWaitInTheQueueWhileOneIsActiveTheMagnetGivesNoShieldAndDeathDropsThemAll()
		{
			var scene = StartRun();
			var unit = scene.View.Unit;
			TestGame.Do("wait 1.5");

			PickUp(scene, PowerUpType.Wings);
			// The magnet picked up during the wings waits in the queue, and the queue is shown.
			PickUp(scene, PowerUpType.Magnet);
			Assert.Equal(PowerUpType.Wings, unit.Model.PowerUp.Type);
			Assert.Single(unit.Model.PowerUpsQueue);
			Assert.True(scene.View.PowerUpsQueue.gameObject.activeSelf);

			// After 3.2 seconds the wings are done and the magnet takes over, which empties the
			// queue.
			Engine.Run(3.2f);
			Assert.Equal(PowerUpType.Magnet, unit.Model.PowerUp.Type);
			Assert.Empty(unit.Model.PowerUpsQueue);
			Assert.False(scene.View.PowerUpsQueue.gameObject.activeSelf);
			Assert.True(unit.View.CoinMagnet.activeSelf);

			Engine.Run(1.1f);
			// A crusher queued behind the magnet gives no protection: the obstacle kills, and
			// death clears both the active power-up and the queue.
			PickUp(scene, PowerUpType.Crusher);
			Assert.Single(unit.Model.PowerUpsQueue);
			HitObstacle(scene);
			Assert.IsType<UnitDeadState>(unit.StateMachine.State);
			Assert.Null(unit.Model.PowerUp);
			Assert.Empty(unit.Model.PowerUpsQueue);
		}

		[Fact]
		public void ThePowerUpBarShowsWhileAPowerUpIsHeldAndHidesAfterIt()
		{
			var scene = StartRun();
			TestGame.Do("wait 1.5");
			Assert.False(scene.View.PowerUpProgress.gameObject.activeSelf);

			PickUp(scene, PowerUpType.Magnet);
			Engine.Run(1f);
			Assert.True(scene.View.PowerUpProgress.gameObject.activeSelf);
			// One second into the magnet the bar is shown with its fill between 0.6 and 0.7, and
			// 2.5 seconds later it is hidden.
			Assert.InRange(scene.View.PowerUpProgress.PowerUpImage.fillAmount, 0.6f, 0.7f);

			Engine.Run(2.5f);
			Assert.False(scene.View.PowerUpProgress.gameObject.activeSelf);
		}

		[Fact]
		public void TheCrusherBreaksObstaclesInsteadOfDying()
		{
			var scene = StartRun();
			var unit = scene.View.Unit;
			TestGame.Do("wait 1.5");

			PickUp(scene, PowerUpType.Crusher);
			// Picking up the crusher starts a change state, and touching an obstacle during that
			// state does not stop the crusher.
			Assert.IsType<UnitChangingState>(unit.StateMachine.State);
			HitObstacle(scene);
			Engine.Run(2f);
			Assert.Equal(PowerUpType.Crusher, unit.Model.PowerUp.Type);
			var lego = HitObstacle(scene);
			Assert.IsNotType<UnitDeadState>(unit.StateMachine.State);
			Engine.Run(0.5f);
			// Instead of killing the runner, the obstacle hit with the crusher is inactive half a
			// second later.
			Assert.False(lego.gameObject.activeSelf);
		}

		[Fact]
		public void TheLevelStartsNoGroupWhileAnotherIsOnScreenAlternatesGroupTemplatesAndDealsPickupsInShuffledFives()
		{
			TestGame.BootToMenu();
			var templates = AppController.Instance.Templates.TemplateList;
			// Twenty seeds check the generator's rules on every level it builds.
			for (var seed = 0; seed < 20; seed++)
			{
				UnityEngine.Random.InitState(seed);
				var level = new GameObject("Level").AddComponent<LevelGenerator>();
				level.SetupLevel();
				int length = level.LevelLength;
				// All four sequences hold one entry per set.
				Assert.All(new[] { level.TemplateSequence, level.PowerUpSequence, level.PlaneSequence, level.RocketSequence },
					sequence => Assert.Equal(length, sequence.Count));

				float groupEnd = -1f;
				int lastRockets = 0, lastPlanes = 0;
				bool planes = false;
				for (var i = 0; i < length; i++)
				{
					float advance = i * level.Threshold;
					int rockets = level.RocketSequence[i], plane = level.PlaneSequence[i];
					// A set never has both rockets and planes.
					Assert.False(rockets > 0 && plane > 0);
					// Once the run is past the last group's end, the planes flag turns off again.
					if (advance > groupEnd)
					{
						planes = false;
					}
					if (rockets > 0 || plane > 0)
					{
						Assert.True(advance > groupEnd, "a group starts at set " + i + " while another is on screen");
						// Speed follows this formula, clamped to the range 1 to 1.5, and groupEnd
						// adds 110 for rockets or 590 for planes, times that speed. For example,
						// rockets at advance 0 give speed 1 and groupEnd 110, so no group may
						// start until a set lies past x 110.
						float speed = Mathf.Clamp(1f + advance / UnitController.SPEED_INCREASE_THRESHOLD * UnitController.SPEED_INCREASE_PERCENT, 1f, 1.5f);
						groupEnd = advance + (rockets > 0 ? 110f : 590f) * speed;
						planes = plane > 0;
					}
					if (rockets > 0)
					{
						// Two rocket groups in a row never use the same template, and the same
						// holds for planes.
						Assert.NotEqual(lastRockets, rockets);
						lastRockets = rockets;
					}
					if (plane > 0)
					{
						Assert.NotEqual(lastPlanes, plane);
						lastPlanes = plane;
					}
					if (planes)
					{
						// While a plane group is on screen, every set uses a PlatformsAdded
						// template.
						Assert.Equal(TemplateType.PlatformsAdded, templates[level.TemplateSequence[i]].TemplateType);
					}
				}

				var pickups = level.PowerUpSequence.Where(p => p > 0).ToList();
				// Each full block of five pickups holds types 1 to 5 once each; a trailing partial
				// block is not checked.
				for (var block = 0; block + 5 <= pickups.Count; block += 5)
				{
					Assert.Equal(new[] { 1, 2, 3, 4, 5 }, pickups.Skip(block).Take(5).OrderBy(p => p));
				}
				Object.Destroy(level.gameObject);
			}

			// One rocket template and one plane template: every group takes it, and the level is made.
			AppController.Instance.RocketsConfig.RocketTemplates.RemoveAt(1);
			AppController.Instance.PlanesConfig.PlaneTemplates.RemoveAt(1);
			var single = new GameObject("Level").AddComponent<LevelGenerator>();
			// Task.Run with a five-second wait turns a generator that never finishes into a failed
			// assertion instead of a hung test.
			Assert.True(System.Threading.Tasks.Task.Run(single.SetupLevel).Wait(5000), "the level is never made");
			Assert.Equal(new[] { 0, 1 }, single.RocketSequence.Concat(single.PlaneSequence).Distinct().OrderBy(i => i));
		}

		[Fact]
		public void ALongRunGoesOnPastTheLevelLengthOneSetAtATimeAtTopSpeed()
		{
			TestGame.BootToMenu();
			string console = Console(() =>
			{
				var scene = EnterRun();
				var unit = scene.View.Unit;
				int length = scene.Model.LevelLength, threshold = scene.Model.Threshold;
				// Runs on to three sets past the level length.
				while (unit.transform.position.x < (length + 3) * threshold)
				{
					// Landings keep the runner at the speed of its distance.
					TestGame.Do("hit Ground", 5f);
				}
				for (var i = 0; i < 5; i++)
				{
					TestGame.Do("wait 0.7");
					// Past the end the spawned index wraps to the runner's set number modulo the
					// level length. For example, with length 20 and x at 23.4 thresholds, the
					// index is 23 % 20 = 3.
					Assert.Equal((int)(unit.transform.position.x / threshold) % length, scene.Model.CurrentSpawnedSetIndex);
				}
				// Speed holds at the 1.5 cap.
				Assert.Equal(1.5f, unit.Model.SpeedMultiplier);
				Assert.IsType<GamePlayState>(scene.StateMachine.State);
			});
			Assert.DoesNotContain("ERROR", console);
		}
	}
}
