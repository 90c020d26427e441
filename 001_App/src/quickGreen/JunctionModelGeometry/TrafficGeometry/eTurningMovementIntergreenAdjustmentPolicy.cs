/*
 * Defines the two policies for applying turning-movement intergreen adjustments, each with
 * Description text that a description-based converter such as cCustomEnumConverter can display and
 * parse.
 */
using System.ComponentModel;

namespace quickGreen.JunctionModelGeometry.TrafficGeometry
{
    public enum eTurningMovementIntergreenAdjustmentPolicy
    {
        [Description("Only if conflict distance exceeds threshold")]
        OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold,
        [Description("Always, ignoring threshold")]
        AlwaysApplyIntergreenAdjustment
    }
}
