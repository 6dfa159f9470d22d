/// <summary>
/// Three sign-in states; SIGNED_IN is value 0 and so the default.
/// </summary>
public enum ESignedIn
{
	SIGNED_IN,
	NOT_SIGNED_IN,
	PENDING
}
