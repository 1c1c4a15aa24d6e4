/*
 * Death state: sets the unit invincible and plays the death animation once, with a sound for the
 * local runner only. It stops forward motion while the unit falls.
 */
using SyroLio.Core;
using UnityEngine;

namespace RBR.UI.Game.Unit.States
{
	public sealed class UnitDeadState : UnitState
	{
		#region Overrides

		protected override void OnStart (params object[] args)
		{
			base.OnStart (args);

			Controller.IsInvincible = true;
			View.UnitAnimation.AnimationState.SetAnimation (0, "death", false);
			if (!Controller.IsMultiplayerAvatar)
			{
				MonoSingleton<SoundManager>.Instance.PlayEffect (SoundEffect.Die);
			}
		}

		private void OnCollisionEnter2D (Collision2D collision)
		{
			if (collision.gameObject.CompareTag ("Ground") || collision.gameObject.CompareTag ("Platform")) 
			{
				// Landing on ground or a platform stops all motion, vertical included.
				Controller.View.Rbody.velocity = Vector2.zero;
			}
		}

		protected override void OnFixedUpdate ()
		{
			base.OnFixedUpdate ();
			Controller.View.Rbody.velocity = new Vector2 (0, Controller.View.Rbody.velocity.y);
		}

		#endregion
	}
}
