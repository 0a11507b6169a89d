/*
 * Works out where a flash skill lands without ending inside a wall, and runs a wall-avoidance mode
 * for the player. BeginMoveSearch arms that mode, stores the PlayerCtrl and enables the sensing
 * collider. While the mode is armed, the trigger callbacks count overlapping walls; on the first
 * contact they cast rays toward the left and right probe points to pick a sidestep direction.
 * EndMoveSearch disarms the mode. GetFlashPoint reads playerCtrl through FinalSkillRange, so
 * playerCtrl must already be assigned.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using System.Linq;

public class InductorManager : MonoBehaviour {
    public Transform playerPoint_T;                             //闪现目标偏移
    public Transform flashDistancePoint_T;                      //闪现距离偏移
    public Transform flashTargetPoint_T;                        //闪现最终偏移
    public Transform AiPointRight_T;
    public Transform AiPointLeft_T;
    public SphereCollider AiCollider;
    /// <summary>
    /// Set in Start to the distance to the right probe point, and used as the ray length for both
    /// side probes.
    /// </summary>
    float smartAiDistance = 1;
    bool moveSmart = false;                                     //是否在移动的过程中检索墙壁
    [HideInInspector]
    public bool inSmartMove = false;                            //是否在运动检索策略模式下
    /// <summary>
    /// Counts the wall colliders currently overlapping; inSmartMove clears only when this drops
    /// back to zero.
    /// </summary>
    int triggerWallCount = 0;
    [HideInInspector]
    public PlayerCtrl playerCtrl;
    private float randomMoveTimeCounter = 2f;      //定时器
    /// <summary>
    /// 0 means no choice, 1 right is free, 2 left is free, 3 both sides are blocked; Begin and End
    /// reset it to 0.
    /// </summary>
    private int tempDirType = 0;
    private float lastPosCounter = 0;
    void Start() {
        smartAiDistance = Vector3.Distance(transform.position, AiPointRight_T.position);
    }

    public Vector3 GetFlashPoint() {
        RefSkillInfo refSkillInfo = BaseRefDataSingleton<RefSkillInfoList>.Instance.GetRefSkillInfoBySkillId(6002);
        float flashDistance = FinalSkillRange(refSkillInfo);
        // The target's height is replaced with the player's, so the flash direction stays
        // horizontal.
        Vector3 dir = new Vector3(flashDistancePoint_T.position.x, playerPoint_T.position.y, flashDistancePoint_T.position.z) - playerPoint_T.position;
        Vector3 normalizeDir = dir.normalized;
        RaycastHit hitInfo2;
        Vector3 returnPos = Vector3.zero;
        Vector3 flashPos = playerPoint_T.position + normalizeDir * (flashDistance);
        // Casts a 0.4-radius sphere down 20 units from above the landing spot against the Wall
        // layer; if nothing is hit, the spot is clear and is returned unchanged.
        if (Physics.SphereCast(flashPos + new Vector3(0, 20, 0), 0.4f, Vector3.down, out hitInfo2, 20, 1 << LayerMask.NameToLayer("Wall")) == false) {
            return flashPos;
        }
        RaycastHit hitInfo;
        if (Physics.Raycast(playerPoint_T.position, normalizeDir, out hitInfo, flashDistance, 1 << LayerMask.NameToLayer("Wall"))) {
            returnPos = new Vector3(hitInfo.point.x, flashTargetPoint_T.position.y, hitInfo.point.z);
            // Pulls the fallback point 0.3 units back toward the player from the wall hit.
            returnPos += -normalizeDir * 0.3f;
            if (hitInfo.transform.CompareTag("Wall")) {
                // For Wall-tagged hits, steps the landing spot back 0 to 1.5 units in 0.3 steps
                // and takes the first clear one (i=2 gives 0.6 back); if none is clear, the
                // pulled-back hit point stays.
                for (int i = 0; i < 6; i++) {
                    Vector3 pos = -normalizeDir * i * 0.3f;
                    if (Physics.SphereCast(flashPos + new Vector3(0, 20, 0) + pos, 0.4f, Vector3.down, out hitInfo2, 20, 1 << LayerMask.NameToLayer("Wall")) == false) {
                        returnPos = flashPos + pos;
                        break;
                    }
                }
            }
        }
        else {
            // The landing spot is blocked but no wall lies along the path, so the original spot is
            // kept.
            returnPos = flashPos;
        }
        returnPos = new Vector3(returnPos.x, playerPoint_T.position.y, returnPos.z);
        return returnPos;
    }

    public void BeginMoveSearch(PlayerCtrl pc) {
        pc.isAttack = false;
        moveSmart = true;
        inSmartMove = false;
        AiCollider.enabled = true;
        playerCtrl = pc;
        randomMoveTimeCounter = 0;
        triggerWallCount = 0;
        tempDirType = 0;
    }

    /// <summary>
    /// Counts how often the skill's id appears in the passive list; with count n, it scales the
    /// range by the n-th '|'-separated multiplier, e.g. range 5 with "1.2|1.5" and n=2 gives 7.5,
    /// clamped to 0..600. No scaling happens when the string has only one entry.
    /// </summary>
    float FinalSkillRange(RefSkillInfo _refSkillInfo) {
        float finalSkillRange = _refSkillInfo.skillRange;
        int triggerSumCount = 0;
        for (int i = 0; i < playerCtrl.ppData.passiveSkillIdList.Count; i++) {
            if (playerCtrl.ppData.passiveSkillIdList[i] == _refSkillInfo.skillId) {
                triggerSumCount++;
            }
        }
        if (triggerSumCount > 0 && _refSkillInfo.skillLevelUpDistance != null) {
            string[] skillLevelUpDistanceRateStr = _refSkillInfo.skillLevelUpDistance.Split('|');
            if (skillLevelUpDistanceRateStr.Length > 1) {
                DebugGame.Log("触发技能距离加成，加成比例为：" + skillLevelUpDistanceRateStr[triggerSumCount - 1], DebugColor.Yellow);
                finalSkillRange = Mathf.Clamp(float.Parse(skillLevelUpDistanceRateStr[triggerSumCount - 1]) * finalSkillRange, 0, 600f);
            }
        }
        return finalSkillRange;
    }

    /// <summary>
    /// Leaves AiCollider enabled; the triggers still do nothing because moveSmart is false.
    /// </summary>
    public void EndMoveSearch() {
        playerCtrl.isAttack = false;
        moveSmart = false;
        inSmartMove = false;
        triggerWallCount = 0;
        tempDirType = 0;
        randomMoveTimeCounter = 2;
    }

    void OnTriggerEnter(Collider other) {
        if (moveSmart == false) {
            return;
        }
        if (other.CompareTag("Wall") == false && other.CompareTag("BoundWall") == false) {
            return;
        }
        // Every wall entry is counted, but a direction is chosen only on the entry that starts
        // smart mode.
        triggerWallCount++;
        if (inSmartMove) {
            return;
        }
        List<int> canMovePlayerIndexList = new List<int>();
        inSmartMove = true;

        RaycastHit hit;
        if (Physics.Raycast(transform.position, (AiPointRight_T.position - transform.position).normalized, out hit, smartAiDistance, 1 << LayerMask.NameToLayer("Wall")) == false) {
            canMovePlayerIndexList.Add(1);
        }
        if (Physics.Raycast(transform.position, (AiPointLeft_T.position - transform.position).normalized, out hit, smartAiDistance, 1 << LayerMask.NameToLayer("Wall")) == false) {
            canMovePlayerIndexList.Add(2);
        }
        switch (canMovePlayerIndexList.Count) {
            case 0:
                tempDirType = 3;
                break;
            case 1:
                tempDirType = canMovePlayerIndexList[0];
                break;
            case 2:
                // Both sides are free, so one of them is picked at random.
                int rand = Random.Range(0, canMovePlayerIndexList.Count);
                tempDirType = canMovePlayerIndexList[rand];
                break;
            default:
                DebugGame.LogError("随机方向不正常，请检查");
                break;
        }
        
    }

    void OnTriggerStay(Collider other) {

    }

    void OnTriggerExit(Collider other) {
        if (moveSmart == false) {
            return;
        }
        if (other.CompareTag("Wall") == false && other.CompareTag("BoundWall") == false) {
            return;
        }
        triggerWallCount--;
        // Clamped at zero so that extra exits cannot drive the count negative before smart mode
        // ends.
        if (triggerWallCount <= 0) {
            triggerWallCount = 0;
            inSmartMove = false;
        }
    }
}
