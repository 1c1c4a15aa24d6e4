/*
 * Falling state: pushes the unit down with FallSpeed and plays the airborne loop, then switches to
 * running on landing.
 */
using SyroLio.Core;
using UnityEngine;

namespace RBR.UI.Game.Unit.States
{
	public sealed class UnitFallState : UnitState
	{
		#region Mono Methods

		protected override void OnStart (params object[] args)
		{
			base.OnStart (args);

			Controller.View.Rbody.AddForce ((Vector2) (Vector3.down * Controller.Model.FallSpeed));
			View.UnitAnimation.AnimationState.SetAnimation (0, "jump_idle", true);
		}

		private void OnCollisionEnter2D (Collision2D collision)
		{
			if (Controller.StateMachine.State is UnitDeadState)
			{
				return;
			}

			// Ground counts as a landing when its transform is above the unit's, a platform when
			// it is below. Other contacts keep falling, and a dead unit ignores landings.
			if (collision.gameObject.CompareTag ("Ground")) 
			{
				if (collision.transform.position.y > transform.position.y)
				{
					Controller.Run ();
				}
			} 
			else if (collision.gameObject.CompareTag ("Platform")) 
			{
				if (collision.transform.position.y < transform.position.y)
				{
					Controller.Run ();
				}
			}
		}

		#endregion
	}
}
