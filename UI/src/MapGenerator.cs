/*
 * Unity component whose Start and Update are both empty, so it has no behaviour.
 */
using UnityEngine;

public class MapGenerator : MonoBehaviour {
  private void Start () {
  }
  private void Update () {
  }
}
