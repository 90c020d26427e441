using Geometry.Vectors;
using Host;
using quickGreen.JunctionModelGeometry.TrafficGeometry;
using Resources3;
using Signals3;
using Splines;
using System.Collections.Generic;
using System.Diagnostics;
using Traffic.Settings2;
using TrafficSignals;
using TrafficSignals.Conflicts;
using TurningMovements;

namespace TurnPaths
{
	[DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
	public class TurnPath
	{
		private readonly SignalLane fromLane;

		private readonly SignalLane toLane;

		private readonly BezierSpline turnGeometry;

		private int movementIndex;

		private eTurningMovementIntergreenAdjustmentPolicy intergreenAdjustmentPolicy;

		private bool controlledByArrowPhase;

		private readonly TurningMovementItem laneDisplay;

		public TurnPath(SignalLane fromLane, SignalLane toLane)
		{
			laneDisplay = new TurningMovementItem(this);
			this.fromLane = fromLane;
			this.toLane = toLane;
			turnGeometry = new BezierSpline();
			// The curve runs from the end of the upstream lane to the start of the downstream
			// lane.
			turnGeometry.InsertFirst(fromLane.GetEnd());
			turnGeometry.Append(toLane.GetStart());
			movementIndex = 0;
			// New paths take their intergreen policy from the application-wide junction settings
			// at construction time; later settings changes do not affect existing paths.
			intergreenAdjustmentPolicy = ((IntergreenSettings)((ConflictAnalyzer)AppSettingsStore.DataRoot).JunctionSettings).DefaultTurningMovementIntergreenAdjustmentPolicyForNewTurnPaths;
			// Paths start as arrow-controlled, so GetArrowPhase returns the upstream lane's arrow
			// phase until this is switched off.
			controlledByArrowPhase = true;
		}

		public TurningMovementItem GetLaneDisplay()
		{
			return laneDisplay;
		}

		public SignalLane GetFromLane()
		{
			return fromLane;
		}

		public SignalLane GetToLane()
		{
			return toLane;
		}

		public BezierSpline GetTurnGeometry()
		{
			return turnGeometry;
		}

		/// <summary>
		/// Phases are read live from the upstream lane, full green first then arrow; unset phases
		/// are skipped, so the list may be empty. The arrow phase is included here even when the
		/// path is not arrow-controlled.
		/// </summary>
		public IList<SignalPhase> GetPhases()
		{
			List<SignalPhase> list = new List<SignalPhase>();
			if (fromLane.FullGreenControllingPhase != null)
			{
				list.Add(fromLane.FullGreenControllingPhase);
			}
			if (fromLane.ArrowControllingPhase != null)
			{
				list.Add(fromLane.ArrowControllingPhase);
			}
			return list;
		}

		public bool IsTurnPathControlledByUpstreamLaneArrowPhase
		{
			get
			{
				return controlledByArrowPhase;
			}
			set
			{
				controlledByArrowPhase = value;
			}
		}

		public SignalPhase GetFullGreenPhase()
		{
			return fromLane.FullGreenControllingPhase;
		}

		public SignalPhase GetArrowPhase()
		{
			if (!controlledByArrowPhase)
			{
				return null;
			}
			return fromLane.ArrowControllingPhase;
		}

		public string GetDisplayName()
		{
			return fromLane.Label() + ResourceStrings.xhw(37076) + toLane.Label();
		}

		public bool IsTurningMovement
		{
			get
			{
				// Index 0, the constructor's value, means the path is not a turning movement; any
				// positive index marks one.
				return movementIndex > 0;
			}
		}

		public int GetMovementIndex()
		{
			return movementIndex;
		}

		public void SetMovementIndex(int index)
		{
			movementIndex = index;
		}

		public eTurningMovementIntergreenAdjustmentPolicy TurningMovementIntergreenAdjustmentPolicy
		{
			get
			{
				return intergreenAdjustmentPolicy;
			}
			set
			{
				intergreenAdjustmentPolicy = value;
			}
		}

		/// <summary>
		/// Brings the start of the curve back onto the end of the upstream lane, its handle along
		/// that lane. A handle keeps its length; a new one gets the default length.
		/// </summary>
		public void ResetTurnPath()
		{
			turnGeometry.SetPoint(0, fromLane.GetEnd());
			turnGeometry.StartDirection = AlongLane(fromLane, turnGeometry.StartDirection);
		}

		/// <summary>
		/// Brings the end of the curve back onto the start of the downstream lane, its handle
		/// along that lane.
		/// </summary>
		public void FinishTurnPath()
		{
			turnGeometry.SetPoint(turnGeometry.GetLastIndex(), toLane.GetStart());
			turnGeometry.EndDirection = AlongLane(toLane, turnGeometry.EndDirection);
		}

		/// <summary>
		/// Both handles point along the direction of travel, from the lane's start to its end.
		/// </summary>
		private static Vector2D AlongLane(SignalLane lane, Vector2D handle)
		{
			double length = handle.Length();
			if (length == 0.0)
			{
				length = DefaultHandleLength;
			}
			return new Vector2D(lane.GetStart(), lane.GetEnd()).Scale(length);
		}

		/// <summary>
		/// Handle length of a new path, as in every example junction.
		/// </summary>
		private static readonly double DefaultHandleLength = 10.0 * System.Math.Sqrt(2.0);

		private string GetDebuggerDisplay()
		{
			return string.Format(ResourceStrings.xhw(72774), fromLane.LaneNum, toLane.LaneNum, turnGeometry.GetTotalLength(), movementIndex);
		}
	}
}
