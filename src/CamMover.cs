/*
 * Moves its object every frame: the Horizontal and Vertical axes drive x and y, and the z and x
 * keys add or subtract depth, all scaled by speed and frame time.
 */
using UnityEngine;

public class CamMover : MonoBehaviour 
{
	public float speed = 10.0f;
	
	void Update () 
	{
		MoveIt();
	}
	
	void FixedUpdate()
	{
		MoveIt();
	}
	
	void MoveIt()
	{
		float zed = 0;
		
		if(Input.GetKey("z"))
		{
			zed ++;
		}
		if(Input.GetKey("x"))
		{
			zed --;
		}
		
		Vector3 moveDir = new Vector3(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"), zed) * Time.deltaTime * speed;
		transform.position += moveDir;
	}
}
