namespace IO.Operations
{
	/// <summary>
	/// Friend: the InviteType of a team invite (WndTeam sends 2 for the chat-channel invite).
	/// InviteEnter: the Result of an invite answer (WndInvite: 1 accept, 0 refuse).
	/// </summary>
	public enum InviteType
	{
		Friend = 1,
		InviteEnter = 1,
	}
}
