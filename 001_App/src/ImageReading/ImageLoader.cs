/*
 * Restores an image layer of a conflict analyzer from an XML element. Embedded base64 image data,
 * if present, is decoded into a bitmap and passed to CreateDiagram; otherwise the diagram is
 * created with no bitmap. The transform attributes are then read, each with a fallback to a
 * resource default, and applied to the diagram returned by GetDiagram, so CreateDiagram must run
 * first. An optional calibration child then sets the segment, the fraction and the performed flag
 * on the diagram's calibrator.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Xml.Linq;
using App.Drawing2;
using Geometry10;
using Geometry4;
using GeometryXml;
using Resources3;
using SegmentEditing;
using TrafficSignals.Conflicts;

namespace ImageReading
{
	public abstract class ImageLoader
	{
		public static void LoadImage(object analyzer, object imageXml)
		{
			ConflictAnalyzer conflictAnalyzer = (ConflictAnalyzer)analyzer;
			XElement element = (XElement)imageXml;
			XElement imageData = element.Element(ResourceStrings.GetString(47206));
			if (imageData != null)
			{
				// The bitmap is copied from one read from the stream, so the stream can then be
				// closed while the copy stays in use.
				MemoryStream stream = new MemoryStream(Convert.FromBase64String(imageData.Value));
				Bitmap source = new Bitmap(stream);
				Bitmap bitmap = new Bitmap(source);
				source.Dispose();
				conflictAnalyzer.CreateDiagram(bitmap);
				stream.Close();
				stream.Dispose();
			}
			else
			{
				conflictAnalyzer.CreateDiagram(null);
			}
			// Rotation is kept in degrees in the XML and converted to radians when it is applied
			// below.
			double scale = ReadDouble(element, 47228, 47242);
			double rotation = ReadDouble(element, 47252, 47272);
			// Both translations share their default string id with rotation.
			double translationX = ReadDouble(element, 47278, 47272);
			double translationY = ReadDouble(element, 47306, 47272);
			double opacity = ReadDouble(element, 47334, 47352);
			// Read only after CreateDiagram, so these values land on the diagram just built rather
			// than on an earlier one.
			ImageElement diagram = (ImageElement)conflictAnalyzer.GetDiagram();
			diagram.Scale = scale;
			diagram.Rotation = AngleMath.DegreesToRadians(rotation);
			diagram.TranslationX = translationX;
			diagram.TranslationY = translationY;
			diagram.Opacity = opacity;
			XElement calibration = element.Element(ResourceStrings.GetString(47362));
			if (calibration != null)
			{
				ReadCalibration(conflictAnalyzer.GetDiagram(), calibration);
			}
		}

		private static double ReadDouble(XElement element, int nameId, int defaultId)
		{
			XAttribute attribute = element.Attribute(ResourceStrings.GetString(nameId));
			// A missing attribute falls back to the resource default. Parsing uses the invariant
			// culture, so a value such as "1.5" reads the same under any locale, and text that is
			// not a number throws FormatException.
			string value = ((attribute != null) ? attribute.Value : null) ?? ResourceStrings.GetString(defaultId);
			return Convert.ToDouble(value, CultureInfo.InvariantCulture);
		}

		private static void ReadCalibration(object image, object calibrationXml)
		{
			XElement element = (XElement)calibrationXml;
			LineSegment segment = GeometryXmlSerializer.ReadSegment(element.Element(ResourceStrings.GetString(47396)));
			XAttribute fractionAttribute = element.Attribute(ResourceStrings.GetString(47430));
			// Without a fraction attribute, the segment's own length is used.
			double fraction = ((fractionAttribute == null) ? segment.Length() : Convert.ToDouble(fractionAttribute.Value, CultureInfo.InvariantCulture));
			XAttribute performedAttribute = element.Attribute(ResourceStrings.GetString(47484));
			// Convert.ToBoolean returns false for a null string, so a missing attribute means not
			// performed. Any text other than "True" or "False", ignoring case, throws.
			bool performed = Convert.ToBoolean((performedAttribute != null) ? performedAttribute.Value : null);
			SegmentEditor calibrator = (SegmentEditor)((ImageElement)image).GetCalibrator();
			calibrator.SetSegment(segment);
			calibrator.SetFraction(fraction);
			calibrator.CalibrationPerformed = performed;
		}

		/// <summary>
		/// Runs before any member, so every GetString lookup here sees initialized resources.
		/// </summary>
		static ImageLoader()
		{
			ResourceStrings.Initialize();
		}
	}
}
