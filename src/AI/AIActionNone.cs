/*
 * Does nothing: it marks itself finished in its constructor, so the AIBase running it ends the
 * entry on the first tick.
 */
namespace AI
{
    /// <summary>
    /// 行为 无
    /// </summary>
    public class AIActionNone : AIActionBase
    {
        public AIActionNone(PlayerCtrl ctrl, string param, int interrupt, string interruptParam) : base(ctrl, param, interrupt, interruptParam)
        {
            Finish();
        }

        public override void Action()
        {
        }

        public override void Finish()
        {
            _state = AiLogicState.Finished;
        }
    }
}
