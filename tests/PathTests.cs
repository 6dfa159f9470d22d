/*
 * Loads the path scene in one mode, plays up to 300 frames and records the follower's route as the
 * letters of the nodes it passes. The route is then matched against what each mode allows.
 */
using UnityEngine;
using Xunit;

public class PathTests
{
	// The nodes that the follower comes within one unit of, in turn, and whether its mode's flag is still set.
	static (string route, bool following) Follow(string mode)
	{
		Program.Load("path", mode);
		var follower = Run.Find<ExamplePathNodeUsage>();
		string route = "";
		for (int i = 1; i <= 300; i++)
		{
			Run.Frames(i, i);
			PathNode near = follower.path.GetNearestNode(follower.transform.position);
			// A node is added only when the follower is within one unit of it and it differs from
			// the last one recorded, so idling near a node adds it once.
			if (near.GetSqrDist(follower.transform.position) <= 1 && !route.EndsWith(near.name))
				route += near.name;
		}
		return (route.Replace("Node", ""), follower.followBasicRoute || follower.followRouteRandomChoice || follower.followRandomNeverGoBack);
	}

	[Fact]
	public void TheBasicRouteTakesTheFirstLinksToTheEnd()
	{
		Assert.Equal(("ABDE", false), Follow("basic"));
	}

	[Fact]
	public void TheRandomRoutesFollowLinksAndOnlyTheRandomOneTurnsBack()
	{
		for (int run = 0; run < 10; run++)
		{
			var (route, following) = Follow("nobacktrack");
			Assert.Matches("^AB(DE|C)$", route);
			Assert.False(following);
			// Random mode may turn back from C to B any number of times, so the route can even
			// stop partway through.
			Assert.Matches("^AB((CB)*(DE|C)?)$", Follow("random").route);
		}
	}

	[Fact]
	public void GetNearestNodeFindsTheClosestNode()
	{
		Program.Load("path", "basic");
		var path = Run.Find<PathNodeGroup>();
		Assert.Equal("NodeA", path.GetHeadNode().name);
		Assert.Equal("NodeC", path.GetNearestNode(new Vector3(7, 5, 3)).name);
		Assert.Equal("NodeE", path.GetNearestNode(new Vector3(-1, 0, 3)).name);
	}
}
