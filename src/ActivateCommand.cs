/*
 * Command that activates its own GameObject, then runs the base Execute.
 */
using UnityEngine;
using Veltevia.UI;

#pragma warning disable 168
#pragma warning disable 219

public class ActivateCommand : Command {

    public override void Execute() {
        gameObject.SetActive(true);
        base.Execute();
    }   
}
