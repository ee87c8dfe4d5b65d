/*
 * Serializable pair of two Spot references, exposed as ISpot; IsValid is true only when both are
 * assigned.
 */
using System;
using UnityEngine;

[Serializable]
public class SpotPair
{
    [SerializeField]
    private Spot spot1;
   
    [SerializeField]
    private Spot spot2;

    public ISpot Spot1 { get { return spot1; } }
    public ISpot Spot2 { get { return spot2; } }

    public bool IsValid { get { return spot1 != null && spot2 != null; } }
}
