/*
 * Converts points, sizes, line segments and quadrilaterals to and from XML elements that keep each
 * coordinate in an attribute. Doubles are written and read with the invariant culture, so the
 * decimal separator is the same in every locale. The integer Point and Size are handled through
 * plain ToString and Convert.ToInt32. Writers take the element name as an object cast to string,
 * and readers take an object cast to XElement. Segments nest two point elements under
 * resource-string names, and ReadSegment looks them up by the same names.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Xml.Linq;
using Polygons;
using Geometry10;
using Geometry5;
using Geometry.Vectors;
using Resources3;

namespace GeometryXml {
	public abstract class GeometryXmlSerializer {
		public static XElement WritePoint(PointD inCoord, object elementName) {

			var retValue = new XElement((string) elementName);

			retValue.Add(new XAttribute(("x"), inCoord.X.ToString(CultureInfo.InvariantCulture)));
			retValue.Add(new XAttribute((XName)("y"), inCoord.Y.ToString(CultureInfo.InvariantCulture)));

			return retValue;
		}

		public static XElement WriteSizeD(Vector2D inSize, object elementName) {

			var retValue = new XElement((string) elementName);

			retValue.Add(new XAttribute((XName) ("width"), inSize.GetX().ToString(CultureInfo.InvariantCulture)));
			retValue.Add(new XAttribute((XName) ("height"), inSize.GetY().ToString(CultureInfo.InvariantCulture)));

			return retValue;
		}

		public static XElement WriteSize(Size inSize, object elementName) {

			var retValue = new XElement((string) elementName);

			// Written with ToString() and read back by ReadSize through Convert.ToInt32.
			retValue.Add(new XAttribute((XName) ("width"), inSize.Width.ToString()));
			retValue.Add(new XAttribute((XName) ("height"), inSize.Height.ToString()));

			return retValue;
		}

		public static XElement WriteSegment(object inSegment, object elementName) {

			var retValue = new XElement((string) elementName);
			var segment = (LineSegment) inSegment;

			// Start and end become nested point elements, named so that ReadSegment can find them
			// again.
			retValue.Add(WritePoint(segment.Start, ResourceStrings.xhw(54436)));
			retValue.Add(WritePoint(segment.End, ResourceStrings.xhw(54450)));

			return retValue;
		}

		public static XElement WriteQuad(object inSquare, object elementName) {

			var retValue = new XElement((string) elementName);
			var square = (Quadrilateral) inSquare;

			// Vertices are taken by indexes 1 to 4 and stored in that order under the names Left,
			// Top, Right and Bottom.
			retValue.Add(WritePoint(square.GetVertex(1), "Left"));
			retValue.Add(WritePoint(square.GetVertex(2), "Top"));
			retValue.Add(WritePoint(square.GetVertex(3), "Right"));
			retValue.Add(WritePoint(square.GetVertex(4), "Bottom"));

			return retValue;
		}

		public static PointD ReadPointD(object inElement) {

			var element = (XElement) inElement;
			var x = Convert.ToDouble(element.Attribute((XName) "x")?.Value, CultureInfo.InvariantCulture);
			var y = Convert.ToDouble(element.Attribute((XName) "y")?.Value, CultureInfo.InvariantCulture);

			return new PointD(x, y);
		}

		public static Point ReadPoint(object inElement) {

			var element = (XElement) inElement;
			var x = element.Attribute((XName) "x")?.Value;
			// Convert.ToInt32 of a null string gives 0, so a missing attribute reads as 0. Text
			// such as "1.5" throws a FormatException.
			var x1 = Convert.ToInt32(x);
			var y = Convert.ToInt32(element.Attribute((XName) "y")?.Value);

			return new Point(x1, y);
		}

		public static Size ReadSize(object inElement) {

			var element = (XElement) inElement;
			var width = element.Attribute((XName) "width")?.Value;
			var num = Convert.ToInt32(width);
			var height = Convert.ToInt32(element.Attribute((XName) "height")?.Value);

			return new Size(num, height);
		}

		public static Vector2D ReadSizeD(object inElement) {

			var element = (XElement) inElement;

			double num = 0;
			object width = element.Attribute((XName) "width");
			if (width != null) {
				num = Convert.ToDouble(((XAttribute) width).Value, CultureInfo.InvariantCulture);
			}

			double num2 = 0;
			object height = element.Attribute((XName) "height");
			if (height != null) {
				num2 = Convert.ToDouble(((XAttribute) height).Value, CultureInfo.InvariantCulture);
			}

			return new Vector2D(num, num2);
		}

		public static LineSegment ReadSegment(object inElement) {

			var element = (XElement) inElement;
			// If a child element is missing, Element returns null, and ReadPointD then throws a
			// NullReferenceException when it reads the attributes.
			var start = ReadPointD(element.Element((XName) ResourceStrings.xhw(54436)));
			var end = ReadPointD(element.Element((XName) ResourceStrings.xhw(54450)));
			return new LineSegment(start, end);
		}
	}
}
