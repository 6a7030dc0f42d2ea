using UnityEngine;

[ExecuteInEditMode]
public class Ornament : MonoBehaviour
{
	private void Update()
	{
		// Disabling itself makes this layout run once per enable, not every frame.
		enabled = false;

		Transform parent = transform;
		Transform meshChild = parent.Find("Object002");

		if (meshChild == null)
		{
			meshChild = parent.Find("Object015");
		}

		float halfDepth = meshChild.GetComponent<MeshRenderer>().bounds.size.z * 0.5f;

		for (int index = parent.childCount - 1; 0 <= index; index--)
		{
			// Every child, including the mesh one, moves to local z of minus half the renderer's
			// bounds depth.
			parent.GetChild(index).localPosition = new Vector3(0f, 0f, -halfDepth);
		}
	}
}
