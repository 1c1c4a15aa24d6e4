/*
 * Spins the object about its z axis every frame. The direction is chosen once in Start, and only a
 * set _random flag allows the positive-z direction; otherwise the rotation is always negative.
 */
using System;
using UnityEngine;

namespace RBR.UI.Game.Components
{
    public sealed class RotateRandomBehaviour : MonoBehaviour
    {
        [SerializeField] private bool _random;
        private bool _clockwise;

        private void Start()
        {
            // With _random false this condition never holds, so _clockwise stays false. With it
            // true, each direction has about an even chance.
            if (UnityEngine.Random.Range(0f, 1f) > 0.5f && _random)
            {
                _clockwise = true;
            }
            else
            {
                _clockwise = false;
            }

        }
        private void Update()
        {
            if (_clockwise)
            {
                // The speed is drawn again every frame. The integer Range gives 20 to 49 degrees
                // per second, so the spin jitters.
                transform.Rotate(new Vector3(0f, 0f, UnityEngine.Random.Range(20, 50) * Time.deltaTime));
            }
            else
            {
                transform.Rotate(new Vector3(0f, 0f, -UnityEngine.Random.Range(20, 50) * Time.deltaTime));
            }
           
        }
    }

}
