/*
 * Keeps an ordered list of transform operations and lazily derives from it a combined matrix, its
 * inverse and whether any rotation is present. Every edit to the list goes through Append,
 * Prepend, AppendAll or PrependAll, and each of these calls Invalidate to drop all three caches.
 * The next read of Matrix rebuilds it by applying each operation in list order to a new matrix,
 * and InverseMatrix is inverted from that. The point and rectangle helpers simply route through
 * these cached matrices.
 */
using System;
using System.Collections.Generic;
using App.Geometry4;
using Drawing.Transforms.Operations;
using Drawing.Transforms.Rotation;
using Geometry11;
using Geometry5;
using Geometry6;

namespace Drawing.Transforms
{
	public class TransformStack
	{
		/// <summary>
		/// Order matters: UpdateMatrix applies operations first to last, so Prepend and Append put
		/// an operation at opposite ends of that sequence.
		/// </summary>
		private readonly LinkedList<TransformOperation> _operations;

		private AffineMatrix _matrix;
		private AffineMatrix _inverseMatrix;

		/// <summary>
		/// Null means not yet computed; HasRotation fills it on demand and Invalidate resets it.
		/// </summary>
		private bool? _hasRotation;

//--------------------------------------------------------------------------------------------------------------------

		public IEnumerable<TransformOperation> Operations
		{
			get
			{
				return _operations;
			}
		}
//--------------------------------------------------------------------------------------------------------------------
		public AffineMatrix Matrix
		{
			get
			{
				// Null after any edit; rebuilt once here, then reused until the next edit.
				if (_matrix == null)
				{
					UpdateMatrix();
				}

				return _matrix;
			}
		}

		public AffineMatrix InverseMatrix
		{
			get
			{
				if (_inverseMatrix == null)
				{
					// Built from Matrix, so reading the inverse also rebuilds the forward matrix
					// if it was invalidated.
					_inverseMatrix = Matrix.Inverted();
				}

				return _inverseMatrix;
			}
		}

		public bool HasRotation
		{
			get
			{
				if (!_hasRotation.HasValue)
				{
					_hasRotation = ContainsRotation;
				}

				return _hasRotation.Value;
			}
		}
//--------------------------------------------------------------------------------------------------------------------
		public TransformStack()
		{
			_operations = new LinkedList<TransformOperation>();
			// Non-null here, so the first Matrix read skips UpdateMatrix, which for the empty list
			// would also yield just a new matrix.
			_matrix = new AffineMatrix();
			_inverseMatrix = new AffineMatrix();
			_hasRotation = null;
		}

		/// <summary>
		/// Caches start empty because AppendAll invalidates, so the matrix is rebuilt from the
		/// copied list on first use. The list holds the same operation objects as other, not
		/// copies.
		/// </summary>
		public TransformStack(TransformStack other)
		{
			_operations = new LinkedList<TransformOperation>();

			AppendAll(other);
		}
//--------------------------------------------------------------------------------------------------------------------
		public void Append(TransformOperation operation)
		{
			_operations.AddLast(operation);
			Invalidate();
		}

		public void Prepend(TransformOperation operation)
		{
			_operations.AddFirst(operation);
			Invalidate();
		}

		public void AppendAll(TransformStack other)
		{
			foreach (var operation in other._operations)
			{
				_operations.AddLast(operation);
			}

			Invalidate();
		}

		public void PrependAll(TransformStack other)
		{
			// Walking other backwards and adding each to the front keeps other's order: with this
			// [C] and other [A, B], B is added, then A, giving [A, B, C].
			for (var node = other._operations.Last; node != null; node = node.Previous)
			{
				_operations.AddFirst(node.Value);
			}

			Invalidate();
		}
//--------------------------------------------------------------------------------------------------------------------

		public PointD TransformPoint(in PointD point)
		{
			return Matrix.TransformPoint(in point);
		}

		public PointD TransformPointInverse(in PointD point)
		{
			return InverseMatrix.TransformPoint(in point);
		}

		public PointD[] TransformPoints(PointD[] a)
		{
			return Matrix.TransformPoints(a);
		}

		public PointD[] TransformPointsInverse(PointD[] a)
		{
			return InverseMatrix.TransformPoints(a);
		}

		/// <summary>
		/// All four corners are mapped, so the result stays exact under rotation, unlike
		/// TransformRectangle.
		/// </summary>
		public Polygon TransformRectangleToPolygon(in DoubleRectangle rectangle)
		{
			var points = new PointD[]
			{ rectangle.GetTopLeft(), rectangle.GetTopRight(), rectangle.GetBottomRight(), rectangle.GetBottomLeft() };

			return new Polygon((IEnumerable<PointD>)Matrix.TransformPoints(points));
		}

		public DoubleRectangle TransformRectangle(in DoubleRectangle rectangle)
		{
			PointD[] a;
			PointD[] transformedPoints;

			// With a rotation the image is no longer axis-aligned and two corners cannot describe
			// it, so the call throws instead.
			if (HasRotation)
			{
				throw new InvalidOperationException("Subject path is not closed.");
			}

			a = new PointD[] 
                { rectangle.GetTopLeft(), rectangle.GetBottomRight() };

			transformedPoints = Matrix.TransformPoints(a);

			return new DoubleRectangle(in transformedPoints[0], in transformedPoints[1]);
		}

		public DoubleRectangle TransformRectangleInverse(in DoubleRectangle rectangle)
		{
			PointD[] b;
			PointD[] a;

			// Same rotation guard as TransformRectangle, checked on the forward list, which also
			// governs the inverse.
			if (HasRotation)
			{
				throw new InvalidOperationException("Subject path is not closed.");
			}

			a = new PointD[] 
                { rectangle.GetTopLeft(), rectangle.GetBottomRight() };

			b = InverseMatrix.TransformPoints(a);

			return new DoubleRectangle(in b[0], in b[1]);
		}
//--------------------------------------------------------------------------------------------------------------------
		private void Invalidate()
		{
			_hasRotation = null;
			_matrix = null;
			_inverseMatrix = null;
		}

		private void UpdateMatrix()
		{
			// A new matrix is made rather than reusing the old one, because each ApplyTo mutates
			// the matrix it is given.
			_matrix = new AffineMatrix();

			foreach (var operation in _operations)
			{
				operation.ApplyTo(_matrix);
			}
		}

		private bool ContainsRotation
		{
			get
			{
				foreach (var operation in _operations)
				{
					// Detection is by type only, so a RotationOperation with a zero angle still
					// counts.
					if (operation is RotationOperation)
					{
						return true;
					}
				}

				return false;
			}
		}
	}
}
