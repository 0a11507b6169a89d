/*
 * Base for AI conditions: subclasses test a PlayerCtrl, and this constructor ignores its param.
 */
namespace AI
{
    /// <summary>
    /// 条件基类
    /// </summary>
    public abstract class ConditionBase
    {
        public ConditionBase(string param) { }
        public abstract bool CheckCondition(PlayerCtrl ctrl);
    }
}
