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
public class AllignToFloor : MonoBehaviour {
	
	// Could use a reference position from the parent class to align this better.
	private const float _cHardSetOffset = 0.025f;
	public LayerMask layerMask;
	public Transform _shadowCastingEntity;
	
	private float _usToOriginDist;
	private Vector3 origin;
	private Vector3 previous;
	
	RaycastHit hitInfo;
	
	// Use this for initialization
	void Start ()
	{
		hitInfo = new RaycastHit();
		previous = Vector3.zero;
	}
	
	
	// Update is called once per frame
	void Update () 
	{
		// Skips work when the parent has moved less than 0.001 units since the last aligned frame.
		if(Vector3.Distance(previous, this.transform.parent.position) < 0.001f)
		{
			return;
		}
		
		if(_shadowCastingEntity == null)
		{
			origin = this.transform.parent.position;
			// With no caster, the ray starts one unit above the parent. _usToOriginDist then keeps
			// whatever value it held before.
			origin.y = origin.y + 1;
		}
		else
		{
			origin = this.transform.parent.position;
			origin.y = _shadowCastingEntity.position.y;
			_usToOriginDist = origin.y - this.transform.parent.position.y;
		}
		
		// The ray length covers the gap down from the caster height plus one unit below the
		// parent.
		if(Physics.Raycast(origin, -Vector3.up, out hitInfo, _usToOriginDist + 1, layerMask))
		{
			// find the forward vector of the parent but flatten it to the xz plane.
			// You may not need to do this with a real unity light but I haven't
			// worked out how to test this so will leave as is for now
			Vector3 parentForward = this.transform.parent.forward;
			parentForward.y = 0;
			
			// Look along the forward but orient down towards the face normal.
			// The look direction we set has to be a tangent to the surface so
			// use our flat forward vector.
			transform.rotation = Quaternion.FromToRotation(Vector3.up, hitInfo.normal) * Quaternion.LookRotation(parentForward.normalized);
		}
		
		previous = this.transform.parent.position;
	}
}
