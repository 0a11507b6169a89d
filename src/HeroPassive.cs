/*
 * Integer IDs for hero passive skills, 80001 through 80010. HeroPassive_80004 uses ID_80004 as the
 * skillId of its speed effect.
 */
using UnityEngine;

public class HeroPassive{
    public const int ID_80001 = 80001;
    public const int ID_80002 = 80002;
    public const int ID_80003 = 80003;
    public const int ID_80004 = 80004;
    public const int ID_80005 = 80005;
    public const int ID_80006 = 80006;
    public const int ID_80007 = 80007;
    public const int ID_80008 = 80008;
    public const int ID_80009 = 80009;
    public const int ID_80010 = 80010;

}
