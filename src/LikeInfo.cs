/*
 * Reads one like record's two user ids, role name and icon from the JSON fields of the same names.
 */
using UnityEngine;

public class LikeInfo 
{
	public int UserId;

	public int OtherUserId;

	public string RoleName;

	public string RolerIcon;

	public LikeInfo(JsonValue _json)
	{
		UserId = _json.Get("UserId").GetInt();
		OtherUserId = _json.Get("OtherUserId").GetInt();
		RoleName = _json.Get("RoleName").GetString();
		RolerIcon = _json.Get("RolerIcon").GetString();
	}
	
}
