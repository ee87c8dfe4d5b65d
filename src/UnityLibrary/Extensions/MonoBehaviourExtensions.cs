using UnityEngine;

namespace UnityLibrary.Extensions
{
    public static class MonoBehaviourExtensions
    {
        /// <summary>
        /// Logs, with the given type, that the named check failed on this component; returns
        /// whether the condition held.
        /// </summary>
        public static bool Check(this MonoBehaviour behaviour, string name, bool condition, LogType type = LogType.Error)
        {
            if (condition)
            {
                return true;
            }

            var message = string.Format("{0}: check '{1}' failed on {2} of '{3}'", type, name, behaviour.GetType().Name, behaviour.gameObject.name);
            switch (type)
            {
                case LogType.Log:
                    Debug.Log(message, behaviour);
                    break;
                case LogType.Warning:
                    Debug.LogWarning(message, behaviour);
                    break;
                default:
                    Debug.LogError(message, behaviour);
                    break;
            }

            return false;
        }

        /// <summary>
        /// The check holds when the object is set and not destroyed.
        /// </summary>
        public static bool Check(this MonoBehaviour behaviour, string name, Object value, LogType type = LogType.Error)
        {
            return Check(behaviour, name, value != null, type);
        }
    }
}
