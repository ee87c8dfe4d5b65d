using UnityEngine;

namespace Veltevia.UI
{
    /// <summary>
    /// Sends the named message, with this command as its argument, to the target object.
    /// </summary>
    public class DelegateCommand : Command
    {
        [SerializeField]
        private GameObject target;

        [SerializeField]
        private string methodName = string.Empty;

        public override void Execute()
        {
            if (target != null && string.IsNullOrEmpty(methodName) == false)
            {
                target.SendMessage(methodName, this);
            }
            else
            {
                Debug.LogWarning(string.Format("DelegateCommand '{0}' has no target or method", name), this);
            }

            base.Execute();
        }
    }
}
