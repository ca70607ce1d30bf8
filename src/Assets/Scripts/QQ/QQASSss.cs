/*
 * Keeps the three most recent points in a static list. Once three are present, it computes the
 * circle through them in the XY plane and logs its centre and radius.
 */
using UnityEngine
	;
using System
	;
using System.Collections.Generic
	;
using System.Linq
	;
using System.Text
	;
class ssss
{
	public class Compute
	{

		public static List<Vector3> list = new List<Vector3> ();

		public static void Add (Vector3 v3)
		{
			// Sliding window: the oldest point is dropped before adding, so from the third call
			// on, every Add computes and logs.
			if (list.Count == 3) {
				list.RemoveAt (0);
			}

			list.Add (v3);
			if (list.Count == 3) {
				double r;
				Vector3 v = tcircle (list [0], list [1], list [2], out r);
				Debug.Log (string.Format ("坐标{0}，臂长{1}", v.ToString (), r));

			}
		}

		/// <summary>
		/// 由三个点画圆
		/// </summary>
		/// <param name="radius">三点确定的圆的半径</param>
		static Vector3 tcircle (Vector3 pt1, Vector3 pt2, Vector3 pt3, out double radius)
		{

			double x1 = pt1.x;
			double x2 = pt2.x;
			double x3 = pt3.x;
			double y1 = pt1.y;
			double y2 = pt2.y;
			double y3 = pt3.y;
			// Subtracting the circle equations gives the linear system a·x0 + b·y0 = e and c·x0 +
			// d·y0 = f, which is solved by Cramer's rule. For (0,0), (2,0), (0,2) this gives
			// centre (1,1) and radius √2. The z values are ignored.
			double a = x1 - x2;
			double b = y1 - y2;
			double c = x1 - x3;
			double d = y1 - y3;
			double e = ((x1 * x1 - x2 * x2) + (y1 * y1 - y2 * y2)) / 2.0;
			double f = ((x1 * x1 - x3 * x3) + (y1 * y1 - y3 * y3)) / 2.0;
			double det = b * c - a * d;
			// A near-zero determinant means the points are collinear; the method then returns the
			// origin with radius -1.
			if (Math.Abs(det) < 0.00001) {
				radius = -1;
				return new Vector3 (0, 0);
			}

			double x0 = -(d * e - b * f) / det;
			double y0 = -(a * f - c * e) / det;
			radius = Math.Sqrt (Math.Pow (x1 - x0, 2) + Math.Pow (y1 - y0, 2));
			return new Vector3 ((float)x0, (float)y0);
		}
	}
}
