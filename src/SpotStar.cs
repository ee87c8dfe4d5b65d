/*
 * A star marker whose Checked setter shows or hides its star object, tilting it by a fresh random
 * angle whenever the value changes.
 */
using System;
using UnityEngine;
using UnityLibrary.Extensions;

public class SpotStar : MonoBehaviour 
{
    [SerializeField]
    private GameObject star;

    bool chacked;

	[SerializeField]
	private int starRandomRotation = 40;

    public void Awake()
    {
        MonoBehaviourExtensions.Check(this, "star", star != null, LogType.Warning);
    }

    public bool Checked
    {
        set
        {
            if (star != null)
			{
				if (chacked != value)
				{
					// Range on ints excludes the upper bound, so with 40 the pick runs from -40 to
					// 40 and the halved turn lies between -20 and 20 degrees.
					star.transform.localEulerAngles += Vector3.forward * (float)UnityEngine.Random.Range(-starRandomRotation, starRandomRotation + 1) / 2;
				}
                star.SetActive(value);
			}

            chacked = value;
        }
    }
}
