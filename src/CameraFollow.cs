/*
 * Moves the camera toward the target in the XY plane each frame while it is farther away than
 * stopDistance, keeping its own z.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public float cameraSpeed;
    public float stopDistance;
    
    public Transform target;

    private float squareStopDistance;  // Precalculated Magnitude squared
   

    private void Start()
    {
       
        // Squared once so Update can compare against SqrMagnitude without a square root; later
        // changes to stopDistance are not picked up.
        squareStopDistance = stopDistance*stopDistance;
    }

   
    private void Update()
    {
        if (Vector2.SqrMagnitude(target.position - transform.position) > squareStopDistance)
        {
            // Covers the fraction cameraSpeed times deltaTime of the remaining gap each frame.
            // Speed 2 at 0.016 s moves 3.2 percent, so the camera slows as it closes in.
            Vector2 newCameraPosition = Vector2.Lerp(transform.position, target.position, cameraSpeed * Time.deltaTime);
            transform.position = new Vector3(newCameraPosition.x, newCameraPosition.y, transform.position.z);
        }
    }
}
