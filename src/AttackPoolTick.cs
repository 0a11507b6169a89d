/// <summary>
/// Tick on pooled attack effects.
/// </summary>
public class AttackPoolTick : PoolTickBase
{
}
