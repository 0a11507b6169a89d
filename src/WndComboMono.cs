/*
 * Combo announcement fields: separate four-kill and super panels, each with killer and killed
 * texts, plus a list of kill count objects.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class WndComboMono : BaseMono
{
    public GameObject Obj_FourPanel;
    public GameObject Obj_SuperPanel;
    public Text Txt_FourKiller;
    public Text Txt_FourKilled;
    public Text Txt_SuperKiller;
    public Text Txt_SuperKilled;
    public List<GameObject> killCountList;
}
