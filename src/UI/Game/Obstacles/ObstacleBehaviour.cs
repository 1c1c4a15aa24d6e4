using UnityEngine;

namespace RBR.UI.Game.Obstacles
{
    /// <summary>
    /// Base for whatever kills the runner on touch and breaks when a crusher runs into it.
    /// </summary>
    public abstract class ObstacleBehaviour : MonoBehaviour
    {
        public const string TAG = "Obstacle";

        public abstract void AnimateDestruction(Vector2 direction);

        /// <summary>
        /// The iTween "oncomplete" target of the destruction animation.
        /// </summary>
        protected virtual void AnimationEnd()
        {
        }
    }
}
