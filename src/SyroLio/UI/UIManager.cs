using System;
using System.Collections.Generic;
using System.Linq;
using SyroLio.Core;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace SyroLio.UI
{
    /// <summary>
    /// Loads scenes by controller type, keeps the args each controller starts with, and keeps the
    /// stack of open controllers (the scene's, then its pop-ups) whose top gets the Back key.
    /// </summary>
    public static class UIManager
    {
        private static readonly List<UIController> Controllers = new List<UIController>();
        private static readonly Dictionary<UIController, object[]> PendingArgs = new Dictionary<UIController, object[]>();
        private static Type _sceneType;
        private static object[] _sceneArgs;

        public static Type LoadingSceneType { get; set; }

        /// <summary>
        /// Loads the scene named by the type's [UISceneName]. A leading args entry naming that same
        /// type (the loading scene passes its own args on) is not handed to the new controller.
        /// </summary>
        public static AsyncOperation Load(Type sceneController, object[] args)
        {
            var sceneName = ((UISceneNameAttribute)Attribute.GetCustomAttribute(sceneController, typeof(UISceneNameAttribute))).Name;
            _sceneType = sceneController;
            _sceneArgs = args.Length > 0 && args[0] as Type == sceneController ? args.Skip(1).ToArray() : args;
            return SceneManager.LoadSceneAsync(sceneName);
        }

        /// <summary>Returns, once, the args kept for the controller (empty when there are none).</summary>
        public static object[] PollArgs(UIController controller)
        {
            if (PendingArgs.Remove(controller, out var args))
            {
                return args;
            }

            if (controller.GetType() == _sceneType)
            {
                args = _sceneArgs;
                _sceneType = null;
                _sceneArgs = null;
                return args;
            }

            return new object[0];
        }

        /// <summary>Removes the top-most controller (a closing pop-up).</summary>
        public static void UnregisterController()
        {
            if (Controllers.Count > 0)
            {
                Controllers.RemoveAt(Controllers.Count - 1);
            }
        }

        public static void ClosePopUp(UIPopUpSceneController popUp)
        {
            UnityEngine.Object.Destroy(popUp.gameObject);
        }

        internal static void RegisterController(UIController controller, object[] args = null)
        {
            _ = BackKeyListener.Instance;
            Controllers.Remove(controller);
            Controllers.Add(controller);
            if (args != null)
            {
                PendingArgs[controller] = args;
            }
        }

        internal static void UnregisterController(UIController controller)
        {
            Controllers.Remove(controller);
            PendingArgs.Remove(controller);
        }

        private sealed class BackKeyListener : MonoSingleton<BackKeyListener>
        {
            private void Update()
            {
                if (Input.GetKeyDown(KeyCode.Escape) && Controllers.Count > 0)
                {
                    Controllers[Controllers.Count - 1].AndroidBackButtonClicked();
                }
            }
        }
    }
}
