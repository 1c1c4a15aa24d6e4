/*
 * Stacks inactive copies of a prefab under one parent, so the copy returned last is the next one
 * handed out. The constructor fills the stack through Return, and Get makes a new copy when the
 * stack is empty.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SyroLio.UI
{
    /// <summary>Reusable copies of a prefab: Get activates one at a position, Return deactivates it for reuse.</summary>
    public class Pool<T> where T : Component
    {
        private readonly T _prefab;
        private readonly Transform _parent;
        private readonly Stack<T> _free = new Stack<T>();

        public Pool(T prefab, Transform parent, int initialSize)
        {
            _prefab = prefab;
            _parent = parent;
            for (var i = 0; i < initialSize; i++)
            {
                // Each prefilled copy is deactivated by Return.
                Return(Object.Instantiate(_prefab, _parent));
            }
        }

        public T Get(Vector2 position)
        {
            var item = _free.Count > 0 ? _free.Pop() : Object.Instantiate(_prefab, _parent);
            // Only x and y are set; the copy keeps its own z.
            item.transform.position = new Vector3(position.x, position.y, item.transform.position.z);
            item.gameObject.SetActive(true);
            return item;
        }

        public void Return(T item)
        {
            item.gameObject.SetActive(false);
            _free.Push(item);
        }
    }
}
