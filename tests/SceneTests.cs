/*
 * Each test loads one scene, plays a few frames and checks the positions, renderer states,
 * textures, meshes or animator values that the scene's scripts leave behind.
 */
using UnityEngine;
using Xunit;

public class SceneTests
{
	[Fact]
	public void AllignToFloorTurnsItsUpToTheTiltedFloorsNormal()
	{
		Program.Load("floor");
		Run.Frames(1, 2);
		var floor = Run.Find<Transform>("Floor");
		// Only the up directions are compared, so any turn about the floor's normal passes.
		Run.Near(floor.rotation * Vector3.up, Run.Find<AllignToFloor>().transform.rotation * Vector3.up);
	}

	[Fact]
	public void StickToFloorSitsOnTheFloorInReachAndHidesOutOfIt()
	{
		Program.Load("floor");
		Run.Frames(1, 5);
		var blob = Run.Find<StickToFloor>();
		// The light is at x = 3. The floor's top is where its normal (-0.1, 1, 0), normalised, dotted with the point gives 0.5;
		// the blob sits 0.025 above it.
		Assert.True(blob.renderer.enabled);
		Run.Near(new Vector3(3, 0.5f * new Vector3(-0.1f, 1, 0).magnitude + 0.1f * 3 + 0.025f, 0), blob.transform.position);
		// An alpha strictly between 0 and 1 shows that the blob is partly faded rather than fully
		// shown or hidden.
		Assert.InRange(blob.renderer.material.color.a, 0.01f, 0.99f);
		Run.Frames(6, 8);
		Assert.False(blob.renderer.enabled);
		// With fadeDistance 1 the ray still reaches the floor: it starts at the caster, 2.8 above the light.
		Program.Load("floor");
		Run.Find<StickToFloor>().fadeDistance = 1;
		Run.Frames(1, 1);
		Assert.True(Run.Find<StickToFloor>().renderer.enabled);
	}

	[Fact]
	public void CamMoverMovesByKeysAndAxesInBothUpdates()
	{
		// The arguments give the pressed key and the Horizontal and Vertical axis values for the
		// frame.
		Program.Load("camera", "z", "Horizontal=1", "Vertical=-0.5");
		Run.Frames(1, 1);
		Run.Near(new Vector3(2, 0, -8), Run.Find<CamMover>().transform.position);
	}

	[Fact]
	public void DistanceFieldTesterDrawsTheFieldAndItsGreyCopyAndFollowsTheSlider()
	{
		Program.Load("distancefield");
		Run.Frames(1, 1);
		var field = (Texture2D)Run.Find<DistanceFieldTester>().renderer.sharedMaterial.mainTexture;
		var grey = (Texture2D)Run.Find<Renderer>("Comparison").sharedMaterial.mainTexture;
		Assert.Equal(0.5f, field.GetPixel(16, 16).a, 3);
		Assert.Equal(0f, field.GetPixel(0, 0).a);
		// The grey comparison texture carries the field's alpha in its green channel.
		Assert.Equal(field.GetPixel(20, 18).a, grey.GetPixel(20, 18).g);
		// (23, 26) is 12.2 from the centre, just outside the circle: with the range 2 it is nearly clear.
		Assert.Equal((12 - MathF.Sqrt(149)) * 2 + 0.5f, field.GetPixel(23, 26).a, 3);
		// The drag moves the slider to 1 and then 1.5; frame 3's Update uses the 1 that frame 2's OnGUI gave.
		Assert.Contains("HorizontalSlider (x:25, y:25, width:100, height:30) 1.5", Run.Frames(2, 3));
		// The slider change destroys both textures; the engine's Object equality makes destroyed
		// objects compare equal to null.
		Assert.True(field == null && grey == null);
		field = (Texture2D)Run.Find<DistanceFieldTester>().renderer.sharedMaterial.mainTexture;
		// After the change the range is 1, so the same pixel gets (12 − √149)·1 + 0.5.
		Assert.Equal((12 - MathF.Sqrt(149)) * 1 + 0.5f, field.GetPixel(23, 26).a, 3);
	}

	[Fact]
	public void DistanceFieldTextureScalingPacksTheSizeAndSkipsWhatIsMissing()
	{
		Program.Load("distancefield");
		// The vector packs the texture's width and height and then their reciprocals.
		Assert.Equal(new Vector4(256, 128, 1 / 256f, 1 / 128f), Run.Find<DistanceFieldTextureScaling>().renderer.sharedMaterial.GetVector("_TexturePixelScaling"));
		// A null material and a material without a main texture must both be skipped without
		// throwing, leaving the vector unset.
		DistanceFieldTextureScaling.Adjust(null);
		var plain = new Material();
		DistanceFieldTextureScaling.Adjust(plain);
		Assert.Equal(new Vector4(), plain.GetVector("_TexturePixelScaling"));
	}

	[Fact]
	public void SkinnedMeshInstanceCombinesOneCopyAtEachOutputTransform()
	{
		Program.Load("skinned");
		Run.Frames(1, 1);
		var combined = Run.Find<MeshFilter>("CombinedObject");
		Assert.Same(Run.Find<SkinnedMeshRenderer>().sharedMaterial, combined.renderer.sharedMaterial);
		// CombineMeshes shifts each copy's indices by the vertex count before it, so the copies'
		// triangles run 0 to 8 without overlap.
		Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8 }, combined.sharedMesh.triangles);
		Run.Near(new Vector3(2, 1, 0), combined.sharedMesh.vertices[0]);
		Run.Near(new Vector3(7, 0, 0), combined.sharedMesh.vertices[7]);
	}

	[Fact]
	public void TestThingPassesItsRunSpeedToTheAnimator()
	{
		Program.Load("animator", "3.5");
		Run.Frames(1, 1);
		Assert.Equal(3.5f, Run.Find<Animator>().GetFloat("RunSpeed"));
	}

	[Fact]
	public void FriendsEventDataGivesNullAndZeroForWhatIsMissingOrNotANumber()
	{
		FriendsEventData received = null;
		// The delegate is invoked directly, so the test checks only that the data arrives
		// unchanged.
		FriendsEvent friendsEvent = data => received = data;
		var sent = new FriendsEventData();
		sent.setVal("count", "12");
		sent.setVal("name", "twelve");
		friendsEvent(sent);
		Assert.Equal(12, received.getValAsInt("count"));
		// A value that is not a number reads as 0, the same as a missing key.
		Assert.Equal(0, received.getValAsInt("name"));
		Assert.Equal(0, received.getValAsInt("missing"));
		Assert.Null(received.getVal("missing"));
	}
}
