/*
 * Builds a relation record from JSON, with one block of fields for the user and one for the other
 * side.
 */
using UnityEngine;
using IO.Operations;

public class RelationInfo
{
    public int UserId;
    public RelationType RelationType;
    public string RoleName;
    public string RoleIcon;
    public int PlayerRank;
    public int OtherUserId;
    public string OtherRoleName;
    public string OtherRoleIcon;
    public int OtherPlayerRank;
    public int CreatTime;
    public int IsRead;

    public RelationInfo(JsonValue _json)
    {
        this.UserId = _json.Get("UserId").GetInt();
        this.RelationType = (RelationType)_json.Get("Relation").GetInt();
        this.RoleName = _json.Get("RoleName").GetString();
        this.RoleIcon = _json.Get("RoleIcon").GetString();
        this.PlayerRank = _json.Get("PlayerRanking").GetInt();

        // The other side's name, icon and ranking come from the keys suffixed with 2.
        this.OtherUserId = _json.Get("OtherUserId").GetInt();
        this.OtherRoleName = _json.Get("RoleName2").GetString();
        this.OtherRoleIcon = _json.Get("RoleIcon2").GetString();
        this.OtherPlayerRank = _json.Get("PlayerRanking2").GetInt();

        // A null CreatTime becomes 0; the other keys are read with no null check.
        this.CreatTime = _json.Get("CreatTime").IsNull() ? 0 :_json.Get("CreatTime").GetInt();
        this.IsRead = _json.Get("IsRead").GetInt();
    }
}
