using UnityEngine;

public class DistanceFieldTester : MonoBehaviour
{
	public GameObject comparison;
	
	private float range = 2;
	private float radius = 12;
	private Texture2D tex;
	private Texture2D debug;
	
	/// <summary>
	/// Builds two new 32x32 textures every frame, the field and a greyscale view of it, and
	/// destroys the last frame's.
	/// </summary>
	void Update()
	{
		Destroy(tex);
		Destroy(debug);
		tex = new Texture2D( 32, 32, TextureFormat.ARGB32, true );
		debug = new Texture2D( 32, 32, TextureFormat.ARGB32, true );
		
		gameObject.renderer.material.mainTexture = tex;
		
		for( int y = 0; y < tex.height; ++y )
		{
			for( int x = 0; x < tex.width; ++x )
			{
				//-------- Radial Gradient
				Vector2 pos = new Vector2( x - tex.height / 2, y - tex.height / 2 );				
				
				float edgeDistance = radius - pos.magnitude;
				// Around 0.5 at the circle edge of radius 12. range sets how sharply it falls off.
				float radialColor = Mathf.Clamp01( edgeDistance * range + .5f );
				//-------------------------------
				
				//---- Cross Gradient
				Vector2 posOffset = new Vector2( Mathf.Cos(Time.time), Mathf.Sin(Time.time) );
				
				float dot = Vector2.Dot( pos, posOffset );
				float gradient = Mathf.Clamp01( dot * range + .5f );
				//-----------------------
								
				float closestGradient = Mathf.Min( radialColor, gradient );
				
				Color col = new Color( .5f, 0, 0, closestGradient );
				Color debugCol = new Color( closestGradient, closestGradient, closestGradient );
				
				tex.SetPixel( x, y, col );
				debug.SetPixel( x, y, debugCol );
			}
		}
		tex.Apply();
		debug.Apply();
		
		gameObject.renderer.material.mainTexture = tex;
		comparison.renderer.material.mainTexture = debug;
		
	}
	
	// This only changes the range of the distance field.
	void OnGUI()
	{
		range = GUI.HorizontalSlider( new Rect( 25, 25, 100, 30 ), range, 0, 2 );
	}
	
}
