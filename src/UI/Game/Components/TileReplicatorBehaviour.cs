/*
 * Builds an endless strip from six copies of one tile, placed side by side. Once a unit is
 * assigned, Update checks each frame whether the tile furthest behind the unit has dropped too far
 * back. If so, it moves that tile past the front of the row. The queue keeps tiles in order from
 * back to front, so only its head ever needs checking.
 */
using System.Collections.Generic;
using RBR.UI.Game.Unit;
using UnityEngine;

namespace RBR.UI.Game.Components
{
    public sealed class TileReplicatorBehaviour : MonoBehaviour
    {
        [SerializeField] private float _shift = 2f;
        [SerializeField] private GameObject _firstItem;
        private Queue<Transform> _items;
        private float _width;

        private Transform _unitTransform;
        private bool _assigned;

        private void Start()
        {
            // The step between tiles is the sprite width minus _shift, so neighbours overlap by
            // _shift. For example, a width of 10 and a shift of 2 gives a step of 8.
            _width = _firstItem.transform.GetComponent<SpriteRenderer>().bounds.size.x - _shift;
            
            Transform[] items = new Transform[6];
            items[0] = _firstItem.transform;

            for (int i = 1; i < items.Length; i++)
            {
                items[i] = Instantiate(_firstItem).transform;
                items[i].position = new Vector3(_width * i + _firstItem.transform.position.x, _firstItem.transform.position.y);
                items[i].SetParent(gameObject.transform);
            }
            
            _items = new Queue<Transform>(items);
        }

        public void AssignUnit(UnitController unit)
        {
            _unitTransform = unit.gameObject.transform;
            _assigned = true;
        }
        
        private void Update()
        {
            if (_assigned)
            {
                // A tile is recycled once it lies more than 1.5 steps behind the unit. At most one
                // tile moves per frame.
                if (_items.Peek().position.x < _unitTransform.position.x - _width * 1.5f)
                {
                    var t = _items.Dequeue();
                    // After the dequeue, Count is 5, so the tile jumps 6 steps ahead, one step
                    // beyond the current last tile. The y position is reset from the first tile to
                    // keep the row level.
                    t.position = new Vector3(_width * (_items.Count + 1) + t.position.x, _firstItem.transform.position.y);
                    _items.Enqueue(t);
                }
            }
        }
    }
}
