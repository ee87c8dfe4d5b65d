/*
 * Once, in Start, sets the object's world y to the point that lies the given share of screen
 * height from the pivot, converted through the UI camera; x and z stay as they are.
 */
using UnityEngine;
using Veltevia.UI;

[ExecuteInEditMode]
public class PositionateInPercentage : MonoBehaviour
{
    [SerializeField]
    private YPivot pivot;

    [SerializeField]
    private float percentage;

    private void Start()
    {
        var p = UICamera.mainCamera.ScreenToWorldPoint(new Vector3(0, Positioner.GetScreenCoordinateY(this.percentage, this.pivot), 0));

        this.transform.position = new Vector3(this.transform.position.x, p.y, this.transform.position.z);
    }
}
