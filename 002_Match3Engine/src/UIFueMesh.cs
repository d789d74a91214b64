/*
 * Moves vertices of a sliced Image with no centre fill onto the rectangle that bounds the four
 * corners. ModifyMesh normalises corners, then places each vertex index listed in quadToVert at
 * its corner's position.
 */
using System.Runtime.CompilerServices;

using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class UIFueMesh : BaseMeshEffect
{
	public Vector3[] corners = new Vector3[4];

	public override void ModifyMesh(VertexHelper vh)
	{
		// corners must hold at least four entries. For example, (0,0),(2,3),(1,1),(0,0) becomes
		// (0,0),(0,3),(2,3),(2,0), and the result is written back into the field.
		Vector3 min = corners[0];
		Vector3 max = corners[0];

		for (int i = 0; i < corners.Length; i++)
		{
			min = Vector3.Min(min, corners[i]);
			max = Vector3.Max(max, corners[i]);
		}

		corners[0] = min;
		corners[1] = new Vector3(min.x, max.y);
		corners[2] = max;
		corners[3] = new Vector3(max.x, min.y);

		UIVertex vert = new UIVertex();

		for (int v = 0; v < 4; v++)
			for (int i = 0; i < 3; i++)
			{
				vh.PopulateUIVertex(ref vert, quadToVert[v, i]);
				vert.position = corners[v];
				vh.SetUIVertex(vert, quadToVert[v, i]);
			}
	}

	private static int[,] quadToVert = { { 2, 7, 13 }, { 6, 11, 16 }, { 19, 25, 28 }, { 14, 21, 24 } };

	protected override void OnEnable()
	{
		Image img = graphic as Image;

		if (img)
		{
			img.type = Image.Type.Sliced;
			img.fillCenter = false;
		}
	}

	public void UpdateImage()
	{
		// Call this after changing corners, so the mesh is rebuilt through ModifyMesh.
		graphic.SetVerticesDirty();
	}
}
