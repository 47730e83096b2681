/*
 * Pushes the rigidbody up at an offset point while that point lies below waterLevel plus
 * floatHeight.
 */
using UnityEngine;

public class Floater : MonoBehaviour
{

    public float waterLevel;
    public float floatHeight;
    public Vector3 buoyancyCentreOffset;
    public float bounceDamp;

    void FixedUpdate()
    {
        var actionPoint = transform.position + transform.TransformDirection(buoyancyCentreOffset);
        // Example: floatHeight 2 with the point 1 above waterLevel gives 0.5; at waterLevel it
        // gives 1.
        var forceFactor = 1f - ((actionPoint.y - waterLevel) / floatHeight);

        if (forceFactor > 0f)
        {
            var uplift = -Physics.gravity * (forceFactor - GetComponent<Rigidbody>().velocity.y * bounceDamp);
            GetComponent<Rigidbody>().AddForceAtPosition(uplift, actionPoint);
        }
    }
}
