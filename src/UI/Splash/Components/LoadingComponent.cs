/*
 * For each foot, Animate calls ScaleTo to zero with zero timings, then ScaleTo to one with
 * _animationStepTime and a value that grows by that step per index (0, 0.3, 0.6…), staggering the
 * feet.
 */
using SyroLio.Core;
using UnityEngine;
using UnityEngine.UI;

namespace RBR.UI.Splash.Components
{
    public sealed class LoadingComponent : MonoScheduledBehaviour
    {
        [SerializeField] private GameObject[] _foots;

        public Text TextStatus;

        private float _animationStepTime = 0.3f;

        public void Animate()
        {
           for (int i = 0; i < _foots.Length; i++)
           {
               _foots[i].ScaleTo(Vector3.zero, 0f, 0f);
               _foots[i].ScaleTo(Vector3.one, _animationStepTime, i * _animationStepTime);
           }
        
        }

    }
}
