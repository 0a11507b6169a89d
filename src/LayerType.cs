/// <summary>
/// Physics layers by index; Ground is layer 9 (LayerMask.NameToLayer("Ground")).
/// </summary>
public enum LayerType
{
	Ground = 9,
}
