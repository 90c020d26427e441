using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Geometry.Vectors;
using Geometry4;
using Geometry5;
using Resources3;
using SharpDX.Mathematics.Interop;

namespace App.Geometry4 {
	/// <summary>
	/// Two-dimensional affine transformation matrix.
	/// </summary>
	/// <remarks>
	/// <para>
	/// The matrix holds the coefficients M11, M12, M21, M22 and the translation
	/// factors M31 and M32, in the same layout as the System::Drawing::Drawing2D::Matrix class.
	/// </para>
	/// <para>
	/// The default constructor creates an identity matrix.
	/// </para>
	/// </remarks>
	public partial class AffineMatrix : IEquatable<AffineMatrix> {
		private double m11;
		private double m12;
		private double m21;
		private double m22;
		private double m31;
		private double m32;

		private static readonly AffineMatrix identity;

		/// <summary>
		/// Static constructor.
		/// </summary>
		static AffineMatrix() {
			// One shared instance backs GetIdentity. The class has in-place mutators (Translate,
			// Invert, AppendMatrix and others), so whoever receives this instance must not mutate
			// it, or every later GetIdentity caller sees the changed values.
			AffineMatrix.identity = new AffineMatrix(
					1.0, 0.0,
					0.0, 1.0,
					0.0, 0.0);
		}

		/// <summary>
		/// Creates an identity matrix.
		/// </summary>
		public AffineMatrix() : this(1.0, 0.0, 0.0, 1.0, 0.0, 0.0) {
		}

		/// <summary>
		/// <see cref="AffineMatrix"/> constructor.
		/// </summary>
		/// <param name="m11"> The m11 coefficient of the matrix. </param>
		/// <param name="m12"> The m12 coefficient of the matrix. </param>
		/// <param name="m21"> The m21 coefficient of the matrix. </param>
		/// <param name="m22"> The m22 coefficient of the matrix. </param>
		/// <param name="offsetX"> The x offset coefficient of the matrix. </param>
		/// <param name="offsetY"> The y offset coefficient of the matrix. </param>
		public AffineMatrix(double m11, double m12, double m21, double m22, double offsetX, double offsetY) {
			this.m11 = m11;
			this.m12 = m12;
			this.m21 = m21;
			this.m22 = m22;
			this.m31 = offsetX;
			this.m32 = offsetY;
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		/// <param name="other"> The matrix to copy. </param>
		public AffineMatrix(AffineMatrix other) : this(other.m11, other.m12, other.m21, other.m22, other.m31, other.m32) {
		}

		/// <summary>
		/// Returns the horizontal scaling factor.
		/// </summary>
		public double GetM11() {
			return this.m11;
		}

		/// <summary>
		/// Returns the horizontal shearing factor.
		/// </summary>
		public double GetM12() {
			return this.m12;
		}

		/// <summary>
		/// Returns the vertical shearing factor.
		/// </summary>
		public double GetM21() {
			return this.m21;
		}

		/// <summary>
		/// Returns the vertical scaling factor.
		/// </summary>
		public double GetM22() {
			return this.m22;
		}

		/// <summary>
		/// Returns the horizontal translation factor.
		/// </summary>
		public double GetM31() {
			return this.m31;
		}

		/// <summary>
		/// Returns the vertical translation factor.
		/// </summary>
		public double GetM32() {
			return this.m32;
		}

		/// <summary>
		/// Returns the shared identity matrix.
		/// </summary>
		public static AffineMatrix GetIdentity() {
			return AffineMatrix.identity;
		}

		/// <summary>
		/// Returns true if the current matrix is an identity matrix. An identity
		/// matrix has no rotation, scaling, shear or translation associated
		/// with it.
		/// </summary>
		public bool IsIdentity() {
			// The test is an exact comparison with no tolerance. This is why CreateRotationAround
			// snaps near-axis angles to exact values.
			return this.m11 == 1.0 && this.m22 == 1.0 && this.m12 == 0.0 && this.m21 == 0.0 && this.m31 == 0.0 && this.m32 == 0.0;
		}

		/// <summary>
		/// Returns a matrix that translates coordinates by the given <see cref="Vector2D"/>.
		/// </summary>
		/// <param name="translation"> The <see cref="Vector2D"/> with which to create the translation matrix. </param>
		/// <returns> A matrix that translates coordinates by the given <see cref="Vector2D"/>. </returns>
		public static AffineMatrix CreateTranslation(in Vector2D translation) {
			return new AffineMatrix(1.0, 0.0, 0.0, 1.0, translation.GetX(), translation.GetY());
		}

		/// <summary>
		/// Returns a matrix that scales coordinates by the given <see cref="Vector2D"/>.
		/// </summary>
		/// <param name="scaleVector"> The <see cref="Vector2D"/> with which to create the scaling matrix. </param>
		/// <returns> A matrix that scales coordinates by the given <see cref="Vector2D"/>. </returns>
		public static AffineMatrix CreateScale(in Vector2D scaleVector) {
			return new AffineMatrix(scaleVector.GetX(), 0.0, 0.0, scaleVector.GetY(), 0.0, 0.0);
		}

		/// <summary>
		/// Returns a matrix that scales coordinates by the given <see cref="Vector2D"/> around a center point.
		/// </summary>
		/// <param name="scaleVector"> The <see cref="Vector2D"/> with which to create the scaling matrix. </param>
		/// <param name="centerPoint"> The center coordinates of the scaling bounds. </param>
		/// <returns> A matrix that scales coordinates by the given <see cref="Vector2D"/>. </returns>
		public static AffineMatrix CreateScaleAround(in Vector2D scaleVector, in PointD centerPoint) {
			// The offset c·(1 - s) keeps the center point fixed. Example: center (10,20) with
			// scale (2,3) gives offsets (-10,-40), and (10,20) maps to (20 - 10, 60 - 40) =
			// (10,20).
			return new AffineMatrix(scaleVector.GetX(), 0.0, 0.0, scaleVector.GetY(), centerPoint.X * (1.0 - scaleVector.GetX()), centerPoint.Y * (1.0 - scaleVector.GetY()));
		}

		/// <summary>
		/// Returns a matrix that scales by the given scale factor.
		/// </summary>
		/// <param name="scaleFactor"> The single scale factor used for scaling width and height. </param>
		/// <returns> A matrix that scales by the given scale factors. </returns>
		/// <remarks>
		/// Although this method takes a single scale factor, it equates to
		/// a corresponding Vector2(scaleFactor, scaleFactor) when creating the matrix.
		/// </remarks>
		public static AffineMatrix CreateUniformScale(double scaleFactor) {
			return new AffineMatrix(scaleFactor, 0.0, 0.0, scaleFactor, 0.0, 0.0);
		}

		/// <summary>
		/// Returns a matrix that scales by the given scale factor.
		/// </summary>
		/// <param name="scaleFactor"> The single scale factor used for scaling width and height. </param>
		/// <param name="centerPoint"> The center coordinates of the scaling bounds. </param>
		/// <returns> A matrix that scales by the given scale factors. </returns>
		/// <remarks>
		/// Although this method takes a single scale factor, it equates to
		/// a corresponding Vector2(scaleFactor, scaleFactor) when creating the matrix.
		/// </remarks>
		public static AffineMatrix CreateUniformScaleAround(double scaleFactor, in PointD centerPoint) {
			// Same fixed-center rule as CreateScaleAround, with one factor for both axes. Example:
			// factor 0.5 around (4,8) gives offsets (2,4), and (4,8) maps to (2 + 2, 4 + 4) =
			// (4,8).
			return new AffineMatrix(scaleFactor, 0.0, 0.0, scaleFactor, centerPoint.X * (1.0 - scaleFactor), centerPoint.Y * (1.0 - scaleFactor));
		}
		
		/// <summary>
		/// Returns a matrix that rotates coordinates by the given angle.
		/// </summary>
		/// <param name="angle"> The angle given in radians. </param>
		/// <param name="centerPoint"> The center coordinates of the rotation bounds. </param>
		/// <returns> A matrix that rotates coordinates by the given angle. </returns>
		public static AffineMatrix CreateRotationAround(double angle, in PointD centerPoint) {
			double wrappedAngle;
			double x, y, cos, sin;

			// The wrapped angle is used only to pick a snapping band. Outside the bands, cos and
			// sin are taken from the unwrapped angle, which gives the same values up to rounding.
			wrappedAngle = AngleMath.WrapToPi(angle);

			// Exact values for steps of 90 degrees.
			if (wrappedAngle > -1.7453292519943296e-05 && wrappedAngle < 1.7453292519943296e-05) {
				cos = 1.0;
				sin = 0.0;
			} else if (wrappedAngle > 1.5707788735023767 && wrappedAngle < 1.5708137800874165) {
				cos = 0.0;
				sin = 1.0;
			} else if (wrappedAngle < -3.141575200297273 || wrappedAngle > 3.141575200297273) {
				cos = -1.0;
				sin = 0.0;
			} else if (wrappedAngle > -1.5708137800874165 && wrappedAngle < -1.5707788735023767) {
				cos = 0.0;
				sin = -1.0;
			} else {
				cos = Math.Cos(angle);
				sin = Math.Sin(angle);
			}

			// The offset keeps the center fixed. Example: center (1,0) at 90° gives cos 0 and sin
			// 1, so x = 1 and y = -1. The point (1,0) maps to (0·1 + 0·(-1) + 1, 1·1 + 0 - 1) =
			// (1,0), and (2,0) maps to (1,1).
			x = centerPoint.X * (1.0 - cos) + centerPoint.Y * sin;
			y = centerPoint.Y * (1.0 - cos) - centerPoint.X * sin;

			// The layout (cos, sin, -sin, cos) with the row-vector mapping in TransformPoint turns
			// positive angles from +X toward +Y.
			return new AffineMatrix(cos, sin, -sin, cos, x, y);
		}

		/// <summary>
		/// Returns the <see cref="Vector2D"/> factors for horizontal and vertical translation.
		/// </summary>
		public Vector2D GetTranslation() {
			return new Vector2D(this.m31, this.m32);
		}

		/// <summary>
		/// Inplace translates the coordinates of this matrix by the given <see cref="Vector2D"/>.
		/// </summary>
		/// <param name="translation"> The <see cref="Vector2D"/> by which to translate the matrix. </param>
		public void Translate(in Vector2D translation) {
			// Appending makes the translation act after the existing transform, in the coordinate
			// space the existing transform maps into.
			AffineMatrix matrix = AffineMatrix.CreateTranslation(translation);

			this.AppendMatrix(matrix);
		}

		/// <summary>
		/// Inplace scales the coordinates of this matrix by the given <see cref="Vector2D"/>.
		/// </summary>
		/// <param name="scaleVector"> The <see cref="Vector2D"/> by which to scale the matrix. </param>
		public void Scale(in Vector2D scaleVector) {
			AffineMatrix matrix = AffineMatrix.CreateScale(scaleVector);

			this.AppendMatrix(matrix);
		}

		/// <summary>
		/// Inplace rotates the coordinates of this matrix by the given angle.
		/// </summary>
		/// <param name="angle"> The angle given in radians. </param>
		/// <param name="centerPoint"> The center coordinates of the rotation bounds. </param>
		public void RotateAt(double angle, in PointD centerPoint) {
			AffineMatrix matrix = AffineMatrix.CreateRotationAround(angle, centerPoint);

			this.AppendMatrix(matrix);
		}

		/// <summary>
		/// Inplace translates the coordinates of this matrix by the given <see cref="Vector2D"/>, applied before this matrix.
		/// </summary>
		/// <param name="translation"> The <see cref="Vector2D"/> by which to translate the matrix. </param>
		public void TranslatePrepend(in Vector2D translation) {
			// Prepending makes the translation act before the existing transform, so the existing
			// scale and rotation also apply to the translation vector.
			AffineMatrix matrix = AffineMatrix.CreateTranslation(translation);

			this.PrependMatrix(matrix);
		}

		/// <summary>
		/// Inplace scales the coordinates of this matrix by the given <see cref="Vector2D"/>, applied before this matrix.
		/// </summary>
		/// <param name="scaleVector"> The <see cref="Vector2D"/> by which to scale the matrix. </param>
		public void ScalePrepend(in Vector2D scaleVector) {
			AffineMatrix matrix = AffineMatrix.CreateScale(scaleVector);

			this.PrependMatrix(matrix);
		}

		/// <summary>
		/// Inplace rotates the coordinates of this matrix by the given angle, applied before this matrix.
		/// </summary>
		/// <param name="angle"> The angle given in radians. </param>
		/// <param name="centerPoint"> The center coordinates of the rotation bounds. </param>
		public void RotatePrepend(double angle, in PointD centerPoint) {
			AffineMatrix matrix = AffineMatrix.CreateRotationAround(angle, centerPoint);

			this.PrependMatrix(matrix);
		}

		/// <summary>
		/// Apply this matrix on the given point.
		/// </summary>
		/// <param name="point"> A PointD. </param>
		/// <returns> The transformed PointD. </returns>
		public PointD TransformPoint(in PointD point) {
			// The point is treated as a row vector [x y 1] multiplied by the matrix. That is why
			// m21 multiplies y for the new x, and why the translation m31/m32 is added last.
			// AppendMatrix, PrependMatrix and Multiply all rely on this convention.
			double x = point.X * this.m11 + point.Y * this.m21 + this.m31;
			double y = point.X * this.m12 + point.Y * this.m22 + this.m32;

			return new PointD(x, y);
		}

		/// <summary>
		/// Apply this matrix on the given array of points.
		/// </summary>
		/// <param name="points"> A PointD array. </param>
		/// <returns> An array of PointD. </returns>
		public PointD[] TransformPoints(PointD[] points) {
			int length = points.Length;
			PointD[] pointsPrime = new PointD[length];
			PointD pointPrime;

			for (int i = 0; i < length; i++) {
				pointPrime = this.TransformPoint(points[i]);
				pointsPrime[i] = pointPrime;
			}

			return pointsPrime;
		}

		/// <summary>
		/// Calculate the determinant of the matrix.
		/// </summary>
		/// <returns> The determinant of the matrix. </returns>
		public double Determinant() {
			return (this.m11 * this.m22) - (this.m21 * this.m12);
		}

		/// <summary>
		/// Inverts the matrix in-place.
		/// </summary>
		/// <exception cref="InvalidOperationException"> If this matrix is not invertible. </exception>
		public void Invert() {
			double invDet, determinant;
			double newM11, newM12, newM21, newM22, newM31, newM32;

			determinant = this.Determinant();

			// The inverse exists only for a nonzero determinant. Anything below Double.Epsilon in
			// magnitude, meaning 0 or -0, throws. Nothing is written to the fields before the
			// throw, so the matrix is left unchanged.
			if (Math.Abs(determinant) < Double.Epsilon) {
				throw new InvalidOperationException(ResourceStrings.GetString(146996));
			}

			invDet = 1.0 / determinant;

			newM11 = this.m22 * invDet;
			newM12 = -this.m12 * invDet;
			newM21 = -this.m21 * invDet;
			newM22 = this.m11 * invDet;
			// The inverse translation is the original offset pushed through the inverse linear
			// part and negated. Example: a pure translation (5,7) has determinant 1 and gives m31
			// = (0·7 - 5·1) = -5 and m32 = (5·0 - 1·7) = -7.
			newM31 = (this.m21 * this.m32 - this.m31 * this.m22) * invDet;
			newM32 = (this.m31 * this.m12 - this.m11 * this.m32) * invDet;

			// All six values are computed before any field is assigned, because each formula reads
			// several of the original fields.
			this.m11 = newM11;
			this.m12 = newM12;
			this.m21 = newM21;
			this.m22 = newM22;
			this.m31 = newM31;
			this.m32 = newM32;
		}

		/// <summary>
		/// Returns an inverted copy of this <see cref="AffineMatrix"/>.
		/// </summary>
		public AffineMatrix Inverted() {
			// The copy is inverted, so this instance keeps its values. The method throws the same
			// InvalidOperationException as Invert when the determinant is zero.
			AffineMatrix inverse = new AffineMatrix(this);

			inverse.Invert();

			return inverse;
		}

		/// <summary>
		/// Tries to invert the given matrix; on failure the result holds NaN values.
		/// </summary>
		public static bool TryInvert(object matrix, out AffineMatrix result) {
			// A non-AffineMatrix argument throws InvalidCastException here rather than returning
			// false.
			AffineMatrix source = (AffineMatrix)matrix;
			double determinant = source.m11 * source.m22 - source.m21 * source.m12;

			if (Math.Abs(determinant) < Double.Epsilon) {
				// The result is all NaN on failure, and NaN never compares equal with ==. Equals
				// therefore reports this result as unequal to every matrix, including itself.
				result = new AffineMatrix(Double.NaN, Double.NaN, Double.NaN, Double.NaN, Double.NaN, Double.NaN);

				return false;
			}

			double invDet = 1.0 / determinant;

			result = new AffineMatrix(
					source.m22 * invDet,
					-source.m12 * invDet,
					-source.m21 * invDet,
					source.m11 * invDet,
					(source.m21 * source.m32 - source.m31 * source.m22) * invDet,
					(source.m31 * source.m12 - source.m11 * source.m32) * invDet);

			return true;
		}

		/// <summary>
		/// Appends a matrix to this matrix.
		/// </summary>
		/// <remarks>
		/// The transformation of this matrix is applied first, and the transformation
		/// of the given matrix is applied second.
		/// </remarks>
		/// <param name="matrixB"> The <see cref="AffineMatrix"/> to append. </param>
		public void AppendMatrix(AffineMatrix matrixB) {
			// In the row-vector convention, this × B applies this first and B second. The new
			// values are computed into locals before any field is written, because the later rows
			// still read the old m11..m22.
			double newM11 = (this.m11 * matrixB.m11) + (this.m12 * matrixB.m21);
			double newM12 = (this.m11 * matrixB.m12) + (this.m12 * matrixB.m22);

			double newM21 = (this.m21 * matrixB.m11) + (this.m22 * matrixB.m21);
			double newM22 = (this.m21 * matrixB.m12) + (this.m22 * matrixB.m22);

			// The translation row is multiplied through B's linear part and then B's own offset is
			// added. A translation that came first is therefore scaled and rotated by B.
			double newM31 = (this.m31 * matrixB.m11) + (this.m32 * matrixB.m21) + matrixB.m31;
			double newM32 = (this.m31 * matrixB.m12) + (this.m32 * matrixB.m22) + matrixB.m32;

			this.m11 = newM11;
			this.m12 = newM12;
			this.m21 = newM21;
			this.m22 = newM22;
			this.m31 = newM31;
			this.m32 = newM32;
		}

		/// <summary>
		/// Prepends a matrix to this matrix.
		/// </summary>
		/// <remarks>
		/// The transformation of the given matrix is applied first, and the transformation
		/// of this matrix is applied second.
		/// </remarks>
		/// <param name="matrixA"> The <see cref="AffineMatrix"/> to prepend. </param>
		public void PrependMatrix(AffineMatrix matrixA) {
			// This computes A × this, so A applies first. Composing two transforms in the other
			// order generally gives a different matrix, since the product is not commutative.
			double newM11 = (matrixA.m11 * this.m11) + (matrixA.m12 * this.m21);
			double newM12 = (matrixA.m11 * this.m12) + (matrixA.m12 * this.m22);

			double newM21 = (matrixA.m21 * this.m11) + (matrixA.m22 * this.m21);
			double newM22 = (matrixA.m21 * this.m12) + (matrixA.m22 * this.m22);

			// Only A's offset passes through this matrix's linear part. This matrix's own offset
			// is added unchanged.
			double newM31 = (matrixA.m31 * this.m11) + (matrixA.m32 * this.m21) + this.m31;
			double newM32 = (matrixA.m31 * this.m12) + (matrixA.m32 * this.m22) + this.m32;

			this.m11 = newM11;
			this.m12 = newM12;
			this.m21 = newM21;
			this.m22 = newM22;
			this.m31 = newM31;
			this.m32 = newM32;
		}

		/// <summary>
		/// Negates a matrix.
		/// </summary>
		/// <param name="matrix"> The <see cref="AffineMatrix"/> to negate. </param>
		public static AffineMatrix Negate(object matrix) {
			// Like Add, Subtract, Multiply and MultiplyScalar, this takes object and casts. Any
			// other type throws InvalidCastException.
			return new AffineMatrix(-((AffineMatrix)matrix).m11, -((AffineMatrix)matrix).m12, -((AffineMatrix)matrix).m21, -((AffineMatrix)matrix).m22, -((AffineMatrix)matrix).m31, -((AffineMatrix)matrix).m32);
		}

		/// <summary>
		/// Adds two matrices to each other.
		/// </summary>
		public static AffineMatrix Add(object leftMatrix, object rightMatrix) {
			return new AffineMatrix(((AffineMatrix)leftMatrix).m11 + ((AffineMatrix)rightMatrix).m11, ((AffineMatrix)leftMatrix).m12 + ((AffineMatrix)rightMatrix).m12, ((AffineMatrix)leftMatrix).m21 + ((AffineMatrix)rightMatrix).m21, ((AffineMatrix)leftMatrix).m22 + ((AffineMatrix)rightMatrix).m22, ((AffineMatrix)leftMatrix).m31 + ((AffineMatrix)rightMatrix).m31, ((AffineMatrix)leftMatrix).m32 + ((AffineMatrix)rightMatrix).m32);
		}

		/// <summary>
		/// Subtracts two matrices from each other.
		/// </summary>
		public static AffineMatrix Subtract(object leftMatrix, object rightMatrix) {
			return new AffineMatrix(((AffineMatrix)leftMatrix).m11 - ((AffineMatrix)rightMatrix).m11, ((AffineMatrix)leftMatrix).m12 - ((AffineMatrix)rightMatrix).m12, ((AffineMatrix)leftMatrix).m21 - ((AffineMatrix)rightMatrix).m21, ((AffineMatrix)leftMatrix).m22 - ((AffineMatrix)rightMatrix).m22, ((AffineMatrix)leftMatrix).m31 - ((AffineMatrix)rightMatrix).m31, ((AffineMatrix)leftMatrix).m32 - ((AffineMatrix)rightMatrix).m32);
		}

		/// <summary>
		/// Multiplies two matrices together.
		/// See <see cref="AppendMatrix(AffineMatrix)"/> for the implementation logic.
		/// </summary>
		public static AffineMatrix Multiply(object matrixA, object matrixB) {
			// This is the same product as AppendMatrix, leftMatrix × rightMatrix, so the *
			// operator applies the left operand first and the right operand second.
			return new AffineMatrix(
					((AffineMatrix)matrixA).m11 * ((AffineMatrix)matrixB).m11 + ((AffineMatrix)matrixA).m12 * ((AffineMatrix)matrixB).m21,
					((AffineMatrix)matrixA).m11 * ((AffineMatrix)matrixB).m12 + ((AffineMatrix)matrixA).m12 * ((AffineMatrix)matrixB).m22,

					((AffineMatrix)matrixA).m21 * ((AffineMatrix)matrixB).m11 + ((AffineMatrix)matrixA).m22 * ((AffineMatrix)matrixB).m21,
					((AffineMatrix)matrixA).m21 * ((AffineMatrix)matrixB).m12 + ((AffineMatrix)matrixA).m22 * ((AffineMatrix)matrixB).m22,

					((AffineMatrix)matrixA).m31 * ((AffineMatrix)matrixB).m11 + ((AffineMatrix)matrixA).m32 * ((AffineMatrix)matrixB).m21 + ((AffineMatrix)matrixB).m31,
					((AffineMatrix)matrixA).m31 * ((AffineMatrix)matrixB).m12 + ((AffineMatrix)matrixA).m32 * ((AffineMatrix)matrixB).m22 + ((AffineMatrix)matrixB).m32);
		}

		/// <summary>
		/// Multiplies a matrix equally in all dimensions.
		/// </summary>
		public static AffineMatrix MultiplyScalar(object matrix, double scaleFactor) {
			// The translation row is scaled too, so the result is all six values times the factor,
			// not a scale transform.
			return new AffineMatrix(((AffineMatrix)matrix).m11 * scaleFactor, ((AffineMatrix)matrix).m12 * scaleFactor, ((AffineMatrix)matrix).m21 * scaleFactor, ((AffineMatrix)matrix).m22 * scaleFactor, ((AffineMatrix)matrix).m31 * scaleFactor, ((AffineMatrix)matrix).m32 * scaleFactor);
		}

		#region operator overloads

		/// <summary>
		/// Negates a matrix.
		/// </summary>
		/// <param name="matrix"> The <see cref="AffineMatrix"/> to negate. </param>
		public static AffineMatrix operator -(AffineMatrix matrix) {
			return AffineMatrix.Negate(matrix);
		}

		/// <summary>
		/// Adds two matrices together.
		/// </summary>
		/// <param name="leftMatrix"> <see cref="AffineMatrix"/> to add. </param>
		/// <param name="rightMatrix"> <see cref="AffineMatrix"/> to add. </param>
		/// <returns> The sum of the two matrices, which is equal to adding corresponding components of each matrix together. </returns>
		public static AffineMatrix operator +(AffineMatrix leftMatrix, AffineMatrix rightMatrix) {
			return AffineMatrix.Add(leftMatrix, rightMatrix);
		}

		/// <summary>
		/// Subtracts one matrix from another.
		/// </summary>
		/// <param name="leftMatrix"> Left hand side of the subtraction operation. </param>
		/// <param name="rightMatrix"> Right hand side of the subtraction operation. </param>
		/// <returns> <see cref="AffineMatrix"/> equivalent of rightMatrix subtracted from leftMatrix. </returns>
		public static AffineMatrix operator -(AffineMatrix leftMatrix, AffineMatrix rightMatrix) {
			return AffineMatrix.Subtract(leftMatrix, rightMatrix);
		}

		/// <summary>
		/// Multiplies two matrices together, c = axb.
		/// </summary>
		/// <param name="leftMatrix"> Amatrix in the multiplication operation. </param>
		/// <param name="rightMatrix"> Bmatrix in the multiplication operation. </param>
		/// <returns> Amatrix x Bmatrix in the form of a new <see cref="AffineMatrix"/>. </returns>
		public static AffineMatrix operator *(AffineMatrix leftMatrix, AffineMatrix rightMatrix) {
			return AffineMatrix.Multiply(leftMatrix, rightMatrix);
		}

		/// <summary>
		/// Multiplies each element of a matrix by a scale factor.
		/// </summary>
		/// <param name="matrix"> A <see cref="AffineMatrix"/> object which is the source of our element operands. </param>
		/// <param name="scaleFactor"> A double that describes the other set of operands for our operation. </param>
		/// <returns> A new <see cref="AffineMatrix"/> object with the result of the multiplication operation. </returns>
		public static AffineMatrix operator *(AffineMatrix matrix, double scaleFactor) {
			return AffineMatrix.MultiplyScalar(matrix, scaleFactor);
		}

		#endregion

		/// <summary>
		/// Determines whether the specified <see cref="AffineMatrix"/> is equal to this instance.
		/// </summary>
		/// <param name="other"> The <see cref="AffineMatrix"/> to compare with the current <see cref="AffineMatrix"/>. </param>
		public bool Equals(AffineMatrix other) {
			// Comparison is exact on all six doubles with no tolerance. Matrices built through
			// different call orders can differ in the last bits and compare unequal.
			if (this.m11 == other.m11 && this.m12 == other.m12 && this.m21 == other.m21 && this.m22 == other.m22 && this.m31 == other.m31) {
				return this.m32 == other.m32;
			}

			return false;
		}

		/// <summary>
		/// Determines whether the specified <see cref="object"/> is equal to this instance.
		/// </summary>
		/// <param name="value">The <see cref="object"/> to compare with the current <see cref="AffineMatrix"/>.</param>
		public override bool Equals(object value) {
			if (value is AffineMatrix valueType) {
				return this.Equals(valueType);
			}

			return false;
		}

		/// <summary>
		/// Returns a <see cref="string"/> that represents this matrix.
		/// </summary>
		public override string ToString() {
			return String.Format(ResourceStrings.GetString(147050), this.m11, this.m12, this.m21, this.m22, this.m31, this.m32);
		}

		/// <summary>
		/// Gets the hash code of this instance.
		/// </summary>
		public override int GetHashCode() {
			unchecked {
				// The six hashes are summed under unchecked, so overflow wraps instead of
				// throwing. Matrices that Equals reports equal with matching bits hash the same.
				return this.m11.GetHashCode() + this.m12.GetHashCode() + this.m21.GetHashCode() + this.m22.GetHashCode() + this.m31.GetHashCode() + this.m32.GetHashCode();
			}
		}
	}
}

namespace App.Drawing.Interop {
	internal abstract class MatrixInterop {
		/// <summary>
		/// Returns a <see cref="RawMatrix3x2"/> that is equivalent to the given <see cref="Matrix"/>.
		/// </summary>
		/// <param name="matrix"> A <see cref="Matrix"/> object to transform. </param>
		/// <returns> A <see cref="RawMatrix3x2"/> object which is effectively a copy of matrix. </returns>
		public static RawMatrix3x2 ToRawMatrix(object matrix) {
			RawMatrix3x2 target = default(RawMatrix3x2);

			// Elements returns the GDI+ values in the order m11, m12, m21, m22, dx, dy. This is
			// the same order as RawMatrix3x2's M11..M32, so the indices map one to one.
			target.M11 = ((Matrix)matrix).Elements[0];
			target.M12 = ((Matrix)matrix).Elements[1];
			target.M21 = ((Matrix)matrix).Elements[2];
			target.M22 = ((Matrix)matrix).Elements[3];
			target.M31 = ((Matrix)matrix).Elements[4];
			target.M32 = ((Matrix)matrix).Elements[5];

			return target;
		}

		/// <summary>
		/// Returns a <see cref="Matrix"/> that is equivalent to the given <see cref="RawMatrix3x2"/>.
		/// </summary>
		/// <param name="matrix"> A <see cref="RawMatrix3x2"/> object to transform. </param>
		/// <returns> A <see cref="Matrix"/> object which is effectively a copy of matrix. </returns>
		public static Matrix ToDrawingMatrix(RawMatrix3x2 matrix) {
			// Both types use the same row-vector layout, so the six values pass through without
			// transposing.
			return new Matrix(matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.M31, matrix.M32);
		}

		/// <summary>
		/// Creates a <see cref="RawMatrix3x2"/> that scales, optionally rotates around a center point, and then translates.
		/// </summary>
		/// <param name="scaleX">The horizontal scale factor.</param>
		/// <param name="scaleY">The vertical scale factor.</param>
		/// <param name="rotation">The rotation angle in degrees, applied only when a center point is given.</param>
		/// <param name="centerPoint">The center of the rotation.</param>
		/// <param name="translationX">The horizontal translation.</param>
		/// <param name="translationY">The vertical translation.</param>
		public static RawMatrix3x2 CreateMatrix(float scaleX, float scaleY, float rotation, System.Nullable<PointF> centerPoint, float translationX, float translationY) {
			using (System.Drawing.Drawing2D.Matrix matrix = new System.Drawing.Drawing2D.Matrix()) {
				// With MatrixOrder.Append, each step applies after the previous one: scale first,
				// then the rotation about the center, then the translation.
				matrix.Scale(scaleX, scaleY, MatrixOrder.Append);

				// Without a center point, the rotation argument is ignored entirely and the result
				// has no rotation.
				if (centerPoint != null) {
					// GDI+ RotateAt takes degrees, unlike AffineMatrix.CreateRotationAround, which
					// takes radians.
					matrix.RotateAt(rotation, (PointF)centerPoint, MatrixOrder.Append);
				}

				matrix.Translate(translationX, translationY, MatrixOrder.Append);

				// The values are copied out before the using block disposes the GDI+ matrix, so
				// the returned struct does not depend on that native object.
				return MatrixInterop.ToRawMatrix(matrix);
			}
		}
	}
}
