// More of the stand-in for the hidden string table (see ResourceStrings.cs): the texts that
// callers read by name answer their own name. Callers: Editing/CursorResolver.cs.

namespace Resources3
{
	internal static partial class ResourceStrings
	{
		/// <summary>
		/// Each property returns its own name through nameof, so renaming a property also changes
		/// the text its callers receive.
		/// </summary>
		public static string BackgroundImageCalibratorTooltipText => nameof(BackgroundImageCalibratorTooltipText);
		public static string BackgroundImageImageTooltipText => nameof(BackgroundImageImageTooltipText);
		public static string ErrorReportingCategoryName => nameof(ErrorReportingCategoryName);
		public static string ErrorReportingSubCategoryName => nameof(ErrorReportingSubCategoryName);
		public static string LaneSetbackForPedestriansTooltipText => nameof(LaneSetbackForPedestriansTooltipText);
		public static string LaneSetbackTextBoxTooltipText => nameof(LaneSetbackTextBoxTooltipText);
		public static string LaneStartDirectionTooltipText => nameof(LaneStartDirectionTooltipText);
		public static string TurnPathCircleCadMarkerTooltipText => nameof(TurnPathCircleCadMarkerTooltipText);
		public static string TurnPathCircleMarkerTooltipText => nameof(TurnPathCircleMarkerTooltipText);
		public static string UpdateId => nameof(UpdateId);
		/// <summary>
		/// These names keep their lower-case start in the text they return, because nameof gives
		/// the identifier exactly as declared.
		/// </summary>
		public static string pedCrossingConflictTooltipText => nameof(pedCrossingConflictTooltipText);
		public static string pedCrossingDottedCrossingLineMarkerTooltipText => nameof(pedCrossingDottedCrossingLineMarkerTooltipText);
		public static string pedCrossingIncomingLinkMarkerTooltipText => nameof(pedCrossingIncomingLinkMarkerTooltipText);
		public static string pedCrossingSelectMoreTooltipText => nameof(pedCrossingSelectMoreTooltipText);
		public static string pedCrossingTooltipText => nameof(pedCrossingTooltipText);
	}
}
