/*
 * An entry state that only plays the non-looping "START" animation, and it keeps the base state's
 * downward force each physics step.
 */
namespace RBR.UI.Game.Unit.States
{
    public sealed class UnitStartState : UnitState
    {
        public UnitStartState()
            : base()
        {
        }

        protected override void OnStart(params object[] args)
        {
            base.OnStart(args);

            View.UnitAnimation.AnimationState.SetAnimation(0, "START", false);
        }
    }
}
