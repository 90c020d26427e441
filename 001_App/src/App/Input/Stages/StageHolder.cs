/*
 * Holds one stage index, set at construction and read back unchanged. Callers such as
 * CompositeGesture create it only for a nonzero index.
 */
using Bootstrap;
using Infrastructure;
using Resources3;

namespace App.Input.Stages
{
    public class StageHolder : SingletonBase
    {
        public StageHolder(int stageIndex)
        {
            StageHolder.PrepareStageRuntime();
            this.stageIndex = stageIndex;
        }

        public int GetStageIndex()
        {
            return this.stageIndex;
        }

        static StageHolder()
        {
            ResourceStrings.xhr();
        }

        internal static void PrepareStageRuntime()
        {
            InitGuard.EnsureInitialized();
        }

        /// <summary>
        /// Reports whether the shared static slot is null. GetStageInstance casts that same slot
        /// and returns null while it is empty.
        /// </summary>
        internal static bool IsStageInstanceMissing()
        {
            return StageHolder.sharedInstance == null;
        }

        internal static StageHolder GetStageInstance()
        {
            return (StageHolder)StageHolder.sharedInstance;
        }

        private readonly int stageIndex;

        internal static object sharedInstance;
    }
}
