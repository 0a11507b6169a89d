/*
 * Makes the AI cast one skill, whose id is the first field of param. Each tick, unless the skill
 * is in cooldown, it picks a target once per second through SkillTools, filtered by the skill's
 * tags. It follows that target every 0.2 s and, also every 0.2 s, checks range and player states
 * and casts according to the skill's button type. _finishTime holds off both interruption and
 * finishing until the attack delay after a cast has passed. If no target is found, the action
 * finishes at once.
 */
using UnityEngine;

namespace AI
{
    /// <summary>
    /// 行为 释放技能
    /// </summary>
    public class AIActionUseSkill : AIActionBase
    {
        int _skillId;
        float _searchTime;
        float _followTime;
        float _raycastTime;
        PlayerCtrl _target;
        RefSkillInfo _skillDt;
        float _finishTime;
        /// <summary>
        /// Parsed from the skill row and passed to SkillTools.GetSkillTarget to choose targets.
        /// </summary>
        IO.Operations.SkillTag[] tags;

        public AIActionUseSkill(PlayerCtrl ctrl, string param, int interrupt, string interruptParam) : base(ctrl, param, interrupt, interruptParam)
        {
            string[] strs = CommonFunction.ParseString(param);
            _skillId = int.Parse(strs[0]);
            _skillDt = BaseRefDataSingleton<RefSkillInfoList>.Instance.GetRefSkillInfoBySkillId(_skillId);
            RefSkill skillDt = BaseRefDataSingleton<RefSkillList>.Instance.GetRefSkillBySkillId(_skillId);

            // The tag column is '|'-separated enum names; an unknown name makes Enum.Parse throw.
            string[] strs2 = skillDt.tag.Split('|');
            int count = strs2.Length;
            tags = new IO.Operations.SkillTag[count];
            for (int i = 0; i < count; i++) 
            {
                // Enum.Parse returns an object, so it is converted to int and then cast back to
                // SkillTag.
                tags[i] = (IO.Operations.SkillTag)System.Convert.ToInt32(System.Enum.Parse(typeof(IO.Operations.SkillTag), strs2[i]));
            }
        }

        public override bool CanInterrupt()
        {
            // Even an InterruptType.Any skill stays uninterruptible until the attack delay after
            // its last cast has passed.
            return base.CanInterrupt() && Time.time >= _finishTime;
        }

        public override void Action()
        {
            // During cooldown the action only waits; once _finishTime has passed it finishes and
            // ends the entry.
            if (_ctrl.SkillComponent.InSkillCD(_skillId))
            {
                if (Time.time >= _finishTime)
                {
                    Finish();
                }
                return;
            }
            // Following and the cast check use the current target before SearchTarget may replace
            // it on this tick.
            if (_target != null)
            {
                if (Time.time > _followTime)
                {
                    FollowTarget();
                }
                if (Time.time > _raycastTime)
                {
                    CheckHazard();
                }
            }
            if (Time.time > _searchTime)
            {
                SearchTarget();
            }
        }

        private void SearchTarget()
        {
            // Searches run at most once per second; a null result finishes the action and sets
            // _finishTime to 0, so CanInterrupt is not held back.
            _searchTime = Time.time + 1;
            _target = SkillTools.GetSkillTarget(_ctrl, tags);
            if (_target == null)
            {
                Finish();
                _finishTime = 0;
            }
        }

        private void FollowTarget()
        {
            // A dead target is dropped, and the next search picks a new one.
            if (_target.HasDead)
            {
                _target = null;
                return;
            }
            UnityEngine.AI.NavMeshHit hit;
            if (_target != null && !_target.HasDead)
            {
                if (UnityEngine.AI.NavMesh.SamplePosition(new Vector3(_target.transform.position.x, 0, _target.transform.position.z), out hit, 4f, 1))
                {
                    // No completion callback is passed, so following never finishes the action;
                    // _followTime moves on only when sampling hits, so a miss retries on the next
                    // tick.
                    _ctrl.AiMoveComponent.Move(hit.position, 0, null);
                    _followTime = Time.time + 0.2f;
                }
            }
        }

        private void CheckHazard()
        {
            if (_target == null)
            {
                return;
            }
            float dis = Vector3.SqrMagnitude(_ctrl.transform.position - _target.transform.position);
            _raycastTime = Time.time + 0.2f;
            // dis is squared, so the range is squared too, and ranges of 1 or less use 4 (2
            // units); e.g. skillRange 3 gives 9, so a target 2.5 units away (6.25) is in range.
            float skillRange = _skillDt.skillRange <= 1 ? 4 : _skillDt.skillRange * _skillDt.skillRange;
            if (dis < skillRange)
            {
                // The skill is cast only while none of the Stop, AIFight or AIHit states are
                // active.
                if (_ctrl.playerStateNum[(int)PlayerState.Stop] <= 0 && _ctrl.playerStateNum[(int)PlayerState.AIFight] <= 0 && _ctrl.playerStateNum[(int)PlayerState.AIHit] <= 0)
                {
                    // Each branch puts the skill into cooldown before casting: Click casts with no
                    // position, Range aims at the target with up to 0.5 units of random X/Z
                    // offset, and Ballistic casts only when no Ground-layer collider lies on the
                    // line to the target.
                    switch ((PlayerButtonEventReg.SkillBtnType)_skillDt.skillButtonType)
                    {
                        case PlayerButtonEventReg.SkillBtnType.Click:
                            _ctrl.SkillComponent.GetSkillItemBySkillId(_skillId).GoToCD();
                            _ctrl.GetComponent<AI_SkillComponent>().AI_ClickSkill(_skillId);
                            break;
                        case PlayerButtonEventReg.SkillBtnType.Range:
                            _ctrl.SkillComponent.GetSkillItemBySkillId(_skillId).GoToCD();
                            _ctrl.GetComponent<AI_SkillComponent>().AI_CircleSkill(_skillId, _target.transform.position + new Vector3(Random.Range(-0.5f, 0.5f),0,Random.Range(-0.5f, 0.5f)));
                            break;
                        case PlayerButtonEventReg.SkillBtnType.Ballistic:
                            if (!Physics.Linecast(_ctrl.transform.position, _target.transform.position, 1 << (int)LayerType.Ground))
                            {
                                _ctrl.SkillComponent.GetSkillItemBySkillId(_skillId).GoToCD();
                                _ctrl.GetComponent<AI_SkillComponent>().AimAttackBegin(_skillId);
                            }
                            break;
                    }
                    // Set whenever the state test passes, including when a blocked Ballistic line
                    // cast nothing; the delay adds a random 0 to 0.5 s.
                    _finishTime = Time.time + _skillDt.skillAttackDelayTimes + Random.Range(0, 0.5f);
                }
            }
        }

        public override void Finish()
        {
            _state = AiLogicState.Finished;
        }
    }
}
