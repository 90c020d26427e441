/*
 * Shifts by a fixed offset vector. It can produce this as a standalone matrix or translate an
 * existing matrix in place, and the offset never changes after construction.
 */
using App.Geometry4;
using Drawing.Transforms.Operations;
using Geometry.Vectors;

namespace Drawing.Transforms.Translation
{
	public class TranslationOperation : TransformOperation
	{
		private readonly Vector2D _translation;

//--------------------------------------------------------------------------------------------------------------------
		public TranslationOperation(in Vector2D translation)
		{
			_translation = translation;
		}

		/// <summary>
		/// Builds the offset vector from separate x and y components.
		/// </summary>
		public TranslationOperation(double x, double y)
		{
			_translation = new Vector2D(x, y);
		}
//--------------------------------------------------------------------------------------------------------------------
		public override AffineMatrix CreateMatrix()
		{
			return AffineMatrix.CreateTranslation(in _translation);
		}

		/// <summary>
		/// Mutates the passed matrix; TransformStack invokes this on its rebuilt matrix in list
		/// order.
		/// </summary>
		public override void ApplyTo(AffineMatrix matrix)
		{
			matrix.Translate(in _translation);
		}
	}
}
