/// <summary>
/// Callback type that takes one FriendsEventData and returns nothing.
/// </summary>
public delegate void FriendsEvent(FriendsEventData eData);
