using UnityEngine;

public class TestThing : MonoBehaviour {

	public float runSpeed;
	
	// Update is called once per frame
	void Update () 
	{
		// Looks up the Animator every frame and passes runSpeed to the "RunSpeed" parameter.
		Animator anim = GetComponent<Animator>();
		anim.SetFloat("RunSpeed", runSpeed);
	}
}
