/*
 * Writes the main texture's width and height, and their reciprocals, into the material's
 * _TexturePixelScaling vector. A 256x128 texture gives (256, 128, 0.00390625, 0.0078125).
 */
using UnityEngine;

public class DistanceFieldTextureScaling : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		// Start does this once, for this object's own renderer material.
		Adjust( renderer.material );
	}
	
	public static void Adjust( Material mat )
	{
		if( mat == null )
			return;
		
		var tex = mat.GetTexture( "_MainTex" );
		if( tex == null )
			return;
		
		mat.SetVector( "_TexturePixelScaling", new Vector4( tex.width, tex.height, 1.0f / tex.width, 1.0f / tex.height ) );
	}
}
