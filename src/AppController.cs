/*
 * Application root singleton that loads the saved app model and the game configs in Init, then
 * keeps the model on disk in step with changes. Init reads the model from XML and falls back to
 * AppModel.Default on any error. It then loads the templates, planes and rockets JSON configs from
 * resources. Each load has its own try block, so one failure is only logged, that field is left as
 * it was, and the remaining loads still run. Last, the controller registers as the model's
 * observer, so each change the model reports is written back through OnObjectChanged and Save.
 */
using SyroLio.Core;
using SyroLio.Data.Serialization;
using SyroLio.UI;
using PlayFab;
using RBR.Config;
using RBR.UI.Loader;
using UnityEngine;

namespace RBR
{
    public sealed class AppController : MonoSingleton<AppController>, Observer, IStateMachineContainer
    {
        public AppModel Model;
        public TemplatesConfig Templates;
        public PlanesConfig PlanesConfig;
        public RocketsConfig RocketsConfig;
        
        public readonly StateMachine StateMachine;

        public AppController()
        {
            // The state machine is built with this controller as its container, which is why the
            // GameObject property below exposes the component's object.
            StateMachine = new StateMachine(this);
        }
        
        public void OnObjectChanged(Observable observable)
        {
            Model.Save();
        }

        protected override void Init()
        {
            base.Init();

            PlayFabSettings.TitleId = "YOUR_PLAYFAB_TITLE_ID";
            PlayFabSettings.DeveloperSecretKey = "YOUR_PLAYFAB_DEVELOPER_SECRET_KEY";
            
            try
            {
                Model = SyroLio.Configs.Config<AppModel, XmlSerializationPolicy>.Load(AppModel.FILE_NAME);
            }
            catch (System.Exception exception)
            {
                Debug.LogError(exception);
                // After a failed load the app runs on the shared static Default instance itself,
                // not on a copy, so later changes alter that object.
                Model = AppModel.Default;
            }
            
            try
            {
                Templates = SyroLio.Configs.Config<TemplatesConfig, JsonSerializationPolicy>.LoadFromResources(TemplatesConfig.FILE_NAME);
            }
            catch (System.Exception exception)
            {
                Debug.LogError(exception);
            }
            
            try
            {
                PlanesConfig = SyroLio.Configs.Config<PlanesConfig, JsonSerializationPolicy>.LoadFromResources(PlanesConfig.FILE_NAME);
            }
            catch (System.Exception exception)
            {
                Debug.LogError(exception);
            }
            
            try
            {
                RocketsConfig = SyroLio.Configs.Config<RocketsConfig, JsonSerializationPolicy>.LoadFromResources(RocketsConfig.FILE_NAME);
            }
            catch (System.Exception exception)
            {
                Debug.LogError(exception);
            }

            UIManager.LoadingSceneType = typeof(LoaderSceneController);
            Model.AddObserver(this);
        }
        
        public void Next(StateCommand previousState)
        {

        }

        public GameObject GameObject => gameObject;
    }
}
