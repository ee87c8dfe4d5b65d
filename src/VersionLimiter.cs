/*
 * SetActiveOnLimit sets its target's active state to the opposite of its flag, so in Start
 * enabledOnLimit ends up inactive and disabledOnLimit active. Null targets are skipped, and Awake
 * runs a warning-level Check that at least one of them is assigned.
 */
using UnityEngine;
using UnityLibrary.Extensions;

public class VersionLimiter : MonoBehaviour
{
    [SerializeField]
    private Transform enabledOnLimit;

    [SerializeField]
    private Transform disabledOnLimit;
    
    private void Awake()
    {
        this.Check("enableOnLimit and disableOnLimit", this.enabledOnLimit != null || this.disabledOnLimit != null, LogType.Warning);
    }

    private void Start()
    {
        this.SetActiveOnLimit(this.enabledOnLimit, true);
        this.SetActiveOnLimit(this.disabledOnLimit, false);
    }

    private void SetActiveOnLimit(Transform obj, bool active)
    {
        if (obj == null)
        {
            return;
        }

        obj.gameObject.SetActive(!active);
    }
}
