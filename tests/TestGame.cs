using System;
using System.IO;
using System.Linq;
using Facebook.Unity;
using PlayFab;
using RBR.Example;
using SyroLio.Data.Serialization;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RBR.Tests
{
	/// <summary>
	/// Boots the game as the host does, on a fresh engine, title and save folder, and drives it with the host's commands.
	/// </summary>
	public static class TestGame
	{
		/// <summary>AppModel.Default is one shared instance that a game changes, so each boot starts from a save of it as it was.</summary>
		private static readonly string DefaultModel = new XmlSerializationPolicy().Serialize(AppModel.Default);

		public static string SaveFolder { get; private set; }

		/// <summary>With keepServer, as the example starts: the server keeps its accounts in the save folder.</summary>
		public static void Boot(bool keepServer = false)
		{
			Engine.Reset();
			PlayFabTitle.Reset();
			PhotonRemotePlayer.Reset();
			FacebookStandIn.Reset();
			StandardPurchasingModule.TestPurchasesSucceed = false;
			Time.timeScale = 1f;
			SaveFolder = Path.Combine(Path.GetTempPath(), "rbr-tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(SaveFolder);
			File.WriteAllText(Path.Combine(SaveFolder, AppModel.FILE_NAME), DefaultModel);
			Host.Boot(SaveFolder, keepServer);
			Engine.Run(4f);
		}

		/// <summary>Runs a host command, then lets a little game time pass.</summary>
		public static string Do(string command, float seconds = 0.5f)
		{
			string output = Host.Execute(command);
			Engine.Run(seconds);
			return output;
		}

		/// <summary>Boots and plays as a guest up to the main menu.</summary>
		public static AppModel BootToMenu(bool keepServer = false)
		{
			Boot(keepServer);
			Do("click PlayAsGuest", 8f);
			return AppController.Instance.Model;
		}

		public static string Screen() => Host.Execute("show");

		public static T Find<T>() where T : Object => Object.FindObjectsOfType<T>().FirstOrDefault();

		public static Text Text(string name) => Object.FindObjectsOfType<Text>().LastOrDefault(t => t.gameObject.activeInHierarchy && t.gameObject.name == name);

		public static PlayFabAccount Account(string playFabId) => PlayFabTitle.Players.First(p => p.PlayFabId == playFabId);
	}
}
