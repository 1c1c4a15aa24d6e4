using UnityEngine;

namespace SyroLio.Core
{
    /// <summary>
    /// The one instance of T: found in the scene or created on first use (kept across scenes), then
    /// initialised once.
    /// </summary>
    public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();
                    if (_instance == null)
                    {
                        _instance = new GameObject(typeof(T).Name).AddComponent<T>();
                        DontDestroyOnLoad(_instance.gameObject);
                    }

                    _instance.Init();
                }

                return _instance;
            }
        }

        protected virtual void Init()
        {
        }
    }
}
