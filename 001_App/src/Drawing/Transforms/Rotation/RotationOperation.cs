/*
 * Rotates by a fixed angle around a fixed center point. It can produce this as a standalone matrix
 * or fold it into an existing matrix in place.
 */
using App.Geometry4;
using Drawing.Transforms.Operations;
using Geometry5;

namespace Drawing.Transforms.Rotation
{
	public class RotationOperation : TransformOperation
	{
		/// <summary>
		/// Its type alone makes TransformStack.HasRotation true, whatever the angle.
		/// </summary>
		private readonly PointD _center;
		private readonly double _angle;

//--------------------------------------------------------------------------------------------------------------------
		public RotationOperation(double angle, PointD center)
		{
			_angle = angle;
			_center = center;
		}
//--------------------------------------------------------------------------------------------------------------------
		public override AffineMatrix CreateMatrix()
		{
			return AffineMatrix.CreateRotationAround(_angle, in _center);
		}

		public override void ApplyTo(AffineMatrix matrix)
		{
			matrix.RotateAt(_angle, in _center);
		}
	}
}
