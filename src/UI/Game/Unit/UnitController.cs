/*
 * The player unit's central component. It owns the state machine and the model, and its public
 * actions switch states. Each frame, Update works out distance, a speed multiplier that grows with
 * x, and IsGrounded from two short raycasts. Collisions restore CanJump and track platform
 * contact. Triggers collect coins, queue power-ups or hit obstacles. Power-ups wait in
 * Model.PowerUpsQueue, and UpdateQueue applies the head of the queue only while Model.PowerUp is
 * null. AttachPowerUp fills that slot, and DetachPowerUp empties it and pulls the next one.
 * ApplySkin builds a runtime Spine skin for custom heads.
 */
using System;

using SyroLio.Core;

using UnityEngine;

using Spine;
using Spine.Unity;
using Spine.Unity.Modules.AttachmentTools;

using RBR.UI.Game.Components;
using RBR.UI.Game.Effect;
using RBR.UI.Game.Obstacles;
using RBR.UI.Game.PowerUps;
using RBR.UI.Game.Platforms;
using RBR.UI.Game.Unit.Commands;
using RBR.UI.Game.Unit.States;
using RBR.UI.Game.Unit.States.PowerUp;


namespace RBR.UI.Game.Unit
{
    public sealed class UnitController : MonoBehaviour, IStateMachineContainer
    {
        /// <summary>
        /// Created in Start, so it is null before then. AttachPowerUp, DetachPowerUp and the
        /// resurrect state use it.
        /// </summary>
        public UnitInvincibleCommand InvincibleCommand;

        public event Action Dead;

        public event Action<CoinBehaviour, Vector2> Collect;

        public event Action<PowerUpModel> PowerUpApplied;

        public event Action<PowerUpModel> PowerUpAttached;

        public event Action<PowerUpModel> PowerUpDetached;

        public event Action PowerUpQueueUpdated;

        public const string TAG = "Player";
       
         /// <summary>
         /// Created in the constructor with this component as its container, so it exists before
         /// any Unity callback.
         /// </summary>
         public readonly StateMachine StateMachine;

        public const float SPEED_INCREASE_THRESHOLD = 1000f;
        public const float SPEED_INCREASE_PERCENT = 0.083f;

        public UnitView View;
        public UnitModel Model;

        public bool CanJump;
        public bool IsInvincible = false;
        public bool IsCrusher = false;
        public bool IsGrounded;
        public bool IsMultiplayerAvatar = false;
        public bool PlatformCollided = false;
        
        private HeadType _headType;
        private Vector2 _rayCastStartPosition;        
        private float _accelerationDistanceAfterDeath = 250;                
                
        private Vector3 _startPos;        
        private Vector3 _bonePosition;
        private Vector3 _boneOffset;

        public GameObject GameObject
        {
            get
            {
                return this.gameObject;
            }
        }

        public UnitController()
        {
            StateMachine = new StateMachine(this);
            Model = new UnitModel();
        }

        #region MonoBehaviour

        private void Start()
        {
            // Attaches the invincibility command to this object, passing the controller.
            InvincibleCommand = MonoCommand.ExecuteOn<UnitInvincibleCommand>(gameObject, this);

            _startPos = gameObject.transform.position;

            // Caches the root bone and its offset from the transform at spawn, so later raycasts
            // can follow the animated bone during jumps.
            View.RootBone = View.UnitAnimation.Skeleton.FindBone("bone");
            _bonePosition = View.RootBone.GetWorldPosition(View.UnitAnimation.transform);
            _boneOffset = _bonePosition -  transform.position;
        }

        private void Update()
        {            
            float currentCoordinate = gameObject.transform.position.x;
            // Truncated distance from the spawn x, overwritten every frame.
            Model.DistanceTravelled = (int)(currentCoordinate - _startPos.x);

            // This uses absolute x, not distance from spawn. Example: x = 3000 gives 3 * 0.083 =
            // 0.249, so the multiplier is 1.249. It reaches the 1.5 cap near x = 6024, and a
            // negative x is clamped up to 1.
            float speedPercentModifierByDistance = (currentCoordinate / SPEED_INCREASE_THRESHOLD) * SPEED_INCREASE_PERCENT;
            Model.SpeedMultiplier = Mathf.Clamp(1 + speedPercentModifierByDistance, 1, 1.5f);

            // In jump and fall the animation moves the root bone, so the ray origin shifts by the
            // bone's motion. Example: with the bone 2 above the transform at spawn and 3.5 above
            // mid-jump, the ray starts 1.5 above the transform.
            if(StateMachine.State is UnitJumpState || StateMachine.State is UnitFallState)
            {
                _bonePosition = View.RootBone.GetWorldPosition(View.UnitAnimation.transform);
                _rayCastStartPosition = _bonePosition - _boneOffset;
            }
            else
            {
                _rayCastStartPosition = transform.position;
            }

            // There are two 1-unit downward rays on the "Walkable" layer, one at the origin and
            // one 1.5 ahead and 0.75 up. A hit on either counts as grounded.
            if (Physics2D.Raycast(_rayCastStartPosition, Vector2.down, 1f, LayerMask.GetMask("Walkable"))  || 
                Physics2D.Raycast(_rayCastStartPosition + new Vector2(1.5f, 0.75f), Vector2.down, 1f, LayerMask.GetMask("Walkable")) )
            {
                IsGrounded = true;
            }
            else
            {
                IsGrounded = false;
            }
            
        }
        #endregion

        public void StartAnimation()
        {
            StateMachine.ApplyState<UnitStartState>();
        }

        public void Run()
        {
            StateMachine.ApplyState<UnitRunState>();
        }

        public void Fall()
        {
            StateMachine.ApplyState<UnitFallState>();
        }
         
        public void Fly(PowerUpModel powerUp)
        {
            StateMachine.ApplyState<UnitFlyState>(powerUp);
        }

        public void Ride(PowerUpModel powerUp)
        {
            StateMachine.ApplyState<UnitRideState>(powerUp);
        }

        public void WinMultiplayer()
        {
            StateMachine.ApplyState<UnitWinMultiplayerState>();
        }

        public void Resurrect()
        {
            StateMachine.ApplyState<UnitResurrectState>();
        }

        /// <summary>
        /// Stroller and Crusher go through UnitChangingState here, with no FinishAt set and no
        /// attach. Every other type gets FinishAt = now + Duration (Time.time 12 with Duration 8
        /// gives 20) and is attached before its effect starts. PowerUpApplied is raised in both
        /// branches.
        /// </summary>
        public void ApplyPowerUp(PowerUpModel powerUp)
        {
            if (!IsMultiplayerAvatar)
            {
                MonoSingleton<SoundManager>.Instance.PlayEffect(SoundEffect.EquipPowerUp);
            }
            if (powerUp.Type == PowerUpType.Stroller || powerUp.Type == PowerUpType.Crusher)
            {
                StateMachine.ApplyState<UnitChangingState>(powerUp);
            }
            else
            {
                powerUp.FinishAt = Time.time + powerUp.Duration;
           
                // Attaching sets Model.PowerUp before the effect starts, so the UpdateQueue call
                // inside AttachPowerUp does not pull another power-up.
                AttachPowerUp(powerUp);

                if (powerUp.Type == PowerUpType.Wings)
                {
                    Fly(powerUp);
                }
                else if (powerUp.Type == PowerUpType.Magnet)
                {
                    MonoCommand.ExecuteOn<UnitCoinMagnetCommand>(gameObject, powerUp);
                }
                else if (powerUp.Type == PowerUpType.ForwardBoost)
                {
                    MonoCommand.ExecuteOn<UnitForwardBoostCommand>(gameObject, powerUp);
                }
            }

            if(PowerUpApplied != null)
            {
                PowerUpApplied(powerUp);
            }
        }

        /// <summary>
        /// JumpsCount grows on any jump attempt while CanJump is set, even in states with no jump
        /// branch. From running, CanJump stays true, which leaves one extra jump in the air. From
        /// jump or fall, that extra jump is used up. Riding adds force once, while flying adds
        /// force on every tap without clearing CanJump. Only landing on a Platform or Ground sets
        /// CanJump again.
        /// </summary>
        public void Jump()
        {
            if (CanJump)
            {
                Model.JumpsCount++;

                if (StateMachine.State is UnitRunState)
                {
                    StateMachine.ApplyState<UnitJumpState>();
                }
                else if (StateMachine.State is UnitJumpState || StateMachine.State is UnitFallState)
                {
                    StateMachine.ApplyState<UnitJumpState>();
                    CanJump = false;
                }
                else if (StateMachine.State is UnitRideState)
                {
                    gameObject.GetComponent<UnitRideState>().AddJumpForce();
                    CanJump = false;
                }
                else if (StateMachine.State is UnitFlyState)
                {
                    gameObject.GetComponent<UnitFlyState>().AddJumpForce();
                }  
            }
        }

        /// <summary>
        /// Does nothing while invincible. It empties the queue and the active power-up without
        /// calling DetachPowerUp, so PowerUpDetached is not raised. UpdateQueue then finds nothing
        /// to apply but still raises PowerUpQueueUpdated before Dead fires.
        /// </summary>
        public void Die()
        {
            if(!IsInvincible)
            {
                StateMachine.ApplyState<UnitDeadState>();

                Model.PowerUpsQueue.Clear();
                Model.PowerUp = null;
                UpdateQueue();

                if (Dead != null)
                {
                    Dead();
                }
            }
        }

        #region MonoBehaviour

        private void OnCollisionEnter2D(Collision2D collision)
        {
            if (StateMachine.State is UnitWinMultiplayerState)
            {
                return;
            }

            // This debris direction is used only when a crusher breaks a platform. It points from
            // the contact point to the platform's pivot, plus a random push of 5..15 in x and
            // -5..5 in y.
            Vector2 destrPieceDirection = (Vector2)collision.gameObject.transform.position - collision.contacts[0].point;
            destrPieceDirection += new Vector2(UnityEngine.Random.Range(5f, 15f), UnityEngine.Random.Range(-5f, 5f));
            
            if (collision.gameObject.CompareTag("Platform"))
            {
                // This is true only when the platform's pivot is below the unit's pivot, meaning
                // the unit is standing on it rather than hitting it from below.
                PlatformCollided = collision.transform.position.y < transform.position.y;

                CanJump = true;
                if (IsCrusher)
                {
                    collision.gameObject.GetComponent<PlatformController>().AnimateDestruction(destrPieceDirection);
                }
            }
            else if (collision.gameObject.CompareTag("Ground"))
            {
                CanJump = true;
            }
        }

        private void OnCollisionExit2D(Collision2D collision)
        {
            if (collision.gameObject.CompareTag("Platform"))
            {
                // Cleared on leaving any platform, even if another platform is still touched.
                PlatformCollided = false;
            }
        }

        /// <summary>
        /// Multiplayer avatars and dead units ignore all triggers, so remote players do not collect
        /// items or die from local obstacles.
        /// </summary>
        private void OnTriggerEnter2D(Collider2D collider)
        {
            if (IsMultiplayerAvatar)
            {
                return;
            }

            if (StateMachine.State is UnitDeadState)
            {
                return;
            }

            if (collider.gameObject.CompareTag("Coin"))
            {
                if(Collect != null)
                {
                    Collect(collider.gameObject.GetComponent<CoinBehaviour>(), collider.transform.position);
                }                
            }
            else if (collider.gameObject.CompareTag("PowerUp"))
            {
                QueuePowerUp(collider.gameObject.GetComponent<PowerUpBehaviour>().Model);
                // The power-up is deactivated right after queuing, so its trigger cannot fire
                // again.
                collider.gameObject.SetActive(false);
            }
            else if (collider.gameObject.CompareTag("Obstacle"))
            {
                Vector2 destrPieceDirection = new Vector2(UnityEngine.Random.Range(5f, 15f), UnityEngine.Random.Range(-5f, 5f));
                
                if (IsCrusher)
                {
                    collider.gameObject.GetComponent<ObstacleBehaviour>().AnimateDestruction(destrPieceDirection);
                }
                else if (!IsInvincible)
                {
                    Die();
                }
            }
        }
#endregion

        private void QueuePowerUp(PowerUpModel powerUp)
        {
            Model.PowerUpsQueue.Enqueue(powerUp);
            UpdateQueue();
        }

        /// <summary>
        /// Applies at most one queued power-up per call, and only while none is active.
        /// PowerUpQueueUpdated fires either way.
        /// </summary>
        private void UpdateQueue()
        {
            if (Model.PowerUpsQueue.Count > 0 && Model.PowerUp == null)
            {
                ApplyPowerUp(Model.PowerUpsQueue.Dequeue());
            }

            if (PowerUpQueueUpdated != null)
            {
                PowerUpQueueUpdated();
            }
        }

        public void AttachPowerUp(PowerUpModel powerUp)
        {
            Model.PowerUp = powerUp;
            if (powerUp.Type != PowerUpType.Magnet)
            {
                // Every type except Magnet grants 1 s of invincibility when attached.
                InvincibleCommand.SetInvincible(1);
            }

            if (PowerUpAttached != null)
            {
                PowerUpAttached(powerUp);
            }

            UpdateQueue();
        }

        public void DetachPowerUp(PowerUpModel powerUp)
        {
            Model.PowerUp = null;
            // For avatars only the slot is cleared. There is no invincibility, no event, and the
            // next queued power-up is not applied.
            if (IsMultiplayerAvatar)
            {
                return; 
            }
            if (powerUp.Type != PowerUpType.Magnet)
            {
                InvincibleCommand.SetInvincible(1);
            }

            if(PowerUpDetached != null)
            {
                PowerUpDetached(powerUp);
            }

            UpdateQueue();
        }

        public void Next(StateCommand previousState)
        {
        }

        /// <summary>
        /// The BlueJacket body keeps the current skin. Other bodies switch to their named skin, and
        /// every body except Clown hides the nose. A BlueHair head stops here. Any other head gets
        /// a custom skin: a clone of the template head with the head's sprite, plus blanked nose
        /// and eyes.
        /// </summary>
        public void ApplySkin(BodyType body, HeadType head)
        {
            _headType = head;

            if (body != BodyType.BlueJacket)
            {
                View.UnitAnimation.Skeleton.SetSkin(MonoSingleton<SkinGraphicManager>.Instance.GetBodyName(body));
                View.UnitAnimation.Skeleton.SetSlotsToSetupPose();
            }

            if (body != BodyType.Clown)
            {
                View.UnitAnimation.skeleton.SetAttachment(View.NoseSlot, null);
            }

            if (head == HeadType.BlueHair)
            {
                return;        
            }

            Skeleton skeleton = View.UnitAnimation.Skeleton;
            // The unshared skin is created on the first custom-head call and reused afterwards, so
            // repeated calls edit the same skin.
            View.CustomSkin = View.CustomSkin ?? skeleton.UnshareSkin(true, false, View.UnitAnimation.AnimationState);
            
            Skin templateAttachmentsSkin = skeleton.Data.FindSkin(View.TemplateAttachmentsSkin);
            int headSlotIndex = skeleton.FindSlotIndex(View.HeadSlot);
            Attachment templateHeadAttachment = templateAttachmentsSkin.GetAttachment(headSlotIndex, View.HeadKey);
            Sprite newHeadSprite = MonoSingleton<SkinGraphicManager>.Instance.GetNewHeadSprite(head);
            // The clone keeps the template attachment's placement and rotation but draws the new
            // sprite with SourceMaterial.
            Attachment newAttachmentClone = templateHeadAttachment.GetRemappedClone(newHeadSprite, View.SourceMaterial, premultiplyAlpha: true, useOriginalRotation: true);
            View.CustomSkin.SetAttachment(headSlotIndex, View.HeadKey, newAttachmentClone);

            int noseSlotIndex = skeleton.FindSlotIndex(View.NoseSlot);
            Attachment templateNoseAttachment = templateAttachmentsSkin.GetAttachment(noseSlotIndex, View.NoseKey);
            Attachment newEmptyNoseAttachmentClone = templateNoseAttachment.GetRemappedClone(View.BlankSprite, View.SourceMaterial, premultiplyAlpha: true, useOriginalRotation: true);
            View.CustomSkin.SetAttachment(noseSlotIndex, View.NoseKey, newEmptyNoseAttachmentClone);

            int eye1SlotIndex = skeleton.FindSlotIndex(View.EyeSlot1);
            Attachment templateEye1Attachment = templateAttachmentsSkin.GetAttachment(eye1SlotIndex, View.EyeKey1);
            Attachment newEmptyEye1AttachmentClone = templateEye1Attachment.GetRemappedClone(View.BlankSprite, View.SourceMaterial, premultiplyAlpha: true, useOriginalRotation: true);
            View.CustomSkin.SetAttachment(eye1SlotIndex, View.EyeKey1, newEmptyEye1AttachmentClone);

            int eye2SlotIndex = skeleton.FindSlotIndex(View.EyeSlot2);
            Attachment templateEye2Attachment = templateAttachmentsSkin.GetAttachment(eye2SlotIndex, View.EyeKey2);
            Attachment newEmptyEye2AttachmentClone = templateEye2Attachment.GetRemappedClone(View.BlankSprite, View.SourceMaterial, premultiplyAlpha: true, useOriginalRotation: true);
            View.CustomSkin.SetAttachment(eye2SlotIndex, View.EyeKey2, newEmptyEye2AttachmentClone);

            skeleton.SetSkin(View.CustomSkin);
            // Resetting slots to the setup pose makes the new skin's attachments show up in place
            // of the old ones.
            skeleton.SetSlotsToSetupPose();
            View.UnitAnimation.Update(0f); // Force animation update to remove any frame lag when switching attachments.
        }

        public void FadeOut()
        {
            Skeleton skeleton = View.UnitAnimation.skeleton;
            // The whole skeleton is tinted with FadeColor, alpha included. A sorting order of -5
            // then draws it behind renderers with a higher order in the same layer.
            skeleton.r = View.FadeColor.r;
            skeleton.g = View.FadeColor.g;
            skeleton.b = View.FadeColor.b;
            skeleton.a = View.FadeColor.a;

            View.UnitAnimation.gameObject.GetComponent<MeshRenderer>().sortingOrder = -5;
        }

        public void PlayGameOverWinAnimation(bool isWinner)
        {
            // A winner loops "jump1" at half speed. A losing BlueHair unit loops "crying" at
            // normal speed. Any other losing unit freezes its current pose with TimeScale 0.
            if (isWinner)
            {
                View.UnitAnimation.AnimationState.TimeScale = 0.5f;
                View.UnitAnimation.AnimationState.SetAnimation(0, "jump1", true);
            }
            else
            {
                if (_headType != HeadType.BlueHair)
                {
                    View.UnitAnimation.AnimationState.TimeScale = 0;
                }
                else
                {
                    View.UnitAnimation.AnimationState.TimeScale = 1f;
                    View.UnitAnimation.AnimationState.SetAnimation(0, "crying", true);
                }
            }
        }
    }
}
