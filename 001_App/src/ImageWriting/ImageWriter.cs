/*
 * Builds the XML for an image layer that ImageLoader reads back, using the same resource ids for
 * element and attribute names. Numbers are written in the invariant culture and rotation is
 * converted back to degrees. The base64 image data is optional, and the calibration child is
 * always written.
 */
using System.Globalization;
using System.Xml.Linq;
using App.Drawing2;
using Geometry4;
using GeometryXml;
using Resources3;
using SegmentEditing;

namespace ImageWriting
{
	public abstract class ImageWriter
	{
		public static XElement WriteImageXml(object image, bool includeImageData)
		{
			ImageElement imageElement = (ImageElement)image;
			XElement xElement = new XElement(ResourceStrings.GetString(47528));
			xElement.Add(new XAttribute(ResourceStrings.GetString(47228), imageElement.Scale.ToString(CultureInfo.InvariantCulture)));
			xElement.Add(new XAttribute(ResourceStrings.GetString(47252), AngleMath.RadiansToDegrees(imageElement.Rotation).ToString(CultureInfo.InvariantCulture)));
			xElement.Add(new XAttribute(ResourceStrings.GetString(47278), imageElement.TranslationX.ToString(CultureInfo.InvariantCulture)));
			xElement.Add(new XAttribute(ResourceStrings.GetString(47306), imageElement.TranslationY.ToString(CultureInfo.InvariantCulture)));
			xElement.Add(new XAttribute(ResourceStrings.GetString(47334), imageElement.Opacity.ToString(CultureInfo.InvariantCulture)));
			// When image data is left out, the loader later calls CreateDiagram with null.
			if (includeImageData)
			{
				xElement.Add(WriteImageData(imageElement.GetBase64()));
			}
			// Because the fraction is always written here, the loader's segment-length fallback
			// applies only to XML from elsewhere.
			xElement.Add(WriteCalibration(imageElement.GetCalibrator()));
			return xElement;
		}

		private static XElement WriteImageData(object base64)
		{
			return new XElement(ResourceStrings.GetString(47206), base64);
		}

		private static XElement WriteCalibration(object calibrator)
		{
			SegmentEditor editor = (SegmentEditor)calibrator;
			XElement xElement = new XElement(ResourceStrings.GetString(47362));
			xElement.Add(new XAttribute(ResourceStrings.GetString(47430), editor.GetFraction().ToString(CultureInfo.InvariantCulture)));
			// bool.ToString gives "True" or "False", both of which Convert.ToBoolean accepts on
			// load.
			xElement.Add(new XAttribute(ResourceStrings.GetString(47484), editor.CalibrationPerformed.ToString()));
			xElement.Add(GeometryXmlSerializer.WriteSegment(editor.GetSegment(), ResourceStrings.GetString(47396)));
			return xElement;
		}

		static ImageWriter()
		{
			ResourceStrings.Initialize();
		}
	}
}
