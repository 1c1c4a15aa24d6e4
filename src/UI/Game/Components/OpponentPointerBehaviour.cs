/*
 * Points toward the opponent in a multiplayer game and updates when the model changes. The signed
 * gap is own distance minus the opponent's. The pointer and number hide while the gap is within
 * 25. Otherwise both move to the edge on the opponent's side, the pointer is mirrored on the left
 * edge, and the number sits 100 units inward.
 */
using UnityEngine;
using UnityEngine.UI;
using SyroLio.UI;

namespace RBR.UI.Game.Components
{
    public sealed class OpponentPointerBehaviour : UIViewWithModel<GameModel>
    {
        [SerializeField]
        private RectTransform _pointer;

        [SerializeField]
        private Text _distance;

        private float _minDistanceToShow = 25f;

        public OpponentPointerBehaviour() {
        }

        protected override void OnModelChanged() {
            base.OnModelChanged();

            if (Model.MultiplayerGame == null) {
                return;
            }

            var distance = Model.DistanceTravelled - Model.DistanceTravelledOpponent;
            var distanceAbs = Mathf.Abs(Model.DistanceTravelled - Model.DistanceTravelledOpponent);
            _pointer.gameObject.SetActive(distanceAbs > _minDistanceToShow);
            _distance.gameObject.SetActive(distanceAbs > _minDistanceToShow);
            if (distanceAbs < _minDistanceToShow) {
                return;
            }

            // With the gap above 25 here, distance < 25 means the opponent is ahead by more than
            // 25; e.g. 100 against 160 gives −60, the right edge, and a shown value of 60.
            SetAnchors(_pointer, distance < _minDistanceToShow);
            SetAnchors(_distance.rectTransform, distance < _minDistanceToShow);

            _pointer.localScale = new Vector3(distance < _minDistanceToShow ? 1 : -1, 1f, 1f);
            _pointer.anchoredPosition = Vector2.zero;
            _distance.rectTransform.pivot = new Vector2(distance < _minDistanceToShow ? 1 : 0, 0.5f);
            _distance.rectTransform.anchoredPosition = new Vector2(distance < _minDistanceToShow ? -100 : 100, 0f);
            _distance.alignment = distance < _minDistanceToShow ? TextAnchor.MiddleRight : TextAnchor.MiddleLeft;
            _distance.text = distanceAbs.ToString ();
        }

        private void SetAnchors(RectTransform rectTransform, bool onRightEdge) {
            rectTransform.anchorMin = new Vector2(onRightEdge ? 1 : 0, 0.5f);
            rectTransform.anchorMax = new Vector2(onRightEdge ? 1 : 0, 0.5f);
        }
    }
}
