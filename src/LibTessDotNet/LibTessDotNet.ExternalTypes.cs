using UnityEngine;

namespace LibTessDotNet {
	/// <summary>
	/// Data is caller-owned payload that travels with the vertex through tessellation.
	/// </summary>
	public struct ContourVertex {
		public Vec3 Position;
		public object Data;
	}

	/// <summary>
	/// Returns data for a vertex created where edges meet. Each weight pairs with the data entry at
	/// the same index.
	/// </summary>
	public delegate object CombineCallback( Vec3 position, object[] data, float[] weights );

	public enum WindingRule {

		/// <summary>
		/// Odd number of contours
		/// </summary>
		EvenOdd,

		/// <summary>
		/// Non-zero number of contours
		/// </summary>
		NonZero,

		/// <summary>
		/// More than zero contours
		/// </summary>
		Positive,

		/// <summary>
		/// Less than zero contours
		/// </summary>
		Negative,

		/// <summary>
		/// More than equal to 2 contours
		/// </summary>
		AbsGeqTwo

	}

	public enum ContourOrientation {
		Original,
		Clockwise,
		CounterClockwise
	}

	public enum ElementType {
		Polygons,
		ConnectedPolygons,
		BoundaryContours
	}

}
