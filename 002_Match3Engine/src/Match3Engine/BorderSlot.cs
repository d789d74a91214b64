/*
 * Shows the border pieces around one board cell. All thirteen pieces start hidden.
 * CacheBorderSettings is called once per side or corner that needs a border, and the flags it sets
 * stay set between calls. SetBorders then switches on the pieces that fit those flags. Inside
 * SetBorders, the corner steps must run before the side steps, because each side line reads
 * whether its corner pieces are already active.
 */
using UnityEngine;

namespace Match3Engine {
	public class BorderSlot : MonoBehaviour {
		public GameObject center;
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
		[HideInInspector]
		public int x;
		[HideInInspector]
		public int y;
		/// <summary>
		/// Flags filled by CacheBorderSettings; c means the single center piece replaces every
		/// other piece.
		/// </summary>
		private bool c;
		private bool t;
		private bool b;
		private bool l;
		private bool r;
		private bool lb;
		private bool lt;
		private bool rb;
		private bool rt;

		/// <summary>
		/// Used as the stretch along a side line when one end of it meets a corner piece; offset
		/// shifts that line away from the corner.
		/// </summary>
		[Space(5f)]
		[SerializeField]
		private float scaleFactorWithOneActiveCorner = 52f;
		[SerializeField]
		private float offset = 0.26f;

		/// <summary>
		/// Hides every piece so that only those SetBorders enables are visible.
		/// </summary>
		private void Awake() {
			center.SetActive(false);
			bottom.SetActive(false);
			left.SetActive(false);
			top.SetActive(false);
			right.SetActive(false);
			outLB.SetActive(false);
			outLT.SetActive(false);
			outRT.SetActive(false);
			outRB.SetActive(false);
			innerLB.SetActive(false);
			innerLT.SetActive(false);
			innerRT.SetActive(false);
			innerRB.SetActive(false);
		}

		public void SetXY(int x, int y) {
			this.x = x;
			this.y = y;
		}

		/// <summary>
		/// The switch has no default, so a Side value outside these eight changes nothing. For
		/// example, calling with Top, Left, Right and then Bottom makes the fourth call set c and
		/// clear all other flags, so SetBorders shows only the center.
		/// </summary>
		public void CacheBorderSettings(Side side) {
			switch (side) {
				case Side.Top:
					t = true;
					break;
				case Side.Bottom:
					b = true;
					break;
				case Side.Right:
					r = true;
					break;
				case Side.Left:
					l = true;
					break;
				case Side.TopRight:
					rt = true;
					break;
				case Side.TopLeft:
					lt = true;
					break;
				case Side.BottomRight:
					rb = true;
					break;
				case Side.BottomLeft:
					lb = true;
					break;
			}
			if (l && t && r && b) {
				c = true;
				t = b = l = r = lb = lt = rb = rt = false;
			}
		}

		public void SetBorders() {
			if (c) {
				center.SetActive(true);
				return;
			}
			// An inner corner appears only when the diagonal is flagged but neither adjoining side
			// is; for example, lb with no l and no b.
			if (lb && !l && !b) {
				innerLB.SetActive(true);
			}
			if (lt && !l && !t) {
				innerLT.SetActive(true);
			}
			if (rt && !r && !t) {
				innerRT.SetActive(true);
			}
			if (rb && !r && !b) {
				innerRB.SetActive(true);
			}
			// An outer corner needs both of its adjoining sides.
			if (l && b) {
				outLB.SetActive(true);
			}
			if (l && t) {
				outLT.SetActive(true);
			}
			if (r && t) {
				outRT.SetActive(true);
			}
			if (r && b) {
				outRB.SetActive(true);
			}
			// The side line is hidden only when both of its outer corners are active. If one end
			// has a corner, the line is moved toward the open end and stretched; with the default
			// offset it moves down 0.26. The top end is checked first.
			if (l) {
				if (!outLT.activeInHierarchy || !outLB.activeInHierarchy) {
					left.SetActive(true);
				}
				if (outLT.activeInHierarchy || innerLT.activeInHierarchy) {
					SetBorderLine(left, new Vector3(0f, -offset), new Vector3(1f, scaleFactorWithOneActiveCorner, 1f));
				}
				else if (outLB.activeInHierarchy || innerLB.activeInHierarchy) {
					SetBorderLine(left, new Vector3(0f, offset), new Vector3(1f, scaleFactorWithOneActiveCorner, 1f));
				}
			}
			if (t) {
				if (!outRT.activeInHierarchy || !outLT.activeInHierarchy) {
					top.SetActive(true);
				}
				if (outRT.activeInHierarchy || innerRT.activeInHierarchy) {
					SetBorderLine(top, new Vector3(-offset, 0f), new Vector3(scaleFactorWithOneActiveCorner, 1f, 1f));
				}
				else if (outLT.activeInHierarchy || innerLT.activeInHierarchy) {
					SetBorderLine(top, new Vector3(offset, 0f), new Vector3(scaleFactorWithOneActiveCorner, 1f, 1f));
				}
			}
			if (r) {
				if (!outRT.activeInHierarchy || !outRB.activeInHierarchy) {
					right.SetActive(true);
				}
				if (outRT.activeInHierarchy || innerRT.activeInHierarchy) {
					SetBorderLine(right, new Vector3(0f, -offset), new Vector3(1f, scaleFactorWithOneActiveCorner, 1f));
				}
				else if (outRB.activeInHierarchy || innerRB.activeInHierarchy) {
					SetBorderLine(right, new Vector3(0f, offset), new Vector3(1f, scaleFactorWithOneActiveCorner, 1f));
				}
			}
			if (b) {
				if (!outRB.activeInHierarchy || !outLB.activeInHierarchy) {
					bottom.SetActive(true);
				}
				if (outRB.activeInHierarchy || innerRB.activeInHierarchy) {
					SetBorderLine(bottom, new Vector3(-offset, 0f), new Vector3(scaleFactorWithOneActiveCorner, 1f, 1f));
				}
				else if (outLB.activeInHierarchy || innerLB.activeInHierarchy) {
					SetBorderLine(bottom, new Vector3(offset, 0f), new Vector3(scaleFactorWithOneActiveCorner, 1f, 1f));
				}
			}
		}

		/// <summary>
		/// The offset is added to localPosition, so it accumulates on each call, while the scale is
		/// overwritten.
		/// </summary>
		private void SetBorderLine(GameObject border, Vector3 positionOffset, Vector3 scale) {
			border.transform.localPosition += positionOffset;
			border.transform.localScale = scale;
		}
	}
}
