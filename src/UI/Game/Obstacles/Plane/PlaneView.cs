/*
 * Holds the scene references that a plane's states drive: the moving holder, the laser and engine
 * effects, the laser charge parts and the turn lights.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RBR.UI.Game.Obstacles.Plane
{
    public sealed class PlaneView : MonoBehaviour
    {
        public RectTransform RectTransformHolder;
        public ParticleSystem Laser;
        public ParticleSystem EngineFlame;
        public GameObject[] LaserPrepareParts;
        public GameObject[] LeftTurnLights;
        public GameObject[] RightTurnLights;
    }
}
