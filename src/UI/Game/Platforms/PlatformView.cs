/*
 * Holds a platform's sprite, collider and pieces. On Awake it records each piece's local position
 * and scale, so the pieces can be put back after breaking.
 */
using UnityEngine;

namespace RBR.UI.Game.Platforms
{
    public sealed class PlatformView : MonoBehaviour
    {
        public SpriteRenderer MainSprite;
        public BoxCollider2D BoxCollider2D;
        public GameObject[] Pieces;
        [HideInInspector] public Vector3[] InitialPiecesPositions;
        [HideInInspector] public Vector3[] InitialPiecesScales;

        private void Awake()
        {
            // Both arrays match Pieces in length and order.
            InitialPiecesPositions = new Vector3[Pieces.Length];
            InitialPiecesScales = new Vector3[Pieces.Length];

            for (int i = 0; i < Pieces.Length; i++)
            {
                InitialPiecesPositions[i] = Pieces[i].transform.localPosition;
                InitialPiecesScales[i] = Pieces[i].transform.localScale;
            }
        }
    }
}
