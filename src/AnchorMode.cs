/// <summary>
/// Lists three anchor modes; Center is value 0 and so the default.
/// </summary>
public enum AnchorMode
{
	Center,
	Stretch,
	Dock
}
