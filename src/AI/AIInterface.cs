/*
 * Declares an AI behaviour built from an AIComponent and AIData, with condition, action and
 * lifecycle calls.
 */
namespace AI
{
    // AI行为接口
    public interface AIInterface
    {
        void Init(AIComponent component, AIData dt);
        void StartAI();
        void Pause();
        void Reset();
        bool CheckCondition();
        void Action();
        void Destroy();
    }
}
