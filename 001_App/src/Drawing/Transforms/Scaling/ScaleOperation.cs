/*
 * Scales by a fixed per-axis factor vector. It can produce this as its own matrix or scale an
 * existing matrix in place, and the vector is stored at construction and never changes.
 */
using App.Geometry4;
using Drawing.Transforms.Operations;
using Geometry.Vectors;

namespace Drawing.Transforms.Scaling
{
	public class ScaleOperation : TransformOperation
	{
		private readonly Vector2D _scale;

//--------------------------------------------------------------------------------------------------------------------
		public ScaleOperation(in Vector2D scale)
		{
			_scale = scale;
		}
//--------------------------------------------------------------------------------------------------------------------
		public override AffineMatrix CreateMatrix()
		{
			return AffineMatrix.CreateScale(in _scale);
		}

		/// <summary>
		/// Mutates the matrix it is given; TransformStack calls this on its freshly built matrix
		/// for each operation in list order.
		/// </summary>
		public override void ApplyTo(AffineMatrix matrix)
		{
			matrix.Scale(in _scale);
		}
	}
}
