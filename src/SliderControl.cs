using UnityEngine;

/// <summary>
/// Slider input component held by MgrInputController; no members are used.
/// </summary>
public class SliderControl : MonoBehaviour
{
}
