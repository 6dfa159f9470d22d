using UnityEngine;

/// <summary>
/// Inspector-set data: a string payload, an object type defaulting to Old, and two import flags.
/// </summary>
public class PrefabLabData : MonoBehaviour
{
	public string Data;
	
	public PrefabLabObjectType Type = PrefabLabObjectType.Old;
	
	public bool ImportAnimationsAutomatically = true;
	
	public bool SkinnedMeshes;
}
