using UnityEngine;

/// <summary>
/// Draws one skinned mesh at every output transform by baking it once per frame and combining the
/// copies into one mesh.
/// </summary>
public class SkinnedMeshInstance : MonoBehaviour 
{
	SkinnedMeshRenderer skinnedRef;
	public Transform[] outputTransforms;
	Mesh tempMesh;
	CombineInstance[] combineInstances;
	Mesh combinedMesh;
	GameObject combinedObject;
	
	void Awake()
	{
		// find local component references
		skinnedRef = GetComponent<SkinnedMeshRenderer>();
		
		// make room for the combine instances (for the various nested transforms)
		combineInstances = new CombineInstance[outputTransforms.Length];
		
		// make a temporary mesh (for baking the influence of the joint transforms)
		tempMesh = new Mesh();
		
		for(int i = 0; i < outputTransforms.Length; i++)
		{
			// one per transform
			combineInstances[i] = new CombineInstance();
			
			// (share the tempMesh)
			combineInstances[i].mesh = tempMesh;
		}
		
		// create more things
		combinedObject = new GameObject("CombinedObject");
		combinedMesh = new Mesh();
		
		// add mesh components to the object
		MeshRenderer renderer = combinedObject.AddComponent<MeshRenderer>();
		MeshFilter filter = combinedObject.AddComponent<MeshFilter>();
		
		// share the materials
		renderer.sharedMaterial = skinnedRef.sharedMaterial;
		
		// set the the mesh to the combined mesh like pals
		filter.sharedMesh = combinedMesh;
	}
	
	// Update is called once per frame
	void Update() 
	{
		if(combineInstances == null)
		{
			return;
		}
		
		// bake the current influence of the "bones" into the tempMesh
		skinnedRef.BakeMesh(tempMesh);
		
		for(int i = 0; i < outputTransforms.Length; i++)
		{
			// copy in the matrix of each clone transform
			combineInstances[i].transform = outputTransforms[i].localToWorldMatrix;
			combineInstances[i].mesh = tempMesh;
		}
		
		// apply combined meshes to the mesh
		combinedMesh.CombineMeshes(combineInstances);
	}
	
	void OnDestroy()
	{
		Destroy(combinedObject);
		Destroy(combinedMesh);
		Destroy(tempMesh);
	}
}
