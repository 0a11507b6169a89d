// Stand-in for UnityEngine's RectTransformUtility (headless engine replacement): a screen-space overlay canvas,
// so a screen point maps to the world point with the same x and y on the rectangle's plane.
namespace UnityEngine
{
	public static class RectTransformUtility
	{
		public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
		{
			worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect == null ? 0f : rect.position.z);
			return rect != null;
		}
	}
}
