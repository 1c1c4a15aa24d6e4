using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SyroLio.Commands;
using SyroLio.Core;
using UnityEngine;

namespace SyroLio.UI
{
    /// <summary>
    /// A screen controller. A scene controller registers itself on Awake and starts on Start with the
    /// args UIManager kept for it; a pop-up starts in Show().
    /// </summary>
    public abstract class UIController : MonoScheduledBehaviour
    {
        protected object[] _args;
        private List<UIPopUpController> _siblings;
        private bool _started;

        protected object[] Args => _args;

        /// <summary>The pop-ups this controller opened that are still open.</summary>
        public List<UIPopUpController> Siblings => _siblings ??= new List<UIPopUpController>();

        protected virtual void Awake()
        {
            UIManager.RegisterController(this);
        }

        protected override void Start()
        {
            _args = UIManager.PollArgs(this);
            DoStart();
        }

        /// <summary>Initializes the strategies held in fields, runs the class's triggers unless a strategy suppresses them, then OnStart.</summary>
        protected void DoStart()
        {
            var strategies = GetType()
                .GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Select(field => field.GetValue(this))
                .OfType<UIControllerStrategy>()
                .ToList();
            foreach (var strategy in strategies)
            {
                strategy._controller = this;
                strategy.Initialize();
            }

            if (!strategies.Any(strategy => strategy.TriggerSuppressed))
            {
                foreach (UIControllerTriggerAttribute trigger in GetType().GetCustomAttributes(typeof(UIControllerTriggerAttribute), true))
                {
                    trigger.OnControllerStart(this);
                }
            }

            _started = true;
            OnStart(_args);
        }

        protected virtual void OnStart(params object[] args)
        {
        }

        protected virtual void OnReleaseResources()
        {
        }

        /// <summary>The Back key, sent to the top-most registered controller.</summary>
        protected virtual void OnAndroidBackButtonClicked()
        {
        }

        internal void AndroidBackButtonClicked()
        {
            OnAndroidBackButtonClicked();
        }

        /// <summary>
        /// Shows the T pop-up that the scene holds, or else PopUpManager's; the token completes when it closes.
        /// </summary>
        public AsyncToken<PopUpOpenCommand> OpenPopUp<T>(params object[] args) where T : UIPopUpController
        {
            var popUp = FindObjectsOfType<T>(true).FirstOrDefault() ?? PopUpManager.Instance.OpenPopUp<T>();
            if (popUp == null)
            {
                return null;
            }

            popUp.Parent = this;
            if (!Siblings.Contains(popUp))
            {
                Siblings.Add(popUp);
            }

            UIManager.RegisterController(popUp, args);
            var command = new PopUpOpenCommand(popUp);
            popUp.Show();
            return command.AsyncToken;
        }

        /// <summary>Loads the loading scene, which then loads T's scene with these args.</summary>
        public void LoadScene<T>(params object[] args) where T : UISceneController
        {
            UIManager.Load(UIManager.LoadingSceneType, new object[] { typeof(T) }.Concat(args).ToArray());
        }

        private void OnDestroy()
        {
            UIManager.UnregisterController(this);
            if (_started)
            {
                OnReleaseResources();
            }
        }
    }
}
