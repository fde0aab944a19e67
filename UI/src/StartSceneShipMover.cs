/*
 * Slides the object along its local left direction every frame and jumps it back to startPosition
 * once it comes within 50 units of endPosition.
 */
using UnityEngine;

public class StartSceneShipMover : MonoBehaviour
{
    public Vector3 spawnPosition;
    public Vector3 startPosition;
    public Vector3 endPosition;
    public float speed;
    

    private void Update()
    {
        // Scaling by deltaTime makes speed a distance per second.
        this.transform.position += this.transform.right * -speed * Time.deltaTime;

        if(Vector3.Distance(this.transform.position, endPosition) <= 50)
        {
            this.transform.position = startPosition;
        }
    }
}
