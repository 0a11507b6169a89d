/*
 * One kill feed row, with killer and victim names plus a list of count objects.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class WndComboItemMono : BaseMono
{
    public Text Txt_Killer;
    public Text Txt_Victim;
    public List<GameObject> Obj_Times;
}
