/*
 * The loader scene reads the target scene type from its first argument and starts unloading unused
 * assets. It then polls at 0.1 s intervals. Once the unload is done, it starts loading the target
 * through UIManager.Load with the same arguments, drops the unload operation and forces a garbage
 * collection. On every tick the slider shows Progress, which splits the bar in half: unloading
 * fills the first half and loading the second.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using SyroLio.Core;
using SyroLio.UI;
using SyroLio.Utils;
using SyroLio.Notification;
using SyroLio.Logs;

using RBR.Net;
using RBR.UI.Game;

namespace RBR.UI.Loader
{
    [UISceneName("Loader")]
    public sealed class LoaderSceneController : UISceneController
    {
        // Components
        [SerializeField]
        private Slider _slider;
        [SerializeField]
        private Text _text;
        [SerializeField]
        private Text _hintMessage;
        private System.Type _sceneToLoad;
        private AsyncOperation _loadingOperation;
        private AsyncOperation _unloadingOperation;
        private bool _loaded = false;

        private List<string> _hintsList;

        /// <summary>
        /// Example: unloading at 0.6 gives 0.3. Once unloading is cleared, the first half counts as
        /// a full 0.5, so loading at 0.8 gives 0.5 + 0.4 = 0.9.
        /// </summary>
        private float Progress
        {
            get
            {
                float progress = 0f;

                if (_unloadingOperation != null)
                {
                    progress = _unloadingOperation.progress / 2f;
                }
                else
                {
                    progress = 0.5f;
                }

                if (_loadingOperation != null)
                {
                    progress += _loadingOperation.progress / 2f;
                }

                return progress;
            }
        }

        public System.Type SceneToLoad
        {
            get
            {
                return _sceneToLoad;
            }
        }

        public LoaderSceneController()
        {
            _hintsList = new List<string>
            {
                "You can buy new outfits in the shop",
                "You can buy new hats in the shop",
                "You can upgrade abilities in the shop",
                "Higher ability level grants longer ability duration",
                "There are singleplayer and multiplayer modes in this game",
                "You can invite your Facebook friends to this game",
                "You can play multiplayer game with random players",
                "For each run you have few challenges to complete"
            };
        }

        #region UISceneController

        protected override void OnStart(params object[] args)
        {
            base.OnStart(args);

            // args[0] must be a System.Type. No argument throws IndexOutOfRangeException, and a
            // value of another type throws InvalidCastException.
            _sceneToLoad = (System.Type)args[0];

            _unloadingOperation = Resources.UnloadUnusedAssets();

            ScheduleUpdate(0.1f, true);
        }

        protected override void OnScheduledUpdate()
        {
            if (_unloadingOperation != null && _unloadingOperation.isDone)
            {
                // The unload operation is nulled right after this, so the condition holds once and
                // the load starts only once.
                _loadingOperation = UIManager.Load(SceneToLoad, Args);
                _unloadingOperation = null;
                System.GC.Collect();
            }

            _slider.value = Progress;
        }
        #endregion
    }
}
