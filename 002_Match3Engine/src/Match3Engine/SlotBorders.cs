/*
 * Draws a slot's frame from twelve child objects: four edges, four outer corners and four inner
 * corners. Awake hides them all and puts this object on layer 9. SetBorders then enables edges and
 * corners from neighbour flags and resizes or shifts each edge to meet its corners. Finally it
 * moves every active child onto this object's layer and lowers its sorting order by 16.
 */
using UnityEngine;

namespace Match3Engine
{
	public class SlotBorders : MonoBehaviour
	{
		public GameObject bottom;

		public GameObject left;

		public GameObject top;

		public GameObject right;

		public GameObject outLB;

		public GameObject outLT;

		public GameObject outRT;

		public GameObject outRB;

		public GameObject innerLB;

		public GameObject innerLT;

		public GameObject innerRT;

		public GameObject innerRB;

		private void Awake()
		{
			bottom.SetActive(value: false);
			left.SetActive(value: false);
			top.SetActive(value: false);
			right.SetActive(value: false);
			outLB.SetActive(value: false);
			outLT.SetActive(value: false);
			outRT.SetActive(value: false);
			outRB.SetActive(value: false);
			innerLB.SetActive(value: false);
			innerLT.SetActive(value: false);
			innerRT.SetActive(value: false);
			innerRB.SetActive(value: false);
			base.gameObject.layer = 9;
		}

		/// <summary>
		/// Iterates over direct children only and expects each active one to have a SpriteRenderer.
		/// </summary>
		private void SetBorderLayer(int layer)
		{
			foreach (Transform item in base.transform)
			{
				if (item.gameObject.activeInHierarchy)
				{
					item.gameObject.layer = layer;
					SpriteRenderer component = item.GetComponent<SpriteRenderer>();
					component.sortingOrder -= 16;
				}
			}
		}

		public void SetBorders(bool t, bool b, bool l, bool r, bool lb, bool lt, bool rb, bool rt)
		{
			// A corner appears only when both of its adjoining edges agree. Both present gives the
			// outer corner, both absent gives the inner one, and mixed edges give no corner, so lb
			// with l true and b false shows nothing.
			if (lb)
			{
				if (l && b)
				{
					outLB.SetActive(value: true);
				}
				else if (!l && !b)
				{
					innerLB.SetActive(value: true);
				}
			}
			if (lt)
			{
				if (l && t)
				{
					outLT.SetActive(value: true);
				}
				else if (!l && !t)
				{
					innerLT.SetActive(value: true);
				}
			}
			if (rt)
			{
				if (r && t)
				{
					outRT.SetActive(value: true);
				}
				else if (!r && !t)
				{
					innerRT.SetActive(value: true);
				}
			}
			if (rb)
			{
				if (r && b)
				{
					outRB.SetActive(value: true);
				}
				else if (!r && !b)
				{
					innerRB.SetActive(value: true);
				}
			}
			// Edge size depends on its corners. Corners at both ends give scale 90 with no shift,
			// and a corner at one end gives 97 shifted 0.035 away from that corner. No corners
			// leaves the edge as it was.
			if (l)
			{
				left.SetActive(value: true);
				if (outLT.activeInHierarchy || innerLT.activeInHierarchy)
				{
					if (outLB.activeInHierarchy || innerLB.activeInHierarchy)
					{
						SetBorderLine(left, Vector3.zero, new Vector3(1f, 90f, 1f));
					}
					else
					{
						SetBorderLine(left, new Vector3(0f, -0.035f), new Vector3(1f, 97f, 1f));
					}
				}
				else if (outLB.activeInHierarchy || innerLB.activeInHierarchy)
				{
					SetBorderLine(left, new Vector3(0f, 0.035f), new Vector3(1f, 97f, 1f));
				}
			}
			if (t)
			{
				top.SetActive(value: true);
				if (outRT.activeInHierarchy || innerRT.activeInHierarchy)
				{
					if (outLT.activeInHierarchy || innerLT.activeInHierarchy)
					{
						SetBorderLine(top, Vector3.zero, new Vector3(90f, 1f, 1f));
					}
					else
					{
						SetBorderLine(top, new Vector3(-0.035f, 0f), new Vector3(97f, 1f, 1f));
					}
				}
				else if (outLT.activeInHierarchy || innerLT.activeInHierarchy)
				{
					SetBorderLine(top, new Vector3(0.035f, 0f), new Vector3(97f, 1f, 1f));
				}
			}
			if (r)
			{
				right.SetActive(value: true);
				if (outRT.activeInHierarchy || innerRT.activeInHierarchy)
				{
					if (outRB.activeInHierarchy || innerRB.activeInHierarchy)
					{
						SetBorderLine(right, Vector3.zero, new Vector3(1f, 90f, 1f));
					}
					else
					{
						SetBorderLine(right, new Vector3(0f, -0.035f), new Vector3(1f, 97f, 1f));
					}
				}
				else if (outRB.activeInHierarchy || innerRB.activeInHierarchy)
				{
					SetBorderLine(right, new Vector3(0f, 0.035f), new Vector3(1f, 97f, 1f));
				}
			}
			if (b)
			{
				bottom.SetActive(value: true);
				if (outRB.activeInHierarchy || innerRB.activeInHierarchy)
				{
					if (outLB.activeInHierarchy || innerLB.activeInHierarchy)
					{
						SetBorderLine(bottom, Vector3.zero, new Vector3(90f, 1f, 1f));
					}
					else
					{
						SetBorderLine(bottom, new Vector3(-0.035f, 0f), new Vector3(97f, 1f, 1f));
					}
				}
				else if (outLB.activeInHierarchy || innerLB.activeInHierarchy)
				{
					SetBorderLine(bottom, new Vector3(0.035f, 0f), new Vector3(97f, 1f, 1f));
				}
			}
			// Runs last so it sees which children were activated above; inactive children keep
			// their layer and sorting order.
			SetBorderLayer(base.gameObject.layer);
		}

		/// <summary>
		/// The offset is added to the current local position, while the scale is overwritten.
		/// </summary>
		private void SetBorderLine(GameObject border, Vector3 positionOffset, Vector3 scale)
		{
			border.transform.localPosition += positionOffset;
			border.transform.localScale = scale;
		}
	}
}
