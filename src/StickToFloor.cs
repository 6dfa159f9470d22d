using UnityEngine;

/*
 * INSTRUCTIONS
 * 
 * 1 Add this component to dynamic light object, or a child of the light.
 * 2 Set up layers
 * 		- Check out the 'force field' layer in 'initialisation' scene.
 * 		- Ensure active surface layer mask is active for the 'floor' that you'd like shadows to show on
 * 		- Shadows shouldn't cast against themselves, so ensure 'max quality' camera is not using this layer mask
 * 
 */
[ExecuteInEditMode]
public class StickToFloor : MonoBehaviour 
{
	private const float _cHardSetOffset = 0.025f;
	private Vector3 origin;
	private Vector3 point;
	RaycastHit hitInfo;
	private float _usToOriginDist;
	
	public LayerMask layerMask;
	public Transform _shadowCastingEntity;
	public float fadeDistance = 1.0f;
	
	Vector3 previous;
	
	// Use this for initialization
	void Start ()
	{
		point = new Vector3(0,0,0);
		hitInfo = new RaycastHit();
		previous = Vector3.zero;
	}
	
	
	// Update is called once per frame
	void Update ()
	{
		if(Vector3.Distance(previous, this.transform.parent.position) < 0.001f)
		{
			return;
		}
		
		if(_shadowCastingEntity == null)
		{
			origin = this.transform.parent.position;
			origin.y = origin.y + 1;
		}
		else
		{
			origin = this.transform.parent.position;
			origin.y = _shadowCastingEntity.position.y;
			_usToOriginDist = origin.y - this.transform.parent.position.y;
		}
		
		// The ray reaches fadeDistance below the parent, past the caster offset.
		if(Physics.Raycast(origin, -Vector3.up, out hitInfo, fadeDistance + _usToOriginDist, layerMask))
		{
			Debug.DrawLine (origin, hitInfo.point, Color.green, 1);
			
			// find the forward vector of the parent but flatten it to the xz plane.
			// You may not need to do this with a real unity light but I haven't
			// worked out how to test this so will leave as is for now
			Vector3 parentForward = this.transform.parent.forward;
			parentForward.y = 0;
			
			// render the shadow.
			this.renderer.enabled = true;
			
			// Set up its position to be just above the terrain.
			point = hitInfo.point;
			// A small lift above the hit point keeps the shadow from sitting exactly on the
			// surface.
			point.y += _cHardSetOffset;
			
			// Look along the forward but orient down towards the face normal.
			// The look direction we set has to be a tangent to the surface so
			// use our flat forward vector.
			transform.rotation = Quaternion.FromToRotation(Vector3.up, hitInfo.normal) * Quaternion.LookRotation(parentForward.normalized);
			transform.position = point;
			
			Color colorBak = this.renderer.sharedMaterial.color;

			// Alpha falls from 1 as the hit gets farther away. For example, with hit distance 1.5,
			// fadeDistance 1 and offset 0, alpha is 0.5.
			colorBak.a = 1.0f - Mathf.Clamp01((hitInfo.distance - 1) / (fadeDistance + _usToOriginDist));
			
			// don't rely on this being frame accurate, but I can't think of a
			// different way to do it at the min.
			if(Application.isPlaying)
			{
				this.renderer.material.color = colorBak;
			}
			else
			{
				this.renderer.sharedMaterial.color = colorBak;
			}
		}
		else 
		{
			// With no floor within reach, the shadow is hidden rather than left at its old
			// spot.
			this.renderer.enabled = false;
			Debug.DrawLine (origin, origin + -Vector3.up * 100, Color.red, 1);
		}
		
		previous = this.transform.parent.position;
	}
}
