/*
 * Models one signal-controlled lane as a line segment with a width. The lane owns two
 * ConnectionRegistry collections of TurnPath objects and can link to a full-green SignalPhase and
 * an arrow SignalPhase. SetStart, SetEnd, SetPathStart and SetPathEnd each run the stop-line
 * enforcement after an edit. That enforcement resets or finishes the turn paths and clamps the
 * advanced cycle stop-line length again against the new usable length. SetControllingPhase keeps
 * each phase's participant list in step with the lane, while Process only drops the lane's
 * references. NotifyController passes the from and to lanes of each turn path to the owning
 * LaneCollection.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using AdvancedStopLine;
using App.Registry;
using Documents;
using Geometry10;
using Geometry4;
using Geometry5;
using JunctionLanes;
using Resources3;
using Signals3;
using TurnPaths;

namespace TrafficSignals
{
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class SignalLane
        : IDocumentPart
    {
        /// <summary>
        /// Counter shared by all instances. Each constructor call takes the current value, so the
        /// first lane gets id 1 and the next gets 2. Nothing here resets it.
        /// </summary>
        private static int nextId = 1;
        /// <summary>
        /// Display number that SetLaneNum can change, unlike id, which is fixed at construction.
        /// </summary>
        private int laneNum;
        private readonly int id;
        /// <summary>
        /// These fields are stored as object and cast back in their getters. Their real types come
        /// from the constructor: LaneCollection, AdvancedStopLineLayer, LineSegment and two
        /// ConnectionRegistry instances.
        /// </summary>
        private readonly object controller;
        private readonly object approach;
        private readonly object geometry;
        private readonly object detectors;
        private readonly object sensors;
        private double laneWidth;
        /// <summary>
        /// Stored as object and read as SignalPhase. SetControllingPhase and Process keep
        /// arrowController null whenever fullGreenController is null.
        /// </summary>
        private object fullGreenController;
        private object arrowController;
        private bool hasAdvancedCycleStopline;
        private double advancedCycleStoplineLength;

        static SignalLane()
        {
            ResourceStrings.xhr();
        }

        public SignalLane(LaneCollection network, int num, PointD start, PointD end, double laneWidth)
        {
            laneNum = num;
            id = nextId++;
            controller = network;
            approach = new AdvancedStopLineLayer(this);
            geometry = new LineSegment(start, end);
            detectors = new ConnectionRegistry();
            sensors = new ConnectionRegistry();
            // The property setter stores the width as given, without any check.
            LaneWidth = laneWidth;
            fullGreenController = null;
            arrowController = null;
            hasAdvancedCycleStopline = false;
            advancedCycleStoplineLength = 0.0;
        }

        private string GetDebuggerDisplay()
        {
            // string.Format renders a null phase letter as an empty field.
            return string.Format(
                "{0}/{1}: {2}/{3}, wid: {4}, adv: {5}, cyc: {6}", 
                laneNum, id, 
                fullGreenController == null ? null : ((SignalPhase)fullGreenController).PhaseLetter, arrowController == null ? null : ((SignalPhase)arrowController).PhaseLetter,
                laneWidth, hasAdvancedCycleStopline, advancedCycleStoplineLength);
        }

        public LaneCollection GetController()
        {
            return (LaneCollection) controller;
        }

        public AdvancedStopLineLayer GetApproach()
        {
            return (AdvancedStopLineLayer) approach;
        }

        public int LaneNum
        {
            get { return laneNum; }
        }


        internal void SetLaneNum(int num)
        {
            laneNum = num;
        }

        public LineSegment GetGeometry()
        {
            return (LineSegment) geometry;
        }

        public double GetUsableLength()
        {
            // Segment length minus two offsets taken from AdvancedStopLineLayer. A 10-unit segment
            // with offsets of 0.5 and 1.5 gives 8. SetStart and SetEnd reject any edit that would
            // bring this below 3.
            return GetGeometry().Length() - AdvancedStopLineLayer.GetHalfOffset() - AdvancedStopLineLayer.GetLineOffset();
        }

        public double GetGeometryWidth()
        {
            return GetGeometry().AngleRadians();
        }

        public void SetLength(double length)
        {
            double wrapped = AngleMath.WrapToPi(length);
            GetGeometry().pnf(wrapped);
            EnforceMaxArrowOffset();
        }

        public double LaneWidth
        {
            get { return laneWidth; }
            set
            {
                laneWidth = value;
            }
        }

        public SignalPhase FullGreenControllingPhase
        {
            get
            {
                return (SignalPhase)fullGreenController;
            }
        }

        public SignalPhase ArrowControllingPhase
        {
            get
            {
                return (SignalPhase)arrowController;
            }
        }

        public void SetControllingPhase(SignalPhase fullGreen, SignalPhase arrowPhase)
        {
            // All checks run before any state changes, so an exception leaves both controllers and
            // both phases' participant lists as they were. Each phase passed in must return true
            // from IsNotPedestrian. The two phases may not be the same object, and an arrow phase
            // needs a full-green phase.
            if (null != fullGreen && !fullGreen.IsNotPedestrian()) throw new InvalidOperationException
                ("Controlling phase mismatch for full green vs. arrow: These must both be full green or "
                 + "both be arrow.");
            if (null != arrowPhase && !arrowPhase.IsNotPedestrian()) throw new InvalidOperationException
                ("Controlling phase mismatch for full green vs. arrow: These must both be full green or "
                 + "both be arrow.");
            if (null != fullGreen && fullGreen == arrowPhase) throw new InvalidOperationException
                ("Controlling phase mismatch for full green vs. arrow: null = null.");
            if (null == fullGreen && null != arrowPhase) throw new InvalidOperationException
                (string.Format(
                    "Can't set controlling phase for {0} to {1} because it has arrow; only full green.",
                    arrowPhase.PhaseLetter, LaneNum));
            // An unchanged assignment returns early and skips the remove and re-add on the phases.
            if (fullGreen == fullGreenController && arrowPhase == arrowController)
            {
                return;
            }
            // Each slot detaches from its old phase before it attaches to the new one. A phase
            // kept in the same slot is therefore removed and then added again.
            if (null != fullGreenController)
            {
                ((SignalPhase)fullGreenController).RemoveParticipant(this);
            }
            fullGreenController = fullGreen;
            if (null != fullGreenController)
            {
                ((SignalPhase)fullGreenController).TryAddParticipant(this);
            }
            if (null != arrowController)
            {
                ((SignalPhase)arrowController).RemoveParticipant(this);
            }
            arrowController = arrowPhase;
            if (null != arrowController)
            {
                ((SignalPhase)arrowController).TryAddParticipant(this);
            }
        }

        public double AdvancedCycleStoplineLength
        {
            get { return advancedCycleStoplineLength; }
            set
            {
                // A positive value is raised to at least GetAdvancedStoplineLimit and then capped
                // at GetNominalStoplineLength. Zero and negative values skip the first step. With
                // a usable length of 10, nominal is 7.5 and the limit is min(5.625, 1.0) = 1.0. So
                // 0.4 becomes 1.0, 4 stays 4, and 9 becomes 7.5.
                double val = value;
                if (val > 0.0 && val < GetAdvancedStoplineLimit())
                {
                    val = GetAdvancedStoplineLimit();
                }
                if (val > GetNominalStoplineLength())
                {
                    val = GetNominalStoplineLength();
                }
                advancedCycleStoplineLength = val;
            }
        }

        public bool HasAdvancedCycleStopline
        {
            get { return hasAdvancedCycleStopline; }
            set { hasAdvancedCycleStopline = value; }
        }

        public double GetAdvancedStoplineLimit()
        {
            // The limit is three quarters of the nominal length, capped at 1.0. When nominal is
            // positive, the limit therefore never exceeds it; a nominal of 1.0 gives a limit of
            // 0.75.
            return Math.Min(.75 * GetNominalStoplineLength(), 1.0);
        }

        public double GetNominalStoplineLength()
        {
            return .75 * GetUsableLength();
        }

        public bool IsAdvancedCycleStoplineActive()
        {
            // Needs both the flag and a positive length; the flag alone does not make it active.
            return HasAdvancedCycleStopline && AdvancedCycleStoplineLength > 0.0;
        }

        public PointD GetStart()
        {
            return GetGeometry().Start;
        }

        public void SetStart(PointD start)
        {
            // The old start is kept so the edit can be rolled back if the usable length would fall
            // below 3.0. A rejected edit returns without an error and skips the enforcement.
            PointD oldStart = GetGeometry().Start;
            GetGeometry().Start = start;
            if (GetUsableLength() < 3.0)
            {
                GetGeometry().Start = oldStart;
                return;
            }
            EnforceMaxStoplineOffsets();
        }

        public PointD GetEnd()
        {
            return GetGeometry().End;
        }

        public void SetEnd(PointD end)
        {
            // Same rollback rule as SetStart, applied to the end point.
            PointD oldEnd = GetGeometry().End;
            GetGeometry().End = end;
            if (GetUsableLength() < 3.0)
            {
                GetGeometry().End = oldEnd;
                return;
            }
            EnforceMaxStoplineOffsets();
        }

        public bool ConflictsWith(SignalLane other)
        {
            PointD connectorofOther = other.GetGeometry().End;
            // The result depends only on whether the other lane's end point lies to the left of
            // this lane's segment.
            return GetGeometry().IsLeftOf(in connectorofOther);
        }
        
        public bool HasNoSensors()
        {
            // Counts only the sensors registry; the detectors registry is not checked.
            return ((ConnectionRegistry)sensors).ConnectionCount() == 0;
        }

        public ConnectionRegistry GetDetectors()
        {
            return (ConnectionRegistry) detectors;
        }

        public ConnectionRegistry GetSensors()
        {
            return (ConnectionRegistry) sensors;
        }

        public void SetPathStart(PointD start)
        {
            // Unlike SetStart, this has no 3.0 usable-length check before the offsets are
            // enforced.
            GetGeometry().MoveStartTo(in start);
            EnforceMaxStoplineOffsets();
        }

        public void SetPathEnd(PointD end)
        {
            GetGeometry().MoveEndTo(in end);
            EnforceMaxStoplineOffsets();
        }

        private void EnforceMaxArrowOffset()
        {
            // Resets every sensor path and finishes every detector path. Both registries are
            // enumerated as TurnPath, so an entry of any other type fails the cast.
            foreach (TurnPath path in GetSensors())
            {
                path.ResetTurnPath();
            }
            foreach (TurnPath path in GetDetectors())
            {
                path.FinishTurnPath();
            }
        }

        private void EnforceMaxAdvancedCyclingStoplineOffset()
        {
            // Repeats the setter's clamp on the stored value, because GetNominalStoplineLength
            // changes with the geometry. A stored 7.5 becomes 6 when the usable length drops from
            // 10 to 8.
            double val = advancedCycleStoplineLength;
            if (val > 0.0 && val < GetAdvancedStoplineLimit())
            {
                val = GetAdvancedStoplineLimit();
            }
            if (val > GetNominalStoplineLength())
            {
                val = GetNominalStoplineLength();
            }
            advancedCycleStoplineLength = val;
        }

        private void EnforceMaxStoplineOffsets()
        {
            EnforceMaxArrowOffset();
            EnforceMaxAdvancedCyclingStoplineOffset();
        }

        public void NotifyController()
        {
            // Detector paths and then sensor paths are copied into a list first. Neither registry
            // is being enumerated while UpdateConflicts runs, and a path held in both registries
            // is reported twice.
            List<TurnPath> paths = new List<TurnPath>();
            foreach (TurnPath path in GetDetectors())
            {
                paths.Add(path);
            }
            foreach (TurnPath path in GetSensors())
            {
                paths.Add(path);
            }
            foreach (TurnPath path in paths)
            {
                GetController().UpdateConflicts(path.GetFromLane(), path.GetToLane());
            }
        }

        public void Process(SignalPhase phase)
        {
            // Only the lane's references are cleared here; the phase's participant list is left as
            // it is, unlike in SetControllingPhase. Losing the full-green phase also drops the
            // arrow, which keeps the rule that an arrow needs a full green.
            if (fullGreenController == phase)
            {
                fullGreenController = null;
                arrowController = null;
            }
            if (arrowController == phase)
            {
                arrowController = null;
            }
        }

        public string Label()
        {
            // Reads the current laneNum, so the label changes after SetLaneNum.
            return string.Format(ResourceStrings.xhw(15170), laneNum);
        }
    }
}
