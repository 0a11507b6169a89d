/*
 * References for the hero list: the item prefab, its layout object and the hero-type toggle
 * entries.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// 英雄界面
/// </summary>
public class WndHeroMono : BaseMono
{
    public WndHeroItemMono prefab;          //英雄item预置体

    public GameObject grid;                 //英雄预置体挂载Layout

    //英雄toggle列表
    public List<heroToggleInfo> toggleList;
}

/// <summary>
/// [Serializable] lets Unity edit and save these entries inside toggleList.
/// </summary>
[Serializable]
public class heroToggleInfo
{
    public HeroToggleType heroType;
    public GameObject Obj;
    public GameObject toggleObj;
    public GameObject toggleImg;
}
