/*
 * Holds the defaults that new junction files start from: designer details, the cycle stop line
 * policy, boundary intergreen checking, turning movement adjustment, and settings for new lanes
 * and pedestrian crossings. Each value is exposed to a property grid through category, display
 * name, description and default value attributes. Values can be seeded three ways: field
 * initialisers, which ResetToDefaults restores; LoadFrom, which takes them from intergreen and
 * project settings; and CopyFrom, which clones another instance. Numeric setters range-check and,
 * on a bad value, show an error box and keep the old value, whereas the three bulk methods write
 * the backing fields directly and skip those checks.
 */
using System;
using System.ComponentModel;
using quickGreen.JunctionModelGeometry.TrafficGeometry;
using quickGreen;
using quickGreen.SettingsAndDefaults;
using System.Drawing.Design;
using System.Windows.Forms;

namespace JunctionDefaults
{
    /// <summary>
    /// Each property pairs a backing field with a DefaultValue attribute equal to the field's
    /// initialiser. A property grid therefore shows changed values in bold, and its Reset returns
    /// to the attribute value. When a default changes, keep the initialiser, the attribute and
    /// ResetToDefaults in step.
    /// </summary>
    public class NewFileDefaults
    {
        /// <summary>
        /// Starts from the field initialisers, which match ResetToDefaults.
        /// </summary>
        public NewFileDefaults()
        {
        }

        /// <summary>
        /// The new instance gets every backing field of initialiseme through CopyFrom, so no range
        /// checks or message boxes run, and a null argument throws on the first field read.
        /// </summary>
        public NewFileDefaults(NewFileDefaults initialiseme)
        {
            CopyFrom(initialiseme);
        }

        #region Designer Information
        /// <summary>
        /// Empty until set. LoadFrom replaces it with the user name from the project settings.
        /// </summary>
        string _DefaultDesignerName = "";
        [System.ComponentModel.ReadOnly(false),
        System.ComponentModel.DefaultValue(""),
        System.ComponentModel.DisplayName("Default Designer Name to use for New Junctions"),
        System.ComponentModel.Category("Default Junction Information"),
        System.ComponentModel.Description("The default name of the designer")]
        public string DefaultDesignerNameForNewFiles
        {
            get { return _DefaultDesignerName; }
            set
            {
                _DefaultDesignerName = value;
            }
        }

        /// <summary>
        /// Empty until set. LoadFrom fills it from the organisation name in the project settings.
        /// </summary>
        string _DefaultCompanyName = "";
        [System.ComponentModel.ReadOnly(false),
        System.ComponentModel.DefaultValue(""),
        System.ComponentModel.DisplayName("Default Company/Organisation Name to use for New Junctions"),
        System.ComponentModel.Category("Default Junction Information"),
        System.ComponentModel.Description("The default company/organisation Name")]
        public string DefaultCompanyNameForNewFiles
        {
            get { return _DefaultCompanyName; }
            set
            {
                _DefaultCompanyName = value;
            }
        }


        /// <summary>
        /// Empty until set. LoadFrom fills it from the address in the project settings.
        /// </summary>
        string _DefaultCompanyAddress = "";
        // the editor to use when editing this property in the grid
        [Editor(typeof(PropertyEditors.TextValueEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [System.ComponentModel.ReadOnly(false),
        System.ComponentModel.DefaultValue(""),
        System.ComponentModel.Category("Default Junction Information"),
        System.ComponentModel.DisplayName("Default Company Address to use for New Junctions"),
        System.ComponentModel.Description("The default company address")]
        public string DefaultCompanyAddressForNewFiles
        {
            get { return _DefaultCompanyAddress; }
            set
            {
                _DefaultCompanyAddress = value;
            }
        }

        #endregion

        #region Advanced Cycle Stop Line Usage Policy
        // property for AdvancedCycleStopLineUsagePolicyForNewFiles
        private eAdvancedCycleStopLineUsagePolicy _AdvancedCycleStopLineUsagePolicyForNewFiles = eAdvancedCycleStopLineUsagePolicy.UseWorstCaseStopLine;
        /// <summary>
        /// Starts at the worst-case stop line, as ResetToDefaults does. The setter has no check, so
        /// any value of the enum type, even an undefined cast integer, is stored as given.
        /// </summary>
        [System.ComponentModel.Category("Defaults for Advanced Cycle Stop Lines"),
         System.ComponentModel.ReadOnly(false),
         System.ComponentModel.DefaultValue(eAdvancedCycleStopLineUsagePolicy.UseWorstCaseStopLine),
         System.ComponentModel.DisplayName("Default for how quickGreen should use ASLs in calculations?"),
         System.ComponentModel.Description("Specify the default to be used in new files for how Advanced Cycle Stop Lines should be used in Conflict Distance and Intergreen calculations")]
        public eAdvancedCycleStopLineUsagePolicy AdvancedCycleStopLineUsagePolicyForNewFiles
        {
            get { return _AdvancedCycleStopLineUsagePolicyForNewFiles; }
            set
            {
                _AdvancedCycleStopLineUsagePolicyForNewFiles = value;
            }
        }
        #endregion

        #region Boundary Intergreen Warning

        /// <summary>
        /// The initial 0.5 m matches the DefaultValue attribute and ResetToDefaults, and lies
        /// inside the 0 to 5 m range that the setter enforces.
        /// </summary>
        double _MaximumDistanceForBoundaryIntergreenCheckingForNewFiles = 0.5; // property for MaximumDistanceForBoundaryIntergreenChecking
        [System.ComponentModel.ReadOnly(false),
        System.ComponentModel.DefaultValue(0.5),
        System.ComponentModel.Category("Defaults for Boundary Intergreen Value Warning"),
        System.ComponentModel.DisplayName("Default maximum distance change considered when checking for a difference in intergreen value (m)"),
        System.ComponentModel.Description("If a small change in conflict distance would result in a different intergreen value, quickGreen can warn you of this. Specify the default maximum conflict distance change to consider when checking for a difference in intergreen value (m).")]
        public double MaximumDistanceForBoundaryIntergreenCheckingForNewFiles
        {
            get { return _MaximumDistanceForBoundaryIntergreenCheckingForNewFiles; }
            set
            {

                // Out-of-range input such as 7.5 fails the check against 0 and 5. The error box is
                // shown and the stored distance stays as it was. The caller gets no exception or
                // return value to tell it the assignment was rejected.
                if (Utilities.Utility.IsInRange<double>(value, 0d, 5d))
                {
                    _MaximumDistanceForBoundaryIntergreenCheckingForNewFiles = value;
                }
                else
                {
                    MessageBox.Show("Out of range", "error", MessageBoxButtons.OK);
                }
            }
        }
        #endregion

        #region turning movement adjustment
        /// <summary>
        /// The threshold is a whole number of metres and starts at 0. Under the exceeds-threshold
        /// policy below, that lets any positive conflict distance qualify for adjustment.
        /// </summary>
        int _DefaultTurningMovementIntergreenAdjustmentThresholdForNewFiles = 0;
        // property for TurningMovementIntergreenAdjustmentThresholdForNewFiles
        /// <summary>
        /// This prop sets the default conflict distance threshold above which Turning Movement Adjustments are applied, 
        /// used in new files (m).
        /// </summary>
        [System.ComponentModel.Category("Turning Movement Adjustment"),
         System.ComponentModel.Description("This threshold allows Turning Movement Adjustments to be applied only if the conflict distance on a turning movement exceeds the threshold. The same threshold is used for all Turning Movements. This sets the default value of the threshold to use for new files (m)."),
         System.ComponentModel.ReadOnly(false),
         System.ComponentModel.DefaultValue(0),
         System.ComponentModel.DisplayName("Default Conflict Distance threshold for applying Turning Movement Adjustments (m)")]
        public int TurningMovementIntergreenAdjustmentThresholdForNewFiles
        {
            get { return _DefaultTurningMovementIntergreenAdjustmentThresholdForNewFiles; }
            set
            {
                // The accepted range runs from -100 to 100, so a negative threshold is stored. A
                // value such as 150 only raises the message box and keeps the previous threshold.
                if (Utilities.Utility.IsInRange<int>(value, -100, 100))
                {
                    _DefaultTurningMovementIntergreenAdjustmentThresholdForNewFiles = value;
                }
                else
                {
                    MessageBox.Show("Out of range", "error", MessageBoxButtons.OK);
                }
            }
        }

        /// <summary>
        /// The default policy applies adjustments only when the conflict distance exceeds the
        /// threshold above. The threshold has an effect only while this policy is the one in use.
        /// </summary>
        eTurningMovementIntergreenAdjustmentPolicy _DefaultTurningMovementIntergreenAdjustmentPolicyForNewFiles = eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
        // property for DefaultTurningMovementIntergreenAdjustmentPolicyForNewFiles
        [
            System.ComponentModel.Category("Turning Movement Adjustment"),
            System.ComponentModel.Description("In new files, by default, should a Turning Movement Adjustment be applied on a turning movement only when the conflict distance exceeds the threshold?"),
            System.ComponentModel.ReadOnly(false),
            System.ComponentModel.DefaultValue(eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold),
            System.ComponentModel.DisplayName("By default, when when should Turning Movement Adjustments be applied ?")
        ]
        public eTurningMovementIntergreenAdjustmentPolicy DefaultTurningMovementIntergreenAdjustmentPolicyForNewFiles
        {
            get { return _DefaultTurningMovementIntergreenAdjustmentPolicyForNewFiles; }
            set
            {
                _DefaultTurningMovementIntergreenAdjustmentPolicyForNewFiles = value;
            }
        }

        #endregion

        /// <summary>
        /// Overwrites every backing field from a, assigning them directly, so no setter checks or
        /// message boxes run. Some values are read through a's getters and some from its fields,
        /// which gives the same result because the getters return the fields unchanged. A field
        /// added to the class must also be added here, in ResetToDefaults and in LoadFrom;
        /// otherwise copies keep this instance's old value.
        /// </summary>
        public void CopyFrom(NewFileDefaults a)
        {
            _DefaultDesignerName = a._DefaultDesignerName;
            _DefaultCompanyName = a._DefaultCompanyName;
            _DefaultCompanyAddress = a._DefaultCompanyAddress;

            _AdvancedCycleStopLineUsagePolicyForNewFiles = a.AdvancedCycleStopLineUsagePolicyForNewFiles;

            _MaximumDistanceForBoundaryIntergreenCheckingForNewFiles = a.MaximumDistanceForBoundaryIntergreenCheckingForNewFiles;
            _DefaultTurningMovementIntergreenAdjustmentThresholdForNewFiles = a.TurningMovementIntergreenAdjustmentThresholdForNewFiles;
            _DefaultTurningMovementIntergreenAdjustmentPolicyForNewFiles = a.DefaultTurningMovementIntergreenAdjustmentPolicyForNewFiles;

            _DefaultLaneWidthForNewFiles = a._DefaultLaneWidthForNewFiles;
            _DefaultPedCrossingWalkSpeedForNewFiles = a._DefaultPedCrossingWalkSpeedForNewFiles;
            _DefaultPedToTrafficAdditionalPedClearanceTimeForNewFiles = a._DefaultPedToTrafficAdditionalPedClearanceTimeForNewFiles;
            _DefaultTrafficToPedConflictDistanceMeasurementMethodForNewFiles = a._DefaultTrafficToPedConflictDistanceMeasurementMethodForNewFiles;
        }

        /// <summary>
        /// Restores the same values that the field initialisers and DefaultValue attributes give:
        /// empty strings, the worst-case stop line policy, 0.5 m boundary distance, a threshold of
        /// 0 with the exceeds-threshold policy, 3 m lanes, 1.2 m/s walking speed, 2 s clearance,
        /// and measuring to the furthest edge.
        /// </summary>
        public void ResetToDefaults()
        {
            _DefaultDesignerName = String.Empty;
            _DefaultCompanyName = String.Empty;
            _DefaultCompanyAddress = String.Empty;

            _AdvancedCycleStopLineUsagePolicyForNewFiles = eAdvancedCycleStopLineUsagePolicy.UseWorstCaseStopLine;

            _MaximumDistanceForBoundaryIntergreenCheckingForNewFiles = 0.5;
            _DefaultTurningMovementIntergreenAdjustmentThresholdForNewFiles = 0;
            _DefaultTurningMovementIntergreenAdjustmentPolicyForNewFiles = eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;

            _DefaultLaneWidthForNewFiles = 3;
            _DefaultPedCrossingWalkSpeedForNewFiles = 1.2;
            _DefaultPedToTrafficAdditionalPedClearanceTimeForNewFiles = 2;
            _DefaultTrafficToPedConflictDistanceMeasurementMethodForNewFiles = PedestrianCrossings.PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod.ToFurthestEdge;
        }

        #region new lanes
        /// <summary>
        /// The initial 3 m lies inside the 2.5 to 4.5 m range that the setter accepts, so the
        /// default passes its own check.
        /// </summary>
        double _DefaultLaneWidthForNewFiles = 3d; // Default Lane Width for new Lanes in new files(m)
        // property for DefaultLaneWidthForNewFiles
        /// <summary>
        /// Sets the default lane width for new Lanes created in new files (m). This is only used for visual appearance, and is not used in intergreen calculations.
        /// </summary>
        [System.ComponentModel.ReadOnly(false),
         System.ComponentModel.DefaultValue(3d),
         System.ComponentModel.Description("The default lane width for new Lanes created in new files (m). This is only used for visual appearance and is not used in intergreen calculations."),
         System.ComponentModel.Category("Defaults for new Lanes in New Files"),
         System.ComponentModel.DisplayName("Default Lane Width for new Lanes (m)")]
        public double DefaultLaneWidthForNewFiles
        {
            get { return _DefaultLaneWidthForNewFiles; }
            set
            {


                // A valid width is stored and the setter returns at once, so the error box below
                // is reached only for a rejected value such as 2.0. The old width is then kept.
                if (Utilities.Utility.IsInRange<double>(value, 2.5, 4.5))
                {
                    _DefaultLaneWidthForNewFiles = value;
                    return;
                }

                MessageBox.Show("Out of range", "error", MessageBoxButtons.OK);

            }

        }
        #endregion

        #region new pedestrian crossings
        /// <summary>
        /// The initial 1.2 m/s lies inside the 0.1 to 10 m/s range that the setter accepts.
        /// </summary>
        double _DefaultPedCrossingWalkSpeedForNewFiles = 1.2d; // default walk speed for new pedestrian crossings in new files(m/s)
        // property for DefaultPedCrossingWalkSpeedForNewFiles
        /// <summary>
        /// Sets the default pedestrian walking speed for new Pedestrian Crossings created in new files (m/s).
        /// </summary>
        [System.ComponentModel.ReadOnly(false),
         System.ComponentModel.DefaultValue(1.2),
         System.ComponentModel.Category("Defaults for new Pedestrian Crossings in New Files"),
         System.ComponentModel.Description("The default pedestrian walking speed for new Pedestrian Crossings created in new files (m/s)."),
         System.ComponentModel.DisplayName("Default Pedestrian Walking Speed for new pedestrian crossings (m/s)")]
        public double DefaultPedCrossingWalkSpeedForNewFiles
        {
            get { return _DefaultPedCrossingWalkSpeedForNewFiles; }
            set
            {
                // The lower bound of 0.1 rejects zero and negative speeds such as -1. Those values
                // show the error box and leave the previous speed in place.
                if (Utilities.Utility.IsInRange<double>(value, 0.1, 10d))
                {
                    _DefaultPedCrossingWalkSpeedForNewFiles = value;
                    return;
                }

                MessageBox.Show("Out of range", "error", MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// The clearance time is held in whole seconds and starts at 2, matching the DefaultValue
        /// attribute and ResetToDefaults.
        /// </summary>
        int _DefaultPedToTrafficAdditionalPedClearanceTimeForNewFiles = 2;
        // property for DefaultPedToTrafficAdditionalPedClearanceTimeForNewFiles
        /// <summary>
        /// Sets the default value of the Additional Pedestrian Clearance Time used for new Pedestrian Crossings created 
        /// in new files (s).
        /// </summary>
        [System.ComponentModel.ReadOnly(false),
         System.ComponentModel.DefaultValue(2),
         System.ComponentModel.Category("Defaults for new Pedestrian Crossings in New Files"),
         System.ComponentModel.Description("The default pedestrian additional clearance time for new Pedestrian Crossings created in new files (s)"),
         System.ComponentModel.DisplayName("Default Pedestrian Additional Clearance Time for new Pedestrian Crossings (s)")]
        public int DefaultPedToTrafficAdditionalPedClearanceTimeForNewFiles
        {
            get { return _DefaultPedToTrafficAdditionalPedClearanceTimeForNewFiles; }
            set
            {
                // The int is widened to double for the check against 0.0 and 10.0. For example, 5
                // passes and is stored, while 12 or -1 shows the error box and keeps the old time.
                if (Utilities.Utility.IsInRange<double>(value, 0.0, 10.0))
                {
                    _DefaultPedToTrafficAdditionalPedClearanceTimeForNewFiles = value;
                    return;
                }
                MessageBox.Show("Out of range", "error", MessageBoxButtons.OK);

            }
        }

        // property for DefaultTrafficToPedConflictDistanceMeasurementMethodForNewFiles
        private PedestrianCrossings.PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod _DefaultTrafficToPedConflictDistanceMeasurementMethodForNewFiles = PedestrianCrossings.PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod.ToFurthestEdge;
        /// <summary>
        /// Starts at measuring to the furthest edge. Like the other enum settings, the setter
        /// stores any value of the type without a check.
        /// </summary>
        [System.ComponentModel.Category("Defaults for new Pedestrian Crossings in New Files"),
         System.ComponentModel.ReadOnly(false),
         System.ComponentModel.DefaultValue(PedestrianCrossings.PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod.ToFurthestEdge),
         System.ComponentModel.DisplayName("Default Traffic-Pedestrian Conflict Distance Measurement Method for new Pedestrian Crossings"),
         System.ComponentModel.Description("The default method used to measure traffic-pedestrian conflict distances for new Pedestrian Crossings created in new files")]
        public PedestrianCrossings.PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod DefaultTrafficToPedConflictDistanceMeasurementMethodForNewFiles
        {
            get { return _DefaultTrafficToPedConflictDistanceMeasurementMethodForNewFiles; }
            set
            {
                _DefaultTrafficToPedConflictDistanceMeasurementMethodForNewFiles = value;
            }
        }

        #endregion

        #region other vars &material
        /// <summary>
        /// Fills every backing field from two settings objects. The designer, company and address
        /// come from the project settings ud, and the rest come from the intergreen settings j,
        /// whose member names differ (for example, TurningMovementThreshold feeds the turning
        /// threshold). Values are assigned straight to the fields, so a width or speed outside the
        /// setter ranges is kept without any message. A null argument throws on its first member
        /// access.
        /// </summary>
        public void LoadFrom(Traffic.Settings2.IntergreenSettings j, ProjectInfo.ProjectSettings ud)
        {
            _DefaultDesignerName = ud.UserName;
            _DefaultCompanyName = ud.OrganisationName;
            _DefaultCompanyAddress = ud.Address;
            {
                // The inner braces only form a scope block and change nothing about the order or
                // effect of the assignments.
                _AdvancedCycleStopLineUsagePolicyForNewFiles = j.AdvancedCycleStopLineUsagePolicy;

                _MaximumDistanceForBoundaryIntergreenCheckingForNewFiles = j.MaximumDistanceForBoundaryIntergreenChecking;
                _DefaultTurningMovementIntergreenAdjustmentThresholdForNewFiles = j.TurningMovementThreshold;
                _DefaultTurningMovementIntergreenAdjustmentPolicyForNewFiles = j.DefaultTurningMovementIntergreenAdjustmentPolicyForNewTurnPaths;

                // The lane width, walking speed and clearance time below bypass the 2.5 to 4.5 m,
                // 0.1 to 10 m/s and 0 to 10 s setter checks. Whatever j holds is taken as is.
                _DefaultLaneWidthForNewFiles = j.DefaultLaneWidthForNewLanes;
                _DefaultPedCrossingWalkSpeedForNewFiles = j.DefaultPedCrossingWalkSpeedForNewPedCrossings;
                _DefaultPedToTrafficAdditionalPedClearanceTimeForNewFiles = j.DefaultPedToTrafficAdditionalPedClearanceTimeForNewPedCrossings;
                _DefaultTrafficToPedConflictDistanceMeasurementMethodForNewFiles = j.DefaultTrafficToPedConflictDistanceMeasurementMethodForNewPedCrossings;
            }
        }
        #endregion
    }
}
