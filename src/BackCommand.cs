/*
 * Command that calls back() on an ActivityController on the same GameObject, if present, then runs
 * the base Execute.
 */
using UnityEngine;
using Veltevia.UI;

#pragma warning disable 168
#pragma warning disable 219

public class BackCommand : Command {

    public override void Execute() {

        ActivityController ac = gameObject.GetComponent<ActivityController>();
        if(ac != null) {
            ac.back();
        }

        base.Execute();
    }   
}
