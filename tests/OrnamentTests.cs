/*
 * Checks that an Ornament moves each child part once, on its first frame: x and y go to 0 and z
 * goes to minus half a depth that the parts' names select.
 */
using UnityEngine;
using Xunit;

public class OrnamentTests
{
	/// <summary>
	/// Each part starts at (1, 2, 3) and has a renderer whose bounds have the given depth on z.
	/// </summary>
	private static Transform Part(Transform ornament, string name, float depth)
	{
		GameObject part = new GameObject(name);
		part.transform.SetParent(ornament);
		part.transform.localPosition = new Vector3(1f, 2f, 3f);
		part.AddComponent<MeshRenderer>().bounds = new Bounds { size = new Vector3(1f, 1f, depth) };
		return part.transform;
	}

	/// <summary>
	/// With Object002 first, the shift is half its own depth, 4 / 2 = 2. With Object001 first, it
	/// is half the depth of Object015, 6 / 2 = 3.
	/// </summary>
	[Theory]
	[InlineData("Object002", -2f)]
	[InlineData("Object001", -3f)]
	public void OneFrameMovesEveryPartBackByHalfTheDepthOnce(string first, float expectedZ)
	{
		GameObject ornament = new GameObject("ornament");
		Part(ornament.transform, first, 4f);
		Part(ornament.transform, "Object015", 6f);
		ornament.AddComponent<Ornament>();

		Host.RunFrame(0.02f);
		for (int i = 0; i < ornament.transform.childCount; i++)
		{
			Vector3 position = ornament.transform.GetChild(i).localPosition;
			Assert.Equal((0f, 0f, expectedZ), (position.x, position.y, position.z));
		}

		// A part moved after the first frame keeps x at 5 through another frame, so the move
		// happens only once.
		ornament.transform.GetChild(0).localPosition = new Vector3(5f, 5f, 5f);
		Host.RunFrame(0.02f);
		Assert.Equal(5f, ornament.transform.GetChild(0).localPosition.x);
	}
}
