/*
 * Moves this object along a PathNodeGroup in one of three modes chosen by flags. The flags are
 * checked in the order basic, random choice, random without going back, so only the first flag
 * that is set runs. Each mode eases toward the current node, and once close enough it asks that
 * node for the next one. A mode turns its own flag off when no next node comes back. In play mode,
 * gizmos draw lines to the head, nearest and current nodes.
 */
using UnityEngine;

public class ExamplePathNodeUsage : MonoBehaviour 
{
	public PathNodeGroup path;
	
	public bool followBasicRoute = false;
	public bool followRouteRandomChoice = false;
	public bool followRandomNeverGoBack = false;
	
	PathNode currentNode;
	PathNode previousNode;
	
	// Debug Drawing. See the scene view visuals in the editor for what this stuff is displaying
	void OnDrawGizmos()
	{
		if(!Application.isPlaying)
		{
			return;
		}
		
		if(path == null)
		{
			return;
		}
		
		PathNode headNode = path.GetHeadNode();
		Gizmos.color = Color.blue;
		Gizmos.DrawLine(this.transform.position, headNode.WorldPos);
		
		PathNode nearestNode = path.GetNearestNode(this.transform.position);
		Gizmos.color = Color.yellow;
		Gizmos.DrawLine(this.transform.position, nearestNode.WorldPos);
		
		if(currentNode != null)
		{
			Gizmos.color = Color.green;
			Gizmos.DrawLine(this.transform.position, currentNode.WorldPos);
		}
	}
	
	// Update is called once per frame
	void Update() 
	{
		
		// A null node, either at start or after a route ends, restarts from the head node. The
		// cleared flag then keeps that route from running again.
		if(currentNode == null)
		{
			currentNode = path.GetHeadNode();
			previousNode = currentNode;
		}
		
		if(followBasicRoute)
		{
			FollowBasicRoute();
		}
		else if(followRouteRandomChoice)
		{
			FollowRouteRandomChoice();
		}
		else if(followRandomNeverGoBack)
		{
			FollowRouteRandomNoBacktrack();
		}
	}
	
	void FollowBasicRoute()
	{
		// A squared distance above 1 means farther than 1 unit. Lerp by deltaTime covers a
		// fraction of the remaining gap each frame, so the approach slows down as it nears the
		// node.
		if(currentNode.GetSqrDist(this.transform.position) > 1)
		{
			this.transform.position = Vector3.Lerp(this.transform.position, currentNode.WorldPos, Time.deltaTime);
		}
		else
		{
			currentNode = currentNode.GetNextNode();
			
			if(currentNode == null)
			{
				followBasicRoute = false;
			}
		}
	}
	
	void FollowRouteRandomChoice()
	{
		if(currentNode.GetSqrDist(this.transform.position) > 1)
		{
			this.transform.position = Vector3.Lerp(this.transform.position, currentNode.WorldPos, Time.deltaTime);
		}
		else
		{
			currentNode = currentNode.GetRandomNextNode();
			
			if(currentNode == null)
			{
				followRouteRandomChoice = false;
			}
		}
	}
	
	void FollowRouteRandomNoBacktrack()
	{
		if(currentNode.GetSqrDist(this.transform.position) > 1)
		{
			this.transform.position = Vector3.Lerp(this.transform.position, currentNode.WorldPos, Time.deltaTime);
		}
		else
		{
			// The node just left is handed over before previousNode is overwritten. On the first
			// step both fields hold the head node.
			PathNode nextNode = currentNode.GetRandomNextNode(false, previousNode);
			previousNode = currentNode;
			currentNode = nextNode;
			
			if(currentNode == null)
			{
				followRandomNeverGoBack = false;
			}
		}
	}
}
