/*
 * Draws a sphere gizmo of radius 0.1 at this object's position.
 */
using UnityEngine;

public class SkinnedMeshWidget : MonoBehaviour 
{

	void OnDrawGizmos()
	{
		Gizmos.DrawSphere(transform.position, 0.1f);
	}
}
