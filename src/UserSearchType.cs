/// <summary>
/// RoleType of a user search (MgrUser.RequestUserInfo): 3 looks the user up by id, as the friend
/// and relation lists do.
/// </summary>
public enum UserSearchType
{
	UserID = 3,
}
