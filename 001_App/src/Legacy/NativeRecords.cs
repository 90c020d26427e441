/*
 * Declares plain data structs of integer, long, byte, pointer and nested fields, plus an enum with
 * two explicit uint codes marked obsolete. The structs hold no logic, so any rules on their values
 * come from the code that fills and reads them.
 */
using System;

namespace Legacy
{
    /// <summary>
    /// The underlying type is uint and both values are set explicitly, so they do not follow the
    /// default 0, 1 sequence.
    /// </summary>
    public enum LegacyCode : uint
    {
        [Obsolete]
        LegacyFirst = 68u,
        [Obsolete]
        LegacySecond = 72u
    }
}

namespace Geometry8
{
    /// <summary>
    /// Groups three ou.NativeRect fields with an IntPtr tag; being a struct, assignment copies all
    /// four fields.
    /// </summary>
    internal struct PointTriple
    {
        public ou.NativeRect PointA;
        public ou.NativeRect PointB;
        public ou.NativeRect PointC;
        public IntPtr Tag;
    }
}

namespace Grid2
{
    public struct GridCell
    {
        public int Column;
        public int Row;
    }
}

namespace Records2
{
    internal struct RecordHeader
    {
        public int Width;
        public int Height;
        /// <summary>
        /// The struct only stores this address and has no code to allocate or release what it
        /// points to.
        /// </summary>
        public IntPtr DataPointer;
        public int Flags;
    }
}

namespace Timing
{
    public struct TimingRecord
    {
        public int Index;
        public int Count;
        public long Timestamp;
        public int Left;
        public int Right;
        /// <summary>
        /// Offset is a struct, so its X and Y are held inline in each TimingRecord rather than
        /// referenced.
        /// </summary>
        public Offsets.Offset Offset;
        public int Version;
        public oz.aku Status;
    }
}

namespace Lanes
{
    public struct LaneRecord
    {
        public int Id;
        /// <summary>
        /// Entry and Exit are internal, so code outside this assembly sees only the public fields
        /// of LaneRecord.
        /// </summary>
        internal ou.NativeRect Entry;
        internal ou.NativeRect Exit;
        public byte Flag;
        public int LaneCount;
        public int Capacity;
    }
}

namespace ExtendedRecords
{
    public struct ExtendedRecord
    {
        public int Id;
        public Offsets.Offset Origin;
        public Offsets.Offset Target;
        public long TimeA;
        public long TimeB;
        public long TimeC;
        public long TimeD;
        public long TimeE;
        public long TimeF;
        public int Code;
        public long Metric1;
        public long Metric2;
        public long Metric3;
        public long Metric4;
        public long Metric5;
        public long Metric6;
        public long Metric7;
    }
}

namespace Offsets
{
    public struct Offset
    {
        public int X;
        public int Y;
    }
}
