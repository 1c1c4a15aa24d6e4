/*
 * Holds a layer's Speed, which ParallaxCommand scales to shift it back.
 */
using UnityEngine;

namespace RBR.UI.Game.Components
{
    public sealed class ParallaxLayer : MonoBehaviour
    {
        public float Speed;
        
        public ParallaxLayer() {
        }
    }
}
