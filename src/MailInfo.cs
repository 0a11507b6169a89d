/*
 * Holds one mail, keeping both the raw reward string and its entries split on ';'. The constructor
 * and both ReSetInfo overloads set every field, and the overloads reuse the existing rewardList.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MailInfo 
{

	public int id;
	public string title;
	public string content;
	public List<string> rewardList;
	public string senderName;
	public int time;
	public string senderIcon;
	public bool hasRead;
	public string reward;

	public MailInfo(int _id, string _title, string _content, string _reward, string _senderName, int _time, string _senderIcon, bool _hasRead)
	{
		id = _id;
		title = _title;
		content = _content;
		rewardList = new List<string>();
		reward = _reward;
		// Example: "a;b" yields two entries, and "a;b;" yields three with the last one empty. An
		// empty string yields one empty entry, and a null _reward throws here.
		string[] _re = _reward.Split(';');
		for(int i = 0; i < _re.Length; i ++)
		{
			rewardList.Add(_re[i]);
		}
		senderName = _senderName;
		time = _time;
		senderIcon = _senderIcon;
		hasRead = _hasRead;
	}

	public void ReSetInfo(int _id, string _title, string _content, string _reward, string _senderName, int _time, string _senderIcon, bool _hasRead)
	{
		id = _id;
		title = _title;
		content = _content;
		// The list is cleared rather than replaced, so any code holding this list sees the new
		// rewards.
		rewardList.Clear();
		reward = _reward;
		string[] _re = _reward.Split(';');
		for(int i = 0; i < _re.Length; i ++)
		{
			rewardList.Add(_re[i]);
		}
		senderName = _senderName;
		time = _time;
		senderIcon = _senderIcon;
		hasRead = _hasRead;
	}

	public void ReSetInfo(JsonValue _json)
	{
		id = _json.Get("Id").GetInt();
		title = _json.Get("MailTitle").GetString();
		content = _json.Get("MailContent").GetString();
		rewardList.Clear();
		reward = _json.Get("MailRewardString").GetString();
		string[] _re = reward.Split(';');
		for(int i = 0; i < _re.Length; i ++)
		{
			rewardList.Add(_re[i]);
		}
		senderName = _json.Get("MailSenderName").GetString();
		time = _json.Get("MailSendTime").GetInt();
		senderIcon = _json.Get("MailSenderIcon").GetString();
		// Any non-empty MailHasRead value, including "0", sets hasRead to true.
		hasRead = _json.Get("MailHasRead").GetString().Equals(string.Empty) ? false : true;
	}
}
