// Stand-in for UnityEngine's LayerMask (headless engine replacement; the project's layer names).
using System;

namespace UnityEngine
{
	public struct LayerMask
	{
		// Built-in layers 0-5 and the project's user layers: "Player" is 12 (src masks 1 << 12 and
		// IgnoreLayerCollision(12, 12) for players); "Ground" matches LayerType.Ground.
		private static readonly string[] s_Names =
		{
			"Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
			"Wall", "Ground", "BoundWall", "", "Player", "", "", "",
			"", "", "", "", "", "", "", "", "", "", "", "", "", "", "", ""
		};

		private int m_Mask;

		public int value { get { return m_Mask; } }

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }

		public static int NameToLayer(string layerName)
		{
			return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(s_Names, layerName);
		}
	}
}
