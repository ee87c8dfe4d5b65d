/*
 * Shows or hides the tips page by setting its own GameObject active.
 */
using UnityEngine;

public class TipsPage : MonoBehaviour 
{
	public void Show()
	{
		enable(true);	
	}
	
	public void Hide()
	{
        enable(false);
	}

    private void enable(bool active)
    {
        gameObject.SetActive(active);
    }
}
