/*
 * Plays an event-point trail effect from spawnPoint to target every time curspeed has built up
 * speed seconds, then restarts the count. A speed of 0 plays it every frame.
 */
using QUATELOR;
using UnityEngine;

public class UIPopupEventPointTrailTest : MonoBehaviour
{
    public Transform spawnPoint;
    public Transform target;

    public float speed;
    public float curspeed;



    private void Update()
    {
        curspeed += Time.deltaTime;
        if (curspeed >= speed)
        {
            QUATELORSystem.Instance.TrailEffectSystem.PlayEventPoint(spawnPoint, target, null);
            curspeed = 0f;
        }
    }
}
