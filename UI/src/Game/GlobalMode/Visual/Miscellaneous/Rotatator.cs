using UnityEngine;

namespace Game.GlobalMode.Visual.Miscellaneous
{
    /// <summary>
    /// Turns its object around its own up axis by Speed degrees per second; a negative speed turns
    /// it the other way.
    /// </summary>
    public class Rotatator : MonoBehaviour
    {
        public float Speed;

        private void Update()
        {
            transform.Rotate(0f, Speed * Time.deltaTime, 0f);
        }
    }
}
