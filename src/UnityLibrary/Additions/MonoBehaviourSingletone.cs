using UnityEngine;

namespace UnityLibrary.Additions
{
    /// <summary>
    /// Base for components that have one live instance: Awake registers it with InitSingletone;
    /// Instance falls back to one found in the scene, then to a new object holding T.
    /// </summary>
    public class MonoBehaviourSingletone<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                }

                if (instance == null)
                {
                    // AddComponent on a new object runs Awake at once, which registers it too.
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }

                return instance;
            }
        }

        /// <summary>
        /// A destroyed instance compares equal to null, so this turns false once it is gone.
        /// </summary>
        public static bool Initialized
        {
            get
            {
                return instance != null;
            }
        }

        /// <summary>
        /// The first live instance stays registered; a later one is reported and left unused.
        /// </summary>
        protected void InitSingletone(T value)
        {
            if (instance != null && instance != value)
            {
                Debug.LogWarning(string.Format("{0} is already registered on '{1}', '{2}' is not used", typeof(T).Name, instance.name, value.name), value);
                return;
            }

            instance = value;
        }
    }
}
