using UnityEngine;

/// <summary>
/// The scene's sound settings; StreamingVideo reads Mute.
/// </summary>
public class SoundManager : MonoBehaviour
{
	public static SoundManager Instance = null;
	
	public bool Mute = false;
	
	void Awake()
	{
		Instance = this;
	}
}
