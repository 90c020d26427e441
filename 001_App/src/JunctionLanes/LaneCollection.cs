/*
 * Keeps a junction's signal lanes in a list where each lane's LaneNum equals its index plus one.
 * InsertAt and RemoveAt renumber the lanes after the change point so this holds after every add,
 * remove and move. Lookups take 1-based numbers and return null or false outside 1..Count. A turn
 * path is registered in the controller's approaches, the upstream lane's sensors and the
 * downstream lane's detectors, and both removal methods clear all three.
 */
using AdvancedStopLine;
using App.Input.Selection;
using Geometry10;
using Geometry5;
using Geometry9;
using Resources3;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TrafficSignals;
using TurnPaths;

namespace JunctionLanes
{
	public class LaneCollection : IEnumerable<SignalLane>, IEnumerable
	{
		/// <summary>
		/// Owner of the approaches collection that turn paths are added to and removed from.
		/// </summary>
		private readonly SignalController controller;

		private readonly List<SignalLane> lanes;

		public LaneCollection(SignalController controller)
		{
			this.controller = controller;
			lanes = new List<SignalLane>();
		}

		public SignalController GetJunction()
		{
			return controller;
		}

		public int GetLaneCount()
		{
			return lanes.Count;
		}

		public int GetNextLaneNumber()
		{
			// Numbers run from 1 with no gaps, so Count + 1 is the append position: with 3 lanes
			// it returns 4.
			return lanes.Count + 1;
		}

		public int CountUnblockedLanes()
		{
			return lanes.Count((SignalLane lane) => !lane.HasNoSensors());
		}

		public IEnumerable<SignalLane> GetOpenLanes()
		{
			return from lane in lanes
				where !lane.HasNoSensors()
				select lane;
		}

		public IEnumerable<SignalLane> GetLanesByDescendingNumber()
		{
			return from lane in lanes
				orderby lane.LaneNum descending
				select lane;
		}

		public SignalLane AddLane(int laneNum)
		{
			return InsertLane(laneNum, new PointD(10.0, 10.0), new PointD(20.0, 20.0), 3.0);
		}

		public SignalLane InsertLane(int laneNum, PointD start, PointD end, double laneWidth)
		{
			// A number above Count + 1 would leave a gap in the numbering.
			if (laneNum > lanes.Count + 1)
			{
				throw new InvalidOperationException(ResourceStrings.xhw(72672));
			}
			SignalLane lane = new SignalLane(this, laneNum, start, end, laneWidth);
			InsertAt(laneNum, lane);
			return lane;
		}

		public bool TryGetLane(int laneNum, out SignalLane lane)
		{
			if (laneNum < 1 || laneNum > lanes.Count)
			{
				lane = null;
				return false;
			}
			lane = lanes[laneNum - 1];
			return true;
		}

		public SignalLane GetLaneByNumber(int laneNum)
		{
			if (laneNum < 1 || laneNum > lanes.Count)
			{
				return null;
			}
			return lanes[laneNum - 1];
		}

		public void RemoveLane(SignalLane lane)
		{
			lane.NotifyController();
			// RemoveAt reads the lane's current number, so -1 is set only after removal, marking
			// the lane as no longer listed.
			RemoveAt(lane.LaneNum);
			lane.SetLaneNum(-1);
		}

		public void MoveLane(SignalLane lane, int laneNum)
		{
			// Checked against Count before removal, and the removal leaves Count - 1 lanes, so
			// InsertAt then accepts any number up to the old Count.
			if (laneNum > lanes.Count)
			{
				throw new InvalidOperationException(ResourceStrings.xhw(72672));
			}
			RemoveAt(lane.LaneNum);
			lane.SetLaneNum(laneNum);
			InsertAt(laneNum, lane);
		}

		private void InsertAt(int laneNum, SignalLane lane)
		{
			if (laneNum > lanes.Count + 1)
			{
				throw new InvalidOperationException(ResourceStrings.xhw(72672));
			}
			// Example: inserting at 2 into lanes 1..3 gives the lanes at indices 1 and 2 the
			// numbers 3 and 4, and the new lane takes index 1 as number 2; inserting at Count + 1
			// just appends.
			lane.SetLaneNum(laneNum);
			int index = laneNum - 1;
			if (index != lanes.Count)
			{
				for (int i = index; i < lanes.Count; i++)
				{
					lanes[i].SetLaneNum(i + 2);
				}
				lanes.Insert(index, lane);
			}
			else
			{
				lanes.Add(lane);
			}
		}

		private void RemoveAt(int laneNum)
		{
			int num = laneNum - 1;
			// Example: removing 2 from lanes 1..4 gives old lane 3 (index 2) number 2 and old lane
			// 4 number 3, before the list shifts down.
			for (int i = num + 1; i < lanes.Count; i++)
			{
				lanes[i].SetLaneNum(i);
			}
			lanes.RemoveAt(num);
		}

		public bool HasConflict(SignalLane fromLane, SignalLane toLane)
		{
			TurnPath turnPath;
			// True when the approaches hold no connection from fromLane to toLane.
			return !controller.GetApproaches().TryGetConnection(fromLane, toLane, out turnPath);
		}

		public TurnPath GetOrCreateTurnPath(SignalLane fromLane, SignalLane toLane)
		{
			// A new path is built on every call, and its ends are snapped onto the lanes only
			// after it is in all three collections.
			TurnPath turnPath = new TurnPath(fromLane, toLane);
			controller.GetApproaches().Add(turnPath);
			fromLane.GetSensors().Add(turnPath);
			toLane.GetDetectors().Add(turnPath);
			turnPath.ResetTurnPath();
			turnPath.FinishTurnPath();
			return turnPath;
		}

		public void UpdateConflicts(SignalLane fromLane, SignalLane toLane)
		{
			fromLane.GetSensors().Remove(fromLane, toLane);
			toLane.GetDetectors().Remove(fromLane, toLane);
			controller.GetApproaches().Remove(fromLane, toLane);
		}

		public void RemoveTurnPath(TurnPath turnPath)
		{
			SignalLane fromLane = turnPath.GetFromLane();
			SignalLane toLane = turnPath.GetToLane();
			fromLane.GetSensors().Remove(fromLane, toLane);
			toLane.GetDetectors().Remove(fromLane, toLane);
			controller.GetApproaches().Remove(fromLane, toLane);
		}

		public void AddTurningLane(SignalLane lane, bool toLeft)
		{
			LineSegment segment = new LineSegment((LineSegment)lane.GetGeometry());
			// The copy is shifted sideways by one lane width, negative for left, then appended as
			// the highest-numbered lane with the same phases and advanced stop line settings.
			segment.ParallelOffset(toLeft ? (0.0 - lane.LaneWidth) : lane.LaneWidth);
			SignalLane newLane = InsertLane(GetNextLaneNumber(), segment.Start, segment.End, lane.LaneWidth);
			newLane.SetControllingPhase(lane.FullGreenControllingPhase, lane.ArrowControllingPhase);
			newLane.HasAdvancedCycleStopline = lane.HasAdvancedCycleStopline;
			newLane.AdvancedCycleStoplineLength = lane.AdvancedCycleStoplineLength;
		}

		public SelectionGesture HitTest(in PointD mousePoint)
		{
			// Lanes are tried in number order, and the first non-null hit is returned.
			foreach (SignalLane lane in lanes)
			{
				SelectionGesture hit = ((AdvancedStopLineLayer)lane.GetApproach()).HitTest(in mousePoint);
				if (hit != null)
				{
					return hit;
				}
			}
			return null;
		}

		public IEnumerator<SignalLane> GetEnumerator()
		{
			return lanes.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
