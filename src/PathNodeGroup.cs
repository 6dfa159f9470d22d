using UnityEngine;

/// <summary>
/// Holds a path's nodes; every route starts at the first.
/// </summary>
public class PathNodeGroup : MonoBehaviour
{
	public PathNode[] nodes;
	
	public PathNode GetHeadNode()
	{
		return nodes[0];
	}
	
	public PathNode GetNearestNode(Vector3 position)
	{
		PathNode nearest = nodes[0];
		foreach(PathNode node in nodes)
		{
			if(node.GetSqrDist(position) < nearest.GetSqrDist(position))
			{
				nearest = node;
			}
		}
		return nearest;
	}
}
