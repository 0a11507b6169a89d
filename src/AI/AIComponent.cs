/*
 * Drives the AI of one character. Init reads the character's AI config, or a default one whose ID
 * it stores back on the controller. It builds an AIBase for each listed AI id plus one
 * basic-attack entry, and sorts them by priority, highest first. Each OnUpdate clears the current
 * entry on death, guide state or pause; otherwise ChooseAI picks an entry at most once per second
 * and the current entry is ticked. _priority holds the running entry's priority, so only higher
 * ones are considered, and it drops to 0 when that entry finishes.
 */
using UnityEngine;

namespace AI
{
    /// <summary>
    /// AI 组件
    /// </summary>
    public class AIComponent : IComponent
    {
        private PlayerCtrl _ctrl;
        private AIBase[] _aiList;
        /// <summary>
        /// Earliest time at which ChooseAI may pick again; set 1 s ahead after a pick and to the
        /// current time when the entry finishes.
        /// </summary>
        private float _chooseAINextTime;
        private float _chooseAIInterval = 1f;
        /// <summary>
        /// Priority of the running entry, 0 when none; ChooseAI skips entries at or below it.
        /// </summary>
        private int _priority;
        private AIBase _curAI;
        private bool _pause = false;

        public AIComponent() { }

        /// <summary>
        /// 角色控制 类
        /// </summary>
        public PlayerCtrl Ctrl
        {
            get
            {
                return _ctrl;
            }
        }

        /// <summary>
        /// 初始化方法
        /// </summary>
        /// <param name="ctrl">角色控制 类</param>
        public void Init(PlayerCtrl ctrl)
        {
            _ctrl = ctrl;
            // IsOpenGuid 1 starts unpaused; otherwise the AI starts paused, and when IsOpenGuid is
            // 0 OnUpdate unpauses it once the game mode reaches Start.
            if (BaseMgrSingleton<MgrLogin>.Instance.UserInfo.IsOpenGuid == 1)
            {
                _pause = false;
            }
            else
            {
                _pause = true;
            }

            AIConfig tempConfigData = null;
            if (_ctrl.AIConfigId != 0)
            {
                tempConfigData = BaseRefDataSingleton<AIConfigList>.Instance.GetDataByID(_ctrl.AIConfigId);
            }
            else
            {
                tempConfigData = BaseRefDataSingleton<AIConfigList>.Instance.GetConfig();
                _ctrl.AIConfigId = tempConfigData.ID;
            }
            // AIIds is a '|'-separated list of integer ids, e.g. "101|102" gives two entries; a
            // non-integer part makes int.Parse throw.
            string[] strs = tempConfigData.AIIds.Split('|');
            System.Collections.Generic.List<int> aiIdList = new System.Collections.Generic.List<int>();
            for (int i = 0; i < strs.Length; i++)
            {
                aiIdList.Add(int.Parse(strs[i]));
            }
            InitAIData(aiIdList.ToArray());
        }

        /// <summary>
        /// 初始化AI数据
        /// </summary>
        /// <param name="aiList">角色列表</param>
        private void InitAIData(int[] aiList)
        {
            int count = aiList.Length;
            // The extra last slot is kept for the basic-attack entry; slots of ids with no data
            // stay null until Sort moves them to the end.
            _aiList = new AIBase[count + 1];
            for (int i = 0; i < count; i++)
            {
                AIData dt = BaseRefDataSingleton<AIDataList>.Instance.GetDataByID(aiList[i]);
                if (dt == null)
                {
                    Debug.LogError("ai id = " + aiList[i] + ",没有对应 AI");
                    continue;
                }
                if (dt.ActionType == (int)ActionType.UseSkill)
                {
                    // UseSkill entries register their skill id, the first field of ActionParam1,
                    // with the skill component.
                    _ctrl.SkillComponent.Skills.Add(int.Parse(CommonFunction.ParseString(dt.ActionParam1)[0]));
                }
                _aiList[i] = new AIBase();
                _aiList[i].Init(this, dt);
            }
            AddNormalSkillAI();
            Sort();
        }

        #region
        private void AddNormalSkillAI()
        {
            // The id at index 3 of SkillIDList is used as the basic attack.
            int skillId = _ctrl.ppData.SkillIDList[3];
            AIData dt = new AIData();
            dt.Name = "普攻" + skillId;
            // Priority 20 and a 60% roll, gated by the skill-hit-count and HP-percent conditions;
            // it cannot be interrupted through CanInterrupt, but it can interrupt entries whose
            // ActionType is 0.
            dt.Priority = 20;
            dt.Conditional1 = (int)Condition.SkillHitCounts;
            dt.Con1Param = skillId + "|" + "0";
            dt.Conditional2 = (int)Condition.HPPercent;
            dt.Con2Param = "50" + "|" + "1";
            dt.Probability = 60;
            dt.ActionType = (int)ActionType.UseSkill;
            dt.ActionParam1 = skillId.ToString();
            dt.InterruptType = (int)InterruptType.CantInterrupt;
            dt.InterruptParam = "null";
            dt.InterruptActionType = 0;
            _aiList[_aiList.Length - 1] = new AIBase();
            _aiList[_aiList.Length - 1].Init(this, dt);
        }
        #endregion

        /// <summary>
        /// 排序(每次插班排序)
        /// </summary>
        private void Sort()
        {
            // Bubble sort that moves nulls to the end and orders the rest by Priority, highest
            // first, keeping equal priorities in order; e.g. [5, null, 20, 8] becomes [20, 8, 5,
            // null].
            for (int i = 0; i < _aiList.Length - 1; i++)//AI个数
            {
                for (int j = 0; j < _aiList.Length - i - 1; j++)//AI个数
                {
                    if (_aiList[j + 1] != null && (_aiList[j] == null || _aiList[j].Data.Priority < _aiList[j + 1].Data.Priority))
                    {
                        AIBase ai = _aiList[j];
                        _aiList[j] = _aiList[j + 1];
                        _aiList[j + 1] = ai;
                    }
                }
            }
        }

        /// <summary>
        /// 选择AI
        /// </summary>
        private void ChooseAI()
        {
            if (Time.time >= _chooseAINextTime)
            {
                for (int i = 0, max = _aiList.Length; i < max; i++)
                {
                    AIBase ai = _aiList[i];
                    if (ai == null || _priority >= ai.Data.Priority)//当前AI优先级不可高于 选择类 AI
                    {
                        continue;
                    }
                    // val runs from 1 to 100, so Probability 60 passes 60% of the time and 100 or
                    // more always passes.
                    int val = Random.Range(0, 100) + 1;
                    if (ai != null && ai.CheckCondition() && ai.Data.Probability >= val)
                    {
                        // The new entry replaces the current one only if there is none, the
                        // current one has finished, its action allows interruption, or the new
                        // entry may interrupt it.
                        if (_curAI == null || _curAI.State == AiLogicState.Finished || _curAI.ActionPart.CanInterrupt() || ai.CanInterruptOtherAI(_curAI))//数组优先级已从高到低排序successfully
                        {
                            if (_curAI != null)
                            {
                                _curAI.Reset();
                            }
                            _curAI = ai;
                            _priority = _curAI.Data.Priority;
                            _chooseAINextTime = Time.time + _chooseAIInterval;
                            _curAI.StartAI();
                        }
                        // The loop stops at the first entry that passes its roll, even if it could
                        // not take over, so lower entries get no roll this round.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 同update
        /// </summary>
        public void OnUpdate()
        {
            // With IsOpenGuid 0 the pause follows the game mode, so the AI runs only while the
            // mode is in Start.
            if (BaseMgrSingleton<MgrLogin>.Instance.UserInfo.IsOpenGuid == 0)
            {
                if (GameModeManager.Instance.GameMode.ModeState1 == GameModeBase.ModeState.Start)
                {
                    _pause = false;
                }
                else
                {
                    _pause = true;
                }
            }
            // Death, a guide level at or below MoveGuidType, or a pause ends the current entry and
            // resets _priority; the entry stays in _aiList and can be picked again later.
            if (_ctrl.HasDead || BaseMgrSingleton<MgrLogin>.Instance.UserInfo.InGuidLargeLevel <= (int)PlayerMoveGuidComponent.GuidLargeLevelType.MoveGuidType || _pause)
            {
                if (_curAI != null)
                {
                    _curAI.Destroy();
                    _priority = 0;
                    _curAI = null;
                }
                return;
            }
            ChooseAI();
            if (_curAI == null)
            {
                return;
            }
            _curAI.Action();
            // After a finish _priority drops to 0 and _chooseAINextTime is set to the current
            // time, so every entry can be considered on the next update without the 1 s wait.
            if (_curAI.State == AiLogicState.Finished)
            {
                _curAI.Reset();
                _chooseAINextTime = Time.time;
                _priority = 0;
            }
        }

        /// <summary>
        /// clear 方法
        /// </summary>
        public void Clear()
        {
        }
    }
}
