/*
 * Immutable width and height in double precision, built from another instance, from System.Drawing
 * Size or SizeF, from raw values or as the signed offset between two points. Size and SizeF
 * convert into it implicitly, while the conversion back to SizeF is explicit because it narrows
 * each value to float. Arithmetic operators return new instances and leave the operands unchanged.
 */
using System;
using System.Drawing;

namespace Geometry.Sizes
{
    public readonly struct DoubleSize : IEquatable<DoubleSize>
    {
        private readonly double width;
        private readonly double height;

        public DoubleSize(in DoubleSize otherSize)
        {
            width = otherSize.width;
            height = otherSize.height;
        }

        public DoubleSize(in SizeF sizeF)
        {
            width = sizeF.Width;
            height = sizeF.Height;
        }

        public DoubleSize(in Size size)
        {
            width = size.Width;
            height = size.Height;
        }

        public DoubleSize(double width, double height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Width and height are signed differences of end minus start, so they can be negative:
        /// from (1, 2) to (4, 0) gives width 3 and height -2.
        /// </summary>
        public DoubleSize(in Geometry5.PointD ptStart, in Geometry5.PointD ptEnd)
        {
            width = ptEnd.X - ptStart.X;
            height = ptEnd.Y - ptStart.Y;
        }

        public double Width => width;
        public double Height => height;

        public static explicit operator SizeF(in DoubleSize sizeD)
            => new((float)sizeD.width, (float)sizeD.height);

        public static implicit operator DoubleSize(in Size size)
            => new(size);

        public static implicit operator DoubleSize(in SizeF sizeF)
            => new(sizeF);

        /// <summary>
        /// Compares with the double operators, so a NaN component makes two sizes unequal here even
        /// though Equals, which uses double.Equals, reports them equal.
        /// </summary>
        public static bool operator ==(in DoubleSize left, in DoubleSize right)
        {
            if (left.Width != right.Width) return false;
            if (left.Height != right.Height) return false;
            return true;
        }

        public static bool operator !=(in DoubleSize left, in DoubleSize right)
        {
            if (left.Width != right.Width) return true;
            if (left.Height != right.Height) return true;
            return false;
        }

        public static DoubleSize operator *(in DoubleSize size, double factor)
            => new(size.width * factor, size.height * factor);

        public static DoubleSize operator *(double factor, in DoubleSize size)
            => new(size.width * factor, size.height * factor);

        public static DoubleSize operator +(in DoubleSize sizeA, in DoubleSize sizeB)
            => new(sizeA.width + sizeB.width, sizeA.height + sizeB.height);

        public static DoubleSize operator -(in DoubleSize sizeA, in DoubleSize sizeB)
            => new(sizeA.width - sizeB.width, sizeA.height - sizeB.height);

        public override string ToString()
            => string.Format("Size: Width = {0} x Height = {1}", width, height);

        public bool Equals(DoubleSize other)
        {
            if (!width.Equals(other.width)) return false;
            if (!height.Equals(other.height)) return false;
            return true;
        }

        public override bool Equals(object obj)
        {
            if (!(obj is DoubleSize size)) return false;
            return Equals(size);
        }

        /// <summary>
        /// Multiplying the width hash by 397 before the XOR means swapping width and height
        /// generally changes the hash, which a plain XOR of the two hashes would not.
        /// </summary>
        public override int GetHashCode()
            => (width.GetHashCode() * 397) ^ height.GetHashCode();
    }
}
