using RBR.Config;
using UnityEngine;

namespace RBR.UI.Game.Obstacles
{
    /// <summary>
    /// A pooled lego-brick obstacle; its type is its colour.
    /// </summary>
    public sealed class LegoController : ObstacleBehaviour
    {
        private static readonly Color[] TypeColors = { Color.red, Color.blue, Color.yellow };

        public void UpdateLegoType(LegoType type)
        {
            GetComponent<SpriteRenderer>().color = TypeColors[(int)type];
        }

        /// <summary>
        /// The brick is knocked away and hidden; the pool takes it back once the runner has passed.
        /// </summary>
        public override void AnimateDestruction(Vector2 direction)
        {
            GetComponent<Collider2D>().enabled = false;
            iTween.MoveTo(gameObject, iTween.Hash("position", transform.position + new Vector3(direction.x, direction.y, 0f),
                "time", 0.4f, "easetype", iTween.EaseType.easeOutCubic, "oncomplete", "AnimationEnd"));
        }

        protected override void AnimationEnd()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// A brick taken from the pool again can be hit again.
        /// </summary>
        private void OnEnable()
        {
            GetComponent<Collider2D>().enabled = true;
        }
    }
}
