/*
 * Holds one junction file's intergreen settings and the defaults it gives to new lanes, turn paths
 * and pedestrian crossings, laid out for a property grid through the Category, DisplayName and
 * Description attributes. Both constructors fill every backing field at once, either from the
 * application's current new-file defaults through LoadFrom or from another instance through
 * CopyFrom. The numeric setters store a value only when Utility.IsInRange accepts it, and
 * otherwise show a message box and keep the old value. Each ShouldSerialize method compares its
 * field with the live new-file default, so a value counts as changed only when it differs from
 * that default.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Host;
using JunctionDefaults;
using Utilities;
using quickGreen.JunctionModelGeometry.TrafficGeometry;
using quickGreen.SettingsAndDefaults;
using static PedestrianCrossings.PedCrossing;

namespace Traffic.Settings2
{
	[DefaultProperty("Advanced Cycle Stop Lines")]
	public class IntergreenSettings
	{
		/// <summary>
		/// Reads the junction settings at construction time, so each new instance starts from
		/// whatever the store holds at that moment.
		/// </summary>
		public IntergreenSettings()
		{
			LoadFrom(AppSettingsStore.GetJunctionSettings());
		}

		/// <summary>
		/// Takes every value from the given instance. A null argument throws inside CopyFrom when
		/// its fields are read.
		/// </summary>
		public IntergreenSettings(IntergreenSettings a)
		{
			CopyFrom(a);
		}

		#region Advanced Cycle Stop Lines Settings

		/// <summary>
		/// Backing field with no validation: any enum value set here or copied in is kept as is.
		/// </summary>
		private eAdvancedCycleStopLineUsagePolicy advancedCycleStopLineUsagePolicyVariable;

		[Category("Advanced Cycle Stop Lines")]
		[ReadOnly(false)]
		[DisplayName("How should quickGreen use ASLs in calculations?")]
		[Description("Specify how Advanced Cycle Stop Lines should be used in Conflict Distance and Intergreen calculations")]
		public eAdvancedCycleStopLineUsagePolicy AdvancedCycleStopLineUsagePolicy
		{
			get
			{
				return this.advancedCycleStopLineUsagePolicyVariable;
			}
			set
			{
				this.advancedCycleStopLineUsagePolicyVariable = value;
			}
		}
		/// <summary>
		/// Found by name through the ShouldSerialize convention used by designer serialization and
		/// the property grid. Because it fetches the store's default on every call, a stored value
		/// that once matched can count as changed after the application default is altered.
		/// </summary>
		private bool ShouldSerializeAdvancedCycleStopLineUsagePolicy() => this.advancedCycleStopLineUsagePolicyVariable != AppSettingsStore.GetJunctionSettings().AdvancedCycleStopLineUsagePolicyForNewFiles;
		#endregion Advanced Cycle Stop Lines Settings

		#region Boundary Intergreen Value Warning Settings

		private double maximumDistanceForBoundaryIntergreenCheckingVariable;

		[Category("Boundary Intergreen Value Warning")]
		[ReadOnly(false)]
		[DisplayName("Maximum conflict distance change considered when checking for a difference in intergreen value (m).")]
		[Description("If a small change in conflict distance would result in a different intergreen value, quickGreen can warn you of this. Specify the maximum conflict distance change to consider when checking for a difference in intergreen value (m)")]
		public double MaximumDistanceForBoundaryIntergreenChecking
		{
			get
			{
				return this.maximumDistanceForBoundaryIntergreenCheckingVariable;
			}
			set
			{
				// A rejected value raises no exception, so the grid sees the property unchanged.
				// For example, entering 7 while the field holds 2 shows the warning and leaves 2
				// in place.
				if (Utility.IsInRange(value, 0, 5))
					this.maximumDistanceForBoundaryIntergreenCheckingVariable = value;
				else
					ShowRangeWarning();
			}
		}
		/// <summary>
		/// Uses exact double equality, so a value that only rounds to the default still counts as
		/// different.
		/// </summary>
		private bool ShouldSerializeMaximumDistanceForBoundaryIntergreenChecking() => this.maximumDistanceForBoundaryIntergreenCheckingVariable != AppSettingsStore.GetJunctionSettings().MaximumDistanceForBoundaryIntergreenCheckingForNewFiles;
		#endregion Boundary Intergreen Value Warning Settings

		#region Turning Movement Adjustment Settings

		private int turningMovementIntergreenAdjustmentThresholdVariable;

		[Category("Turning Movement Adjustment")]
		[ReadOnly(false)]
		[DisplayName("Conflict Distance threshold for applying Turning Movement Adjustments (m)")]
		[Description("This threshold allows Turning Movement Adjustments to be applied only if the conflict distance on a turning movement exceeds the threshold. The same threshold is used for all Turning Movements." +
			"Whether to use the threshold for a turning movement can be set separately for each turning movement (m).")]
		public int TurningMovementThreshold
		{
			get
			{
				return this.turningMovementIntergreenAdjustmentThresholdVariable;
			}
			set
			{
				// Negative thresholds pass this check. For example, -20 is stored, while 150 is
				// rejected and leaves the previous threshold in place.
				if (Utility.IsInRange(value, -100, 100))
					this.turningMovementIntergreenAdjustmentThresholdVariable = value;
				else
					ShowRangeWarning();
			}
		}
		/// <summary>
		/// Compares the field with the new-file threshold default as an int.
		/// </summary>
		private bool ShouldSerializeTurningMovementThreshold() => this.turningMovementIntergreenAdjustmentThresholdVariable != AppSettingsStore.GetJunctionSettings().TurningMovementIntergreenAdjustmentThresholdForNewFiles;
		/// <summary>
		/// The adjustment policy given to turn paths created after this point. It has no range
		/// check, unlike the threshold above.
		/// </summary>
		private eTurningMovementIntergreenAdjustmentPolicy defaultTurningMovementIntergreenAdjustmentPolicyForNewTurnPathsVariable;

		[Category("Turning Movement Adjustment")]
		[ReadOnly(false)]
		[DisplayName("By default, when when should Turning Movement Adjustments be applied ?")]
		[Description("Should a Turning Movement Adjustment be applied on a turning movement only when the conflict distance exceeds the threshold ?")]
		public eTurningMovementIntergreenAdjustmentPolicy DefaultTurningMovementIntergreenAdjustmentPolicyForNewTurnPaths
		{
			get
			{
				return this.defaultTurningMovementIntergreenAdjustmentPolicyForNewTurnPathsVariable;
			}
			set
			{
				this.defaultTurningMovementIntergreenAdjustmentPolicyForNewTurnPathsVariable = value;
			}
		}
		/// <summary>
		/// Like the other ShouldSerialize methods, this compares against the store's current
		/// default, not against the value the instance was loaded with.
		/// </summary>
		private bool ShouldSerializeDefaultTurningMovementIntergreenAdjustmentPolicyForNewTurnPaths() => this.defaultTurningMovementIntergreenAdjustmentPolicyForNewTurnPathsVariable != AppSettingsStore.GetJunctionSettings().DefaultTurningMovementIntergreenAdjustmentPolicyForNewFiles;
		#endregion Turning Movement Adjustment Settings

		#region User Defaults to be used for new Lanes

		private double defaultLaneWidthForNewLanesVariable;
		
		[ReadOnly(false)]
		[Category("Defaults for new Lanes")]
		[DisplayName("Default Lane Width for new Lanes (m)")]
		[Description("The default Lane width for new Lanes created in this file (m). " +
			"This is only used for visual appearance and is not used in intergreen calculations.")]
		public double DefaultLaneWidthForNewLanes
		{
			get
			{
				return this.defaultLaneWidthForNewLanesVariable;
			}
			set
			{
				// Bounds the width for new lanes. For example, 3.65 is stored, while 2.0 is
				// rejected.
				if (Utility.IsInRange(value, 2.5, 4.5))
					this.defaultLaneWidthForNewLanesVariable = value;
				else
					ShowRangeWarning();
			}
		}
		/// <summary>
		/// Exact double comparison against the new-file lane width default.
		/// </summary>
		private bool ShouldSerializeDefaultLaneWidthForNewLanes() => this.defaultLaneWidthForNewLanesVariable != AppSettingsStore.GetJunctionSettings().DefaultLaneWidthForNewFiles;
		#endregion

		#region Pedestrian Settings for new Pedestrian Crossings

		private double defaultPedCrossingWalkSpeedForNewPedCrossingsVariable;

		[Category("Defaults for new Pedestrian Crossings")]
		[ReadOnly(false)]
		[DisplayName("Default Pedestrian Walking Speed for new pedestrian crossings (m/s)")]
		[Description("The default pedestrian walking speed for new pedestrian crossings created in this file (m/s).")]
		public double DefaultPedCrossingWalkSpeedForNewPedCrossings
		{
			get
			{
				return this.defaultPedCrossingWalkSpeedForNewPedCrossingsVariable;
			}
			set
			{
				// Rejected speeds keep the previous default. For example, entering 0 stays out
				// because of the 0.1 lower bound.
				if (Utility.IsInRange(value, 0.1, 10))
					this.defaultPedCrossingWalkSpeedForNewPedCrossingsVariable = value;
				else
					ShowRangeWarning();
			}
		}
		/// <summary>
		/// Exact double comparison against the new-file walking speed default.
		/// </summary>
		private bool ShouldSerializeDefaultPedCrossingWalkSpeedForNewPedCrossings() => this.defaultPedCrossingWalkSpeedForNewPedCrossingsVariable != AppSettingsStore.GetJunctionSettings().DefaultPedCrossingWalkSpeedForNewFiles;

		private int defaultPedToTrafficAdditionalPedClearanceTimeForNewPedCrossingsVariable;

		[Category("Defaults for new Pedestrian Crossings")]
		[ReadOnly(false)]
		[DisplayName("Default Pedestrian Additional Clearance Time for new Pedestrian Crossings (s)")]
		[Description("The default pedestrian additional clearance time for new Pedestrian Crossings created in this file (s)")]
		public int DefaultPedToTrafficAdditionalPedClearanceTimeForNewPedCrossings
		{
			get
			{
				return this.defaultPedToTrafficAdditionalPedClearanceTimeForNewPedCrossingsVariable;
			}
			set
			{
				// Whole seconds only, checked against 0 to 10.
				if (Utility.IsInRange(value, 0, 10))
					this.defaultPedToTrafficAdditionalPedClearanceTimeForNewPedCrossingsVariable = value;
				else
					ShowRangeWarning();
			}
		}
		/// <summary>
		/// Int comparison against the new-file clearance time default.
		/// </summary>
		private bool ShouldSerializeDefaultPedToTrafficAdditionalPedClearanceTimeForNewPedCrossings() => this.defaultPedToTrafficAdditionalPedClearanceTimeForNewPedCrossingsVariable != AppSettingsStore.GetJunctionSettings().DefaultPedToTrafficAdditionalPedClearanceTimeForNewFiles;


		/// <summary>
		/// Backing field for the measurement method given to new crossings. Like the other enum
		/// settings, it is stored without a check.
		/// </summary>
		private eTrafficToPedConflictDistanceMeasurementMethod defaultTrafficToPedConflictDistanceMeasurementMethodForNewPedCrossingsVariable;
		[Category("Defaults for new Pedestrian Crossings")]
		[ReadOnly(false)]
		[DisplayName("Default Traffic-Pedestrian Conflict Distance Measurement Method for new Pedestrian Crossings")]
		[Description("The default method used to measure traffic-pedestrian conflict distances for new Pedestrian Crossings created in this file")]
		public eTrafficToPedConflictDistanceMeasurementMethod DefaultTrafficToPedConflictDistanceMeasurementMethodForNewPedCrossings
		{
			get
			{
				return this.defaultTrafficToPedConflictDistanceMeasurementMethodForNewPedCrossingsVariable;
			}
			set
			{
				this.defaultTrafficToPedConflictDistanceMeasurementMethodForNewPedCrossingsVariable = value;
			}
		}
		/// <summary>
		/// Compares the field with the store's current measurement-method default.
		/// </summary>
		private bool ShouldSerializeDefaultTrafficToPedConflictDistanceMeasurementMethodForNewPedCrossings() => this.defaultTrafficToPedConflictDistanceMeasurementMethodForNewPedCrossingsVariable != AppSettingsStore.GetJunctionSettings().DefaultTrafficToPedConflictDistanceMeasurementMethodForNewFiles;
		#endregion Pedestrian Settings for new Pedestrian Crossings

		/// <summary>
		/// Tells the user that a value was rejected, as the new-file defaults do.
		/// </summary>
		private static void ShowRangeWarning()
		{
			// Modal: the setter that called it resumes only after OK is pressed, and then returns
			// without storing the value.
			MessageBox.Show("Out of range", "error", MessageBoxButtons.OK);
		}

		#region Copy from other instance methods
		/// <summary>
		/// Assigns the eight backing fields directly and skips the setters, so no range check or
		/// warning runs. A new setting must be added here, in LoadFrom and in a ShouldSerialize
		/// method, or copies and saves will miss it.
		/// </summary>
		public void CopyFrom(IntergreenSettings a)
		{
			this.advancedCycleStopLineUsagePolicyVariable = a.advancedCycleStopLineUsagePolicyVariable;
			this.maximumDistanceForBoundaryIntergreenCheckingVariable = a.maximumDistanceForBoundaryIntergreenCheckingVariable;
			this.turningMovementIntergreenAdjustmentThresholdVariable = a.turningMovementIntergreenAdjustmentThresholdVariable;
			this.defaultLaneWidthForNewLanesVariable = a.defaultLaneWidthForNewLanesVariable;
			this.defaultTurningMovementIntergreenAdjustmentPolicyForNewTurnPathsVariable = a.defaultTurningMovementIntergreenAdjustmentPolicyForNewTurnPathsVariable;
			this.defaultPedCrossingWalkSpeedForNewPedCrossingsVariable = a.defaultPedCrossingWalkSpeedForNewPedCrossingsVariable;
			this.defaultPedToTrafficAdditionalPedClearanceTimeForNewPedCrossingsVariable = a.defaultPedToTrafficAdditionalPedClearanceTimeForNewPedCrossingsVariable;
			this.defaultTrafficToPedConflictDistanceMeasurementMethodForNewPedCrossingsVariable = a.defaultTrafficToPedConflictDistanceMeasurementMethodForNewPedCrossingsVariable;
		}

		/// <summary>
		/// Maps each ForNewFiles value onto its field, for example
		/// TurningMovementIntergreenAdjustmentThresholdForNewFiles onto the threshold field. It
		/// writes the fields directly, so a stored default outside a setter's range is kept without
		/// a warning.
		/// </summary>
		public void LoadFrom(NewFileDefaults a)
		{
			this.advancedCycleStopLineUsagePolicyVariable = a.AdvancedCycleStopLineUsagePolicyForNewFiles;
			this.maximumDistanceForBoundaryIntergreenCheckingVariable = a.MaximumDistanceForBoundaryIntergreenCheckingForNewFiles;
			this.turningMovementIntergreenAdjustmentThresholdVariable = a.TurningMovementIntergreenAdjustmentThresholdForNewFiles;
			this.defaultLaneWidthForNewLanesVariable = a.DefaultLaneWidthForNewFiles;
			this.defaultTurningMovementIntergreenAdjustmentPolicyForNewTurnPathsVariable = a.DefaultTurningMovementIntergreenAdjustmentPolicyForNewFiles;
			this.defaultPedCrossingWalkSpeedForNewPedCrossingsVariable = a.DefaultPedCrossingWalkSpeedForNewFiles;
			this.defaultPedToTrafficAdditionalPedClearanceTimeForNewPedCrossingsVariable = a.DefaultPedToTrafficAdditionalPedClearanceTimeForNewFiles;
			this.defaultTrafficToPedConflictDistanceMeasurementMethodForNewPedCrossingsVariable = a.DefaultTrafficToPedConflictDistanceMeasurementMethodForNewFiles;
		}
		#endregion
	}// class IntergreenSettings
}// namespace Traffic.Settings2
