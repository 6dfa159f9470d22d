using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One node of a path; links are the nodes that may follow it.
/// </summary>
public class PathNode : MonoBehaviour
{
	public PathNode[] links = new PathNode[0];
	
	public Vector3 WorldPos
	{
		get{ return transform.position; }
	}
	
	public float GetSqrDist(Vector3 position)
	{
		return (position - WorldPos).sqrMagnitude;
	}
	
	/// <summary>
	/// The first link; null at the end of a route.
	/// </summary>
	public PathNode GetNextNode()
	{
		return links.Length > 0 ? links[0] : null;
	}
	
	public PathNode GetRandomNextNode()
	{
		return GetRandomNextNode(true, null);
	}
	
	/// <summary>
	/// A link picked at random. With canGoBack false it is never previous; null where no link is left.
	/// </summary>
	public PathNode GetRandomNextNode(bool canGoBack, PathNode previous)
	{
		List<PathNode> choices = new List<PathNode>(links);
		if(!canGoBack)
		{
			choices.Remove(previous);
		}
		return choices.Count > 0 ? choices[Random.Range(0, choices.Count)] : null;
	}
}
