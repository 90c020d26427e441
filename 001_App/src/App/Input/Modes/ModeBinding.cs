using Bootstrap;
using Infrastructure;
using Resources3;

namespace App.Input.Modes
{
    public partial class ModeBinding : SingletonBase
    {
        /// <summary>
        /// Which end of a lane was hit. Body is the default, for which a gesture holds no binding.
        /// The other names speak of the same two ends: the end is the stop line where traffic
        /// enters the junction, the start is where it leaves the junction into the lane.
        /// </summary>
        public enum DataAccessor
        {
            Body,
            Start,
            End,
            Entry = End,
            Exit = Start,
            Alternate = End,
            UpstreamStopLinePosition = Start,
            DownstreamStopLinePosition = End
        }

        /// <summary>
        /// Holds the accessor exactly as passed; no check is made, so a default accessor is kept as
        /// well.
        /// </summary>
        public ModeBinding(ModeBinding.DataAccessor accessor)
        {
            ModeBinding.PrepareModeRuntime();
            this.modeSource = accessor;
        }

        public ModeBinding.DataAccessor GetModeSource()
        {
            return this.modeSource;
        }

        static ModeBinding()
        {
            ModeBinding.InitializeModeStatics();
        }

        internal static void PrepareModeRuntime()
        {
            InitGuard.EnsureInitialized();
        }

        internal static bool IsModeInstanceMissing()
        {
            return ModeBinding.sharedInstance == null;
        }

        /// <summary>
        /// Returns null while sharedInstance is unset, so callers should test IsModeInstanceMissing
        /// first.
        /// </summary>
        internal static ModeBinding GetModeInstance()
        {
            return (ModeBinding)ModeBinding.sharedInstance;
        }

        internal static void InitializeModeStatics()
        {
            ResourceStrings.xhr();
        }

        private readonly ModeBinding.DataAccessor modeSource;

        internal static object sharedInstance;
    }
}
