/*
 * Singleton that opens popups by controller type, keeping a map from each type to its Resources
 * path and a stack of the instances it has opened. OpenPopUp loads the bound prefab, instantiates
 * it under the manager's transform and pushes it. ClosePopUp removes the topmost open instance of
 * a type from the stack and destroys it. Bindings can be added, replaced or removed at run time,
 * which affects only later OpenPopUp calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SyroLio.Core;
using SyroLio.UI;
using RBR.UI.MainMenu.CoinsShop;
using RBR.UI.MainMenu.Menu.Components;
using RBR.UI.MainMenu.Multiplayer;
using RBR.UI.MainMenu.Profile;
using RBR.UI.MainMenu.Settings;
using RBR.UI.MainMenu.Shop;
using Assets.Source.RBR.UI.MainMenu.FreeCoins;

namespace SyroLio.UI
{
	public class PopUpManager : MonoSingleton<PopUpManager>
	{
		private Stack<UIPopUpController> _controllers = new Stack<UIPopUpController>(5);
		private Dictionary<Type, string> _popupsMap = new Dictionary<Type, string>
		{
			{typeof(ShopPopUpController), "UI/ShopPopUp"},
			{typeof(CoinsShopPopUpController), "UI/CoinsShopPopUp"},
			{typeof(FreeCoinsPopUpController), "UI/FreeCoinsPopUp"},
			{typeof(ProfilePopUpController), "UI/ProfilePopUp"},
			{typeof(SettingsPopUpController), "UI/SettingsPopUp"},
			{typeof(MultiplayerPopUpController), "UI/WaitingForOpponentPopUp"},
			{typeof(WaitingPopUpController), "UI/WaitingPopUp"},
		};

		public void BindPopUp<T>(string path)
		{
			// Binding a type again replaces its path instead of throwing, as Add would for a
			// duplicate key.
			if (_popupsMap.ContainsKey(typeof(T)))
			{
				MonoLog.Log(MonoLogChannel.UI, $"Popup {typeof(T)} is rebinded.");
				_popupsMap[typeof(T)] = path;
				return;
			}

			_popupsMap.Add(typeof(T), path);
		}
		
		public void UnbindPopUp<T>(string path)
		{
			MonoLog.Log(MonoLogChannel.UI, $"Popup {typeof(T)} is unbinded.");
			_popupsMap.Remove(typeof(T));
		}
		
		public void UnbindAllPopUps()
		{
			_popupsMap.Clear();
		}

		public T OpenPopUp<T>() where T : UIPopUpController
		{
			if (!_popupsMap.ContainsKey(typeof(T)))
			{
				MonoLog.Log(MonoLogChannel.UI, $"Popup {typeof(T)} doesn't exist in map.");
				// An unbound type is logged and returns null, so callers must check the result.
				return null;
			}

			string path = _popupsMap[typeof(T)];
			var prefab = UnityEngine.Resources.Load<T>(path);
			var instance = Instantiate<T>(prefab, transform, false);
			_controllers.Push(instance);
			
			MonoLog.Log(MonoLogChannel.UI, $"Popup {typeof(T)} is opened.");
			return instance;
		}

		public void ClosePopUp<T>() where T : UIPopUpController
		{
			// A Stack enumerates from the top, so this finds the most recently opened popup of
			// type T.
			var controller = _controllers.FirstOrDefault(popUp => popUp is T);
			if (controller == null)
			{
				return;
			}
			
			MonoLog.Log(MonoLogChannel.UI, $"Popup {typeof(T)} is closed.");
			// The Stack constructor pushes items in enumeration order, so the top-down sequence is
			// reversed first to keep the order: with A above B above C, removing B yields A, C,
			// reversed to C, A, so A ends on top again.
			_controllers = new Stack<UIPopUpController>(_controllers.Where(popUp => popUp != controller).Reverse());
			Destroy(controller.gameObject);
		}
	}
}
