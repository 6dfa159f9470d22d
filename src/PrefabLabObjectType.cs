/// <summary>
/// Kinds of prefab that PrefabLabData stores.
/// </summary>
public enum PrefabLabObjectType
{
	Old
}
