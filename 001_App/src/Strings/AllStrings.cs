// Stand-in for a hidden string table: the program's own texts for the pedestrian crossing
// window are not part of this source. Each member answers its own name, the same on every call;
// no text of the program is held here. Caller: TrafficUi/PedestrianCrossingForm.cs.

namespace Strings
{
    internal static class AllStrings
    {
        public static string PedCrossing_ControllingPhase_Error => nameof(PedCrossing_ControllingPhase_Error);

        public static string CrossingPhaseChanged_Format => nameof(CrossingPhaseChanged_Format);

        public static string PedCrossing_Number_Error => nameof(PedCrossing_Number_Error);

        public static string PedCrossing_Renumbered_Format => nameof(PedCrossing_Renumbered_Format);

        public static string ConflictDistance_Error => nameof(ConflictDistance_Error);

        public static string ConflictDistance_Format_Error => nameof(ConflictDistance_Format_Error);

        public static string ConflictDistance_Changed_Format => nameof(ConflictDistance_Changed_Format);

        public static string ConflictDistance_Override_Format => nameof(ConflictDistance_Override_Format);

        public static string WalkSpeed_Error => nameof(WalkSpeed_Error);

        public static string WalkSpeed_Format_Error => nameof(WalkSpeed_Format_Error);

        public static string WalkSpeed_Changed_Format => nameof(WalkSpeed_Changed_Format);

        public static string ClearanceTime_Error => nameof(ClearanceTime_Error);

        public static string ClearanceTime_Format_Error => nameof(ClearanceTime_Format_Error);

        public static string ClearanceTime_Changed_Format => nameof(ClearanceTime_Changed_Format);

        public static string CheckData_Trafic2Ped_Request_Format => nameof(CheckData_Trafic2Ped_Request_Format);
    }
}
