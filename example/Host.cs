// The host: does what Unity does for the game (its scenes, prefabs, input, physics contacts) and no more.
// Scenes and prefabs are registries of the engine stand-in; everything else is the game's own code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using ExitGames.Client.Photon;
using Facebook.Unity;
using PlayFab;
using RBR.Net;
using RBR.Net.Messages;
using RBR.UI.Game;
using RBR.UI.Game.Components;
using RBR.UI.Game.GameOver.Components;
using RBR.UI.Game.PowerUps;
using RBR.UI.Game.RateUs;
using RBR.UI.Game.Unit;
using RBR.UI.Loader;
using RBR.UI.MainMenu;
using RBR.UI.MainMenu.ExitGame;
using RBR.UI.MainMenu.Leaderboards;
using RBR.UI.MainMenu.Menu.Components;
using RBR.UI.MainMenu.Multiplayer;
using RBR.UI.MainMenu.Multiplayer.Components;
using RBR.UI.MainMenu.Profile;
using RBR.UI.Splash;
using RBR.UI.Splash.Register;
using Assets.Source.RBR.UI.MainMenu.Achievements;
using SyroLio.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace RBR.Example
{
	public static class Host
	{
		private static PhotonRemotePlayer _opponent;
		private static string _opponentPlayFabId;

		/// <summary>
		/// Fills the scene and prefab registries as the project's scenes and prefabs would, then loads Splash. With keepServer,
		/// the game's server keeps its accounts in the data folder's server.json from one start to the next.
		/// </summary>
		public static void Boot(string dataFolder, bool keepServer = false)
		{
			Directory.CreateDirectory(dataFolder);
			Application.persistentDataPath = dataFolder;
			if (keepServer)
			{
				PlayFabTitle.Open(Path.Combine(dataFolder, "server.json"));
			}
			Engine.InactivePlaceholderTypes.Add(typeof(UIPopUpController));
			Engine.InactivePlaceholderTypes.Add(typeof(MultiplayerPopUpComponent));
			Engine.InactivePlaceholderTypes.Add(typeof(GameOverComponent));

			Scene<SplashSceneController>("Splash", new[] { typeof(RegisterPopUpController) });
			Scene<LoaderSceneController>("Loader", Type.EmptyTypes);
			Scene<MainMenuSceneController>("MainMenu", new[] { typeof(AchievementsPopUpController), typeof(LeaderboardsPopUpController),
				typeof(ExitGamePopUpController), typeof(MultiplayerGameCreatedPopUp) },
				scene =>
				{
					scene.GetComponent<MainMenuSceneController>().View.Achievements.gameObject.AddComponent<AchievementsButtonComponent>();
					// The menu's canvas holds the manager that opens the prefab pop-ups, so they go with the scene.
					new GameObject("PopUpManager").AddComponent<PopUpManager>().transform.SetParent(scene.transform);
				});
			Scene<GameSceneController>("Game", new[] { typeof(RateUsPopUpController) }, GameOverData);

			foreach (var unit in new[] { "Boy", "Girl", "MelviRel", "Snoopy" })
			{
				Resources.RegisterPrefab("Units/" + unit, () => Unit(unit));
			}
			Prefab("PowerUps/Wings", "PowerUp", typeof(WingsPowerUpBehaviour));
			Prefab("PowerUps/Stroller", "PowerUp", typeof(StrollerPowerUpBehaviour));
			Prefab("PowerUps/CoinsMagnet", "PowerUp", typeof(MagnetPowerUpBehaviour));
			Prefab("PowerUps/ForwardBoost", "PowerUp", typeof(ForwardBoostPowerUpBehaviour));
			Prefab("PowerUps/Crusher", "PowerUp", typeof(CrusherPowerUpBehaviour));
			Prefab("UI/WaitingPopUp", "Untagged", typeof(WaitingPopUpController));
			Resources.RegisterPrefab("UI/ProfilePopUp", ProfilePopUp);

			_opponentPlayFabId = PlayFabTitle.Players.FirstOrDefault(player => player.DisplayName == "Rival")?.PlayFabId
				?? PlayFabTitle.AddPlayer("Rival", new Dictionary<string, string> { { "EquippedBodyType", "Girl" }, { "EquippedHeadType", "Standard" } });
			SceneManager.LoadScene("Splash");
		}

		private static void Scene<T>(string name, Type[] popUps, Action<GameObject> sceneData = null) where T : Component
		{
			SceneManager.RegisterScene(name, () =>
			{
				var root = new GameObject(name);
				root.AddComponent<T>();
				foreach (var popUp in popUps)
				{
					var holder = new GameObject(popUp.Name);
					holder.SetActive(false);
					holder.transform.SetParent(root.transform);
					holder.AddComponent(popUp);
				}
				sceneData?.Invoke(root);
			});
		}

		/// <summary>
		/// The game-over pages' scene data that no code sets: the price of a heart, and the coins that fly to the
		/// counter when a video doubles the run's coins.
		/// </summary>
		private static void GameOverData(GameObject scene)
		{
			scene.GetComponentInChildren<GameOverContinueRunComponent>(true).HeartCostInCoins = 50;
			var page = scene.GetComponentInChildren<GameOverDoubleCoinsComponent>(true);
			var holder = (GameObject) SceneField(page, "_dummyCoinsHolder").GetValue(page);
			SceneField(page, "_dummyCoins").SetValue(page, Enumerable.Range(0, 4).Select(i =>
			{
				var coin = new GameObject("DummyCoin");
				coin.transform.SetParent(holder.transform);
				return coin;
			}).ToArray());
		}

		/// <summary>
		/// The profile pop-up: its name field is locked until the edit button inside it is pressed.
		/// </summary>
		private static GameObject ProfilePopUp()
		{
			var popUp = new GameObject("ProfilePopUp").AddComponent<ProfilePopUpController>();
			var input = (InputField) SceneField(popUp, "_input").GetValue(popUp);
			input.interactable = false;
			var edit = new GameObject("EditButton");
			edit.transform.SetParent(input.transform);
			edit.AddComponent<Button>();
			edit.AddComponent<ProfileBindings>();
			return popUp.gameObject;
		}

		/// <summary>
		/// The profile pop-up's inspector bindings: the edit button and the end of editing call the pop-up.
		/// </summary>
		private sealed class ProfileBindings : MonoBehaviour
		{
			public ProfilePopUpController PopUp;
			public InputField Input;
			public Button Edit;

			private void Awake()
			{
				Edit.onClick.AddListener(PopUp.OnChangeNickButton);
				Input.onEndEdit.AddListener(text => PopUp.OnEndEditInput());
			}
		}

		/// <summary>
		/// A runner: its coin magnet, stroller pieces and stroller are hidden children until a power-up shows them.
		/// </summary>
		private static GameObject Unit(string name)
		{
			var unit = new GameObject(name) { tag = UnitController.TAG };
			unit.AddComponent<Rigidbody2D>();
			unit.AddComponent<CapsuleCollider2D>();
			var view = unit.AddComponent<UnitController>().View;
			view.CoinMagnet.AddComponent<CoinMagnetBehaviour>();
			view.CoinMagnet.SetActive(false);
			view.StrollerPieces.AddComponent<StrollerPiecesBehaviour>();
			view.StrollerPieces.SetActive(false);
			view.StrollerAnimation.gameObject.SetActive(false);
			return unit;
		}

		private static FieldInfo SceneField(object target, string name)
		{
			return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
		}

		private static void Prefab(string path, string tag, params Type[] components)
		{
			Resources.RegisterPrefab(path, () =>
			{
				var prefab = new GameObject(path.Substring(path.IndexOf('/') + 1)) { tag = tag };
				foreach (var component in components)
				{
					prefab.AddComponent(component);
				}
				return prefab;
			});
		}

		/// <summary>
		/// Runs one input command; returns what it prints.
		/// </summary>
		public static string Execute(string line)
		{
			var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				return "";
			}
			string arg = words.Length > 1 ? words[1] : "";
			string rest = words.Length > 2 ? words[2] : "";
			switch (words[0])
			{
				case "click":
					var button = Find<Button>(arg);
					if (button == null || !button.interactable) return "no active button " + arg;
					button.onClick.Invoke();
					return "";
				case "type":
					var input = Find<InputField>(arg);
					if (input == null || !input.interactable) return "no active input " + arg;
					input.text = rest;
					input.onEndEdit.Invoke(rest);
					return "";
				case "toggle":
					var toggle = Find<Toggle>(arg);
					if (toggle == null) return "no active toggle " + arg;
					toggle.isOn = !toggle.isOn;
					return "";
				case "tap": Engine.Tap(); return "";
				case "back": Engine.PressKey(KeyCode.Escape); return "";
				case "focus": Engine.SetFocus(arg != "off"); return "";
				case "hit": return Hit(arg);
				case "wait": Engine.Run(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture)); return "";
				case "show": return Show();
				case "opponent": return Opponent(arg, rest);
				case "invite":
					Connect().CreateRoom("invite-" + Guid.NewGuid().ToString("N").Substring(0, 6), false);
					FacebookStandIn.AddAppRequest("1002", "Rival", _opponent.RoomName, "Join my run");
					return "Rival invites you to room " + _opponent.RoomName;
				default:
					return "unknown command: " + words[0];
			}
		}

		/// <summary>
		/// An active object of that name, or of that "parent/name" path.
		/// </summary>
		private static T Find<T>(string name) where T : Component
		{
			return Object.FindObjectsOfType<T>().LastOrDefault(c => c.gameObject.activeInHierarchy &&
				(c.gameObject.name == name || c.transform.parent != null && c.transform.parent.name + "/" + c.gameObject.name == name));
		}

		/// <summary>
		/// The runner touches the nearest object with the tag (one whose collider is on and that is not scaled to nothing), as
		/// the physics engine would report it.
		/// </summary>
		private static string Hit(string tag)
		{
			var scene = Object.FindObjectOfType<GameSceneController>();
			if (scene == null || scene.View.Unit == null) return "no run";
			var unit = scene.View.Unit;
			float x = unit.transform.position.x;
			var target = Object.FindObjectsOfType<Transform>()
				.Where(t => t.gameObject.activeInHierarchy && t.CompareTag(tag) && t.GetComponent<Collider2D>()?.enabled != false
					&& t.localScale != Vector3.zero)
				.OrderBy(t => Math.Abs(t.position.x - x)).FirstOrDefault();
			if (tag == "Ground" || tag == "Platform")
			{
				if (target == null)
				{
					// The ground's origin lies above the runner's; a platform's below it.
					var go = new GameObject(tag) { tag = tag };
					go.AddComponent<BoxCollider2D>();
					go.transform.position = unit.transform.position + new Vector3(0, tag == "Ground" ? 1f : -1f, 0);
					target = go.transform;
				}
				// In a race the opponent's runner runs on the same ground.
				foreach (var runner in scene.Model.MultiplayerGame == null ? new[] { unit } : new[] { unit, scene.View.Opponent })
				{
					runner.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(target.gameObject, runner.transform.position), SendMessageOptions.DontRequireReceiver);
				}
				return "";
			}
			if (target == null) return "no " + tag + " in the level";
			var collider = target.GetComponent<Collider2D>() ?? target.gameObject.AddComponent<BoxCollider2D>();
			unit.gameObject.SendMessage("OnTriggerEnter2D", collider, SendMessageOptions.DontRequireReceiver);
			return "";
		}

		/// <summary>
		/// The visible texts, fields, toggles and bars, then the buttons that can be clicked: what the screen shows.
		/// </summary>
		private static string Show()
		{
			var text = new StringBuilder();
			foreach (var t in Object.FindObjectsOfType<Text>())
			{
				if (t.gameObject.activeInHierarchy && !string.IsNullOrEmpty(t.text))
				{
					text.AppendLine(t.gameObject.name + ": " + t.text);
				}
			}
			var buttons = new List<string>();
			foreach (var s in Object.FindObjectsOfType<Selectable>().Where(s => s.gameObject.activeInHierarchy))
			{
				switch (s)
				{
					case InputField field: text.AppendLine(s.gameObject.name + ": [" + field.text + "]"); break;
					case Toggle toggle: text.AppendLine(s.gameObject.name + ": " + (toggle.isOn ? "on" : "off")); break;
					case Slider slider: text.AppendLine(s.gameObject.name + ": " + slider.value.ToString("0.00")); break;
					case Button when s.interactable: buttons.Add(s.gameObject.name); break;
				}
			}
			return text.Append(buttons.Count > 0 ? "buttons: " + string.Join(" ", buttons) + "\n" : "").ToString();
		}

		private static PhotonRemotePlayer Connect()
		{
			_opponent?.LeaveRoom();
			_opponent = new PhotonRemotePlayer("Rival", _opponentPlayFabId);
			_opponent.EventReceived += OnLocalEvent;
			return _opponent;
		}

		/// <summary>
		/// The other player of a two-player run.
		/// </summary>
		private static string Opponent(string action, string argument)
		{
			switch (action)
			{
				case "join":
					if (!PhotonNetwork.inRoom) return "you are in no room";
					return Connect().JoinRoom(PhotonNetwork.room.Name) ? "" : "the room is gone";
				case "create":
					// The other side's RBRApp.CreateMultiplayerGame announces the room to the lobby.
					string game = "game-" + Guid.NewGuid().ToString("N").Substring(0, 6);
					Connect().CreateRoom(game, true, new Hashtable { { RBRApp.GAME_PROPERTY, game } });
					return "Rival created " + game;
			}
			if (_opponent == null) return "no opponent";
			switch (action)
			{
				case "ready": _opponent.RaiseEvent(RBRApp.READY_EVENT, null); return "";
				case "jump": _opponent.RaiseEvent(RBRApp.JUMP_EVENT, null); return "";
				case "die": _opponent.RaiseEvent(RBRApp.DIE_EVENT, null); return "";
				case "powerup":
					var type = (PowerUpType) Enum.Parse(typeof(PowerUpType), argument == "" ? "Wings" : argument);
					_opponent.RaiseEvent(RBRApp.POWER_UP_EVENT, JsonUtility.ToJson(new PowerUpMessage(type, 5f)));
					return "";
				case "leave": _opponent.LeaveRoom(); return "";
				default: return "unknown opponent action: " + action;
			}
		}

		/// <summary>
		/// When the opponent owns the room, it answers the local player's ready with the start message and its level.
		/// </summary>
		private static void OnLocalEvent(byte code, object content)
		{
			if (code != RBRApp.READY_EVENT)
			{
				return;
			}
			var level = new GameObject("RivalLevel").AddComponent<LevelGenerator>();
			level.SetupLevel();
			var message = new StartGameMessage(3, level.TemplateSequence, level.RocketSequence, level.PlaneSequence, level.PowerUpSequence);
			Object.Destroy(level.gameObject);
			_opponent.RaiseEvent(RBRApp.RUN_EVENT, JsonUtility.ToJson(message));
			_opponent.EventReceived -= OnLocalEvent;
		}
	}
}
