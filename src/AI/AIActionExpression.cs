/*
 * Shows a random expression icon to all clients through an RPC, then marks the action finished and
 * waits a random 10 to 19 seconds before it can show another.
 */
using UnityEngine;

namespace AI
{
    /// <summary>
    /// 行为 表情
    /// </summary>
    public class AIActionExpression : AIActionBase
    {
        /// <summary>
        /// Starts at 0, so the first Action call shows an expression at once.
        /// </summary>
        private float _cdTime;

        public AIActionExpression(PlayerCtrl ctrl, string param, int interrupt, string interruptParam) : base(ctrl, param, interrupt, interruptParam)
        {
        }

        public override void Action()
        {
            if (Time.time > _cdTime)
            {
                int id = Random.Range(0, BaseRefDataSingleton<RefExpressionList>.Instance.refList.Count);
                _ctrl.photonView.RPC("RPC_FaceShow", PhotonTargets.All, new object[] { 1, BaseRefDataSingleton<RefExpressionList>.Instance.refList[id].expressionIcon });
                Finish();
                _cdTime = Time.time + Random.Range(10, 20);
            }
        }

        public override void Finish()
        {
            _state = AiLogicState.Finished;
        }
    }
}
