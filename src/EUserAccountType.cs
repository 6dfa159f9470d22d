/// <summary>
/// Has a single member, which as value 0 is also the default.
/// </summary>
public enum EUserAccountType
{
	LEGOID,
}
