/*
 * Jump state: sets the velocity to run speed forward and JumpSpeed up. It plays the take-off
 * animation and then the looping airborne one, plus a jump sound for the local runner. Above
 * CeilingBound, vertical speed is zeroed. The landing rules match the fall state.
 */
using SyroLio.Core;
using UnityEngine;

namespace RBR.UI.Game.Unit.States
{
	public sealed class UnitJumpState : UnitState
	{

		#region Vars
		
		private Vector3 _cachedBoneOffset;

		#endregion

		protected override void OnStart (params object[] args)
		{
			base.OnStart (args);

			// Velocity is set rather than added, so the jump does not depend on the speed before
			// it.
			Controller.View.Rbody.velocity = new Vector2 (Controller.Model.RunSpeed * Controller.Model.SpeedMultiplier, Controller.Model.JumpSpeed);

			View.UnitAnimation.AnimationState.SetAnimation (0, "jump1", false);
			// Queued to follow jump1 with no delay, then looped until the state changes.
			View.UnitAnimation.AnimationState.AddAnimation (0, "jump_idle", true, 0);

			if (!Controller.IsMultiplayerAvatar)
			{
                MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.Jump);
            }
		}

		protected override void OnFixedUpdate ()
		{
			base.OnFixedUpdate ();

			if (transform.position.y > CeilingBound) 
			{
				Controller.View.Rbody.velocity = new Vector2 (Controller.Model.RunSpeed * Controller.Model.SpeedMultiplier, 0);
			}
		}

		private void OnCollisionEnter2D (Collision2D collision)
		{
			if (Controller.StateMachine.State is UnitDeadState)
			{
				return;
			}

			// Ground counts only if its transform is higher than the unit's, and a platform only
			// if lower, so touching a platform from below does not end the jump.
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
	}
}
