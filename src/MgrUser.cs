/*
 * Looks up user records on the server by role name and type, and hands the result back through a
 * stored callback. RequestUserInfo stores the callback and sends the query. When the reply
 * arrives, AddUserInfo rebuilds curSearchUserInfoList, makes its first entry curSearchUserInfo,
 * then invokes the callback. Only one callback is held, so a new request replaces any pending one.
 */
using UnityEngine;
using System.Collections.Generic;
using IO.Operations;
using System;

/// <summary>
/// 创建角色，游客，微信登陆前查找该角色
/// </summary>
public class MgrUser : BaseMgrSingleton<MgrUser>
{
    /// <summary>
    /// 当前查询的用户信息列表
    /// </summary>
    public List<UserInfo> curSearchUserInfoList;
    /// <summary>
    /// 当前查询到的用户信息，创建角色，游客，微信登陆前查找该角色
    /// </summary>
    public UserInfo curSearchUserInfo;
    /// <summary>
    /// 查询完成后的回调
    /// </summary>
    private Action callBack;

    public void Init()
    {
        curSearchUserInfoList = new List<UserInfo>();
    }

    public void InitLogout()
    {
        // Assumes Init has already created the list.
        curSearchUserInfoList.Clear();
        curSearchUserInfo = null;
        callBack = null;
    }

    /// <summary>
    /// 请求用户信息
    /// </summary>
    /// <param name="_userName"></param>
    /// <param name="_callBack"></param>
    public void RequestUserInfo(string _userName, int _userType, Action _callBack)
    {
        callBack = _callBack;
        JsonValue jsonValue = new JsonValue();
        jsonValue.Add("RoleName", _userName);
        jsonValue.Add("RoleType", _userType);
        BaseProtocolRequest.SendProtocalContent(MyOperationCode.MyUsers, MySubOperationCode.GetMyUsersItemInfo, jsonValue, true);
    }

    /// <summary>
    /// 添加查询到的用户信息
    /// </summary>
    /// <param name="_value">UserInfo的JSON</param>
    public void AddUserInfo(JsonValue _value) //注册/登入
    {
        for (int i = 0; i < curSearchUserInfoList.Count; i++)
        {
            curSearchUserInfoList[i] = null;
        }
        curSearchUserInfoList.Clear();
        for (int i = 0; i < _value.GetLength(); i++)
        {
            var json = _value.Get(i);

            UserInfo userInfo = new UserInfo(json, false);
            curSearchUserInfoList.Add(userInfo);
        }
        // On an empty reply, curSearchUserInfo keeps its previous value, but the callback still
        // runs.
        if (curSearchUserInfoList.Count > 0)
        {
            curSearchUserInfo = curSearchUserInfoList[0];
        }
        if (callBack != null)
        {
            callBack();
        }
    }
}
