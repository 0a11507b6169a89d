/*
 * Contract for a component exposing an update hook and a clear operation.
 */
namespace AI
{
    // 组件接口
    public interface IComponent
    {
        void OnUpdate();
        void Clear();
    }
}
