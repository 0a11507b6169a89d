/*
 * Base component for a hero's passive skill. Init binds the owning PlayerCtrl and the passive ID.
 * A subclass's DefaultAction applies the effect and then calls CountDownBegin, which sets inCD and
 * runs a coroutine that clears it after CountDownTime seconds.
 */
using UnityEngine;
using System.Collections;

public abstract class BaseHeroPassiveSkill : MonoBehaviour {

    /// <summary>
    /// 被动效果技能ID，和使用者的HeroID相同。（有的话）
    /// </summary>
    public int heroPassiveID;

    protected PlayerCtrl playerCtrl;

    /// <summary>
    /// 冷却时间。
    /// </summary>
    protected float CountDownTime;

    /// <summary>
    /// 是否开始冷却，冷却开始则无法触发被动。
    /// </summary>
    public bool inCD = false;

    /// <summary>
    /// StartCoroutine is called with this name, so it must match CountDown exactly. If CountDown is
    /// renamed without changing this string, the coroutine never starts and inCD stays true.
    /// </summary>
    public const string Method_CountDown = "CountDown";

    #region 方法区

    public void Init(PlayerCtrl ctrl, int id) {
        playerCtrl = ctrl;
        heroPassiveID = id;
    }

    public void CountDownBegin() {
        inCD = true;
        StartCoroutine(Method_CountDown);
    }

    IEnumerator CountDown() {
        DebugGame.Log("英雄被动技能冷却开始！heroPassiveID = " + heroPassiveID, DebugColor.Yellow);
        // Subclasses set CountDownTime in Start. If it is left at 0, the cooldown ends almost at
        // once.
        yield return new WaitForSeconds(CountDownTime);

        DebugGame.Log("英雄被动技能冷却结束！heroPassiveID = " + heroPassiveID, DebugColor.Yellow);
        inCD = false;
    }

    public abstract void DefaultAction();

    #endregion
}
