/*
 * Defines the common contract for one transform step: building its own matrix, or folding itself
 * into an existing matrix.
 */
using App.Geometry4;

namespace Drawing.Transforms.Operations
{
	public abstract class TransformOperation
	{
		protected TransformOperation()
		{
		}
//--------------------------------------------------------------------------------------------------------------------
		public abstract AffineMatrix CreateMatrix();

		public abstract void ApplyTo(AffineMatrix matrix);
	}
}
