using UnityEngine;
using UnityEngine.UI;

namespace RBR.UI.Game.Missions.Components
{
    /// <summary>
    /// One mission row: what to do, the reward, and the run's score counting up to its value.
    /// </summary>
    public sealed class MissionsItemBehaviour : MonoBehaviour
    {
        [SerializeField] private Text _description;
        [SerializeField] private Text _score;

        private float _shownScore;
        private int _targetScore;

        public MissionsItemData Data { get; private set; }

        public void Setup(MissionsItemData data)
        {
            Data = data;
            _description.text = string.Format("{0} {1}", data.MissionType, data.TargetValue);
            ShowScore(0);
        }

        /// <summary>
        /// Counts up in one second of real time, since the pause screen stops game time.
        /// </summary>
        public void AnimateScore(int value)
        {
            _shownScore = 0f;
            _targetScore = value;
        }

        private void Update()
        {
            if (_shownScore < _targetScore)
            {
                _shownScore = Mathf.Min(_targetScore, _shownScore + _targetScore * Time.unscaledDeltaTime);
                ShowScore((int)_shownScore);
            }
        }

        private void ShowScore(int score)
        {
            _score.text = string.Format("{0}/{1}", score, Data.TargetValue);
        }
    }
}
