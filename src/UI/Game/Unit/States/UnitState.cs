/*
 * The base for unit states, which sit as components beside UnitController. View and Controller are
 * resolved through GetComponent on each access. Unity's FixedUpdate forwards to OnFixedUpdate,
 * whose default pushes the body down by Model.FallSpeed. Subclasses override it to add to or
 * replace that behaviour.
 */
using SyroLio.Core;

using UnityEngine;


namespace RBR.UI.Game.Unit.States
{
    public abstract class UnitState : SyroLio.Core.StateCommand
    {
		internal float CeilingBound = 13;

        protected UnitState()
        {
        }

        public UnitView View
        {
            get
            {
                return Controller.View;
            }
        }

        public UnitController Controller
        {
            get
            {
                // This runs a lookup on every access and returns null if the object has no
                // UnitController.
                return GetComponent<UnitController>();
            }
        }

        #region MonoBehaviour

        private void FixedUpdate()
        {
            OnFixedUpdate();
        }
        #endregion

        protected virtual void OnFixedUpdate()
        {
            Controller.View.Rbody.AddForce(Vector3.down * Controller.Model.FallSpeed);
        }

        protected void ChangeColliderOffset(Vector2 newOffset)
        {
            View.UnitCollider.offset = newOffset;
        }

        protected void ChangeColliderSize(Vector2 newsize)
        {
            View.UnitCollider.size = newsize;
        }
    }
}
