/*
 * Spins its object about the world vertical axis by 10 degrees per frame, so the speed depends on
 * frame rate.
 */
using UnityEngine;

namespace MyLife
{
    public class Rotation : MonoBehaviour
    {
        private void Update()
        {
            transform.Rotate(Vector3.down * 10,Space.World);
        }
    }
}
