/*
 * Holds a rocket's links: the unit it targets, its warning sign and its collider.
 */
using RBR.UI.Game.Unit;
using UnityEngine;
using UnityEngine.UI;

namespace RBR.UI.Game.Obstacles.Rocket
{
    public sealed class RocketView : MonoBehaviour
    {
        public UnitController Unit;
        public GameObject WarningSign;
        public CapsuleCollider2D Collider;
    }
}
