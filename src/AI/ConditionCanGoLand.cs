/*
 * Met only when the scene has a WarLockScene component, the character is in an unsafe area, and at
 * least one DropArea has no drop. This is the same state in which AIActionGoLand can find a
 * target.
 */
using UnityEngine;

namespace AI
{
    public class ConditionCanGoLand : ConditionBase
    {
        protected WarLockScene _warlockScene;

        public ConditionCanGoLand(string param) : base(param)
        {
            // Looked up once at construction; without it the condition is never met.
            _warlockScene = GameModeManager.Instance.GetComponent<WarLockScene>();
        }

        public override bool CheckCondition(PlayerCtrl ctrl)
        {
            if (_warlockScene != null)
            {
                if (ctrl.InUnsafeArea)
                {
                    for (int i = 0, max = _warlockScene.DropAreaList.Count; i < max; i++)
                    {
                        if (!_warlockScene.DropAreaList[i].HasDrop)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
    }
}
