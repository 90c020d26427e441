/*
 * Computes the intergreen time in whole units between a stopping phase and a starting phase, and
 * builds a text report showing how it was reached. Each constructor stores its inputs and then
 * calls Calculate, which picks the vehicle or pedestrian path from the stopping phase; callers
 * read the results through the getter methods. The vehicle path maps a conflict distance onto
 * fixed distance bands, probes neighbouring bands within a settings margin to set the warning and
 * capped flags, and may add a turning-movement adjustment. All report text comes from numbered
 * resource strings.
 */
using System;
using Geometry5;
using PedestrianCrossings;
using Resources3;
using Signals3;
using Traffic.ConflictSettings;
using TurnPaths;

namespace Intergreen;

public class IntergreenReport
{
    private readonly ConflictSettings2 _settings;
    private readonly SignalPhase _stoppingPhase;
    private readonly SignalPhase _startingPhase;
    /// <summary>
    /// Each constructor sets, for each side, either a turn path or a pedestrian crossing and leaves
    /// the other null; the Describe methods branch on which one is null.
    /// </summary>
    private readonly TurnPath _stoppingStream;
    private readonly TurnPath _startingStream;
    private readonly PedCrossing _stoppingPedCrossing;
    private readonly PedCrossing _startingPedCrossing;
    private readonly PointD _position;
    private readonly double _distance;
    /// <summary>
    /// These two flags only choose which text the Describe methods append under the worst-case stop
    /// line policy; they never change the computed intergreen.
    /// </summary>
    private readonly bool _isReversed;
    private readonly bool _isStoppingSide;
    /// <summary>
    /// Results are written only by the Calculate path during construction; both flags stay false
    /// unless the vehicle path sets them.
    /// </summary>
    private int _intergreen;
    private string _report;
    private bool _hasWarning;
    private bool _isCapped;

    /// <summary>
    /// The static constructor runs once, before the type is first used, so ResourceStrings.xhr() is
    /// called before any LoadString lookup made while constructing.
    /// </summary>
    static IntergreenReport()
    {
        ResourceStrings.xhr();
    }

    public IntergreenReport(SignalPhase stoppingPhase, SignalPhase startingPhase, TurnPath stoppingStream, TurnPath startingStream, bool isReversed, bool isStoppingSide, PointD position, double distance, ConflictSettings2 settings)
    {
        _settings = settings;
        _stoppingPhase = stoppingPhase;
        _startingPhase = startingPhase;
        _stoppingStream = stoppingStream;
        _startingStream = startingStream;
        _stoppingPedCrossing = null;
        _startingPedCrossing = null;
        _position = position;
        _distance = distance;
        _isReversed = isReversed;
        _isStoppingSide = isStoppingSide;
        Calculate();
    }

    /// <summary>
    /// In this vehicle-to-pedestrian case the starting side is a crossing, so _isStoppingSide is
    /// fixed to false.
    /// </summary>
    public IntergreenReport(SignalPhase stoppingPhase, SignalPhase startingPhase, TurnPath stoppingStream, PedCrossing startingPedCrossing, bool isReversed, PointD position, double distance, ConflictSettings2 settings)
    {
        _settings = settings;
        _stoppingPhase = stoppingPhase;
        _startingPhase = startingPhase;
        _stoppingStream = stoppingStream;
        _startingStream = null;
        _stoppingPedCrossing = null;
        _startingPedCrossing = startingPedCrossing;
        _position = position;
        _distance = distance;
        _isReversed = isReversed;
        _isStoppingSide = false;
        Calculate();
    }

    /// <summary>
    /// No position or distance is supplied here, so both are zeroed.
    /// </summary>
    public IntergreenReport(SignalPhase stoppingPhase, SignalPhase startingPhase, PedCrossing stoppingPedCrossing, TurnPath startingStream, ConflictSettings2 settings)
    {
        _settings = settings;
        _stoppingPhase = stoppingPhase;
        _startingPhase = startingPhase;
        _stoppingStream = null;
        _startingStream = startingStream;
        _stoppingPedCrossing = stoppingPedCrossing;
        _startingPedCrossing = null;
        _position = new PointD(0d, 0d);
        _distance = 0d;
        _isReversed = false;
        _isStoppingSide = false;
        Calculate();
    }

    public SignalPhase StoppingPhase => _stoppingPhase;
    public SignalPhase StartingPhase => _startingPhase;
    public TurnPath StoppingStream() => _stoppingStream;
    public TurnPath StartingStream() => _startingStream;
    public PedCrossing StoppingPedCrossing => _stoppingPedCrossing;
    public PedCrossing StartingPedCrossing => _startingPedCrossing;
    public PointD Position() => _position;
    public double Distance() => _distance;
    public bool IsReversed() => _isReversed;
    public bool IsStoppingSide() => _isStoppingSide;
    public int Intergreen() => _intergreen;
    public string Report() => _report;
    public bool HasWarning() => _hasWarning;
    public bool IsCapped() => _isCapped;

    private void Calculate()
    {
        // The pedestrian branch reads _stoppingPedCrossing, which only the third constructor sets.
        if (_stoppingPhase.IsNotPedestrian())
            CalculateVehicleIntergreen();
        else
            CalculatePedestrianIntergreen();
    }

    private void CalculateVehicleIntergreen()
    {
        _report = "";
        double distance = _distance;
        // The report lists the starting line before the stopping line, and then the distance.
        _report += LoadString(35144) + Environment.NewLine;
        _report += DescribeStartingLine() + Environment.NewLine;
        _report += DescribeStoppingLine() + Environment.NewLine;
        _report += string.Format(LoadString(35186), distance, Environment.NewLine);

        // Example: a distance of 20 falls in the band from 18 up to 27, giving an intergreen of 7.
        ClearanceBand band = GetClearanceBand(distance);
        _intergreen = band.Intergreen;
        _report += band.Description;

        // Probing the bands at the distance minus and plus the margin detects a distance near a
        // band edge. With distance 20 and margin 3, 17 gives 6, which differs from 7 and sets
        // _hasWarning; 23 still gives 7, so _isCapped stays false.
        ClearanceBand lowerBand = GetClearanceBand(distance - _settings.MaximumDistanceForBoundaryIntergreenChecking);
        ClearanceBand upperBand = GetClearanceBand(distance + _settings.MaximumDistanceForBoundaryIntergreenChecking);
        if (lowerBand.Intergreen != _intergreen)
        {
            _hasWarning = true;
            _report += Environment.NewLine;
            _report += LoadString(35252);
        }

        if (upperBand.Intergreen != _intergreen)
        {
            _isCapped = true;
            _report += Environment.NewLine;
            _report += LoadString(35354);
        }

        // A movement index of zero or less means no turning adjustment, and the report ends here.
        if (_stoppingStream.GetMovementIndex() <= 0)
            return;

        // The index is added when the policy is to always adjust, or when the distance reaches the
        // CheckMode threshold; so band 7 with index 2 gives 9. Below the threshold the intergreen
        // is left unchanged and only text is appended.
        if (_stoppingStream.TurningMovementIntergreenAdjustmentPolicy == quickGreen.JunctionModelGeometry.TrafficGeometry.eTurningMovementIntergreenAdjustmentPolicy.AlwaysApplyIntergreenAdjustment || distance >= _settings.CheckMode())
        {
            _intergreen += _stoppingStream.GetMovementIndex();
            _report += Environment.NewLine;
            _report += string.Format(LoadString(35454), _stoppingStream.GetDisplayName(), _stoppingStream.GetMovementIndex(), Environment.NewLine);
            _report += string.Format(LoadString(35548), _intergreen);
        }
        else
        {
            _report += Environment.NewLine;
            _report += LoadString(35588) + _stoppingStream.GetDisplayName() + LoadString(35602) + string.Format(LoadString(35730), _settings.CheckMode());
        }
    }

    private void CalculatePedestrianIntergreen()
    {
        double crossingDistance = _stoppingPedCrossing.GetConflictDistance();
        double walkSpeed = _stoppingPedCrossing.PedCrossingWalkSpeed;
        int additionalClearanceTime = _stoppingPedCrossing.PedToTrafficAdditionalPedClearanceTime;
        // Walk time plus the fixed extra time is rounded up: a distance of 10 at speed 1.2 takes
        // about 8.33, plus 3 gives 11.33, which becomes 12.
        double clearanceTime = crossingDistance / walkSpeed + additionalClearanceTime;
        _intergreen = Convert.ToInt32(Math.Ceiling(clearanceTime));
        _report = "";
        _report += string.Format(LoadString(35844), crossingDistance, Environment.NewLine);
        _report += string.Format(LoadString(35942), crossingDistance, walkSpeed, crossingDistance / walkSpeed, Environment.NewLine);
        _report += string.Format(LoadString(36048), additionalClearanceTime, _intergreen, Environment.NewLine);
    }

    /// <summary>
    /// Each band's upper bound is exclusive, so exactly 9 lands in the second band and gives 6. Any
    /// distance below 9, including a negative one from subtracting the margin, gives 5.
    /// </summary>
    private ClearanceBand GetClearanceBand(double distance)
    {
        ClearanceBand band = new ClearanceBand();
        if (distance < 9d)
        {
            band.Description = LoadString(36194);
            band.Intergreen = 5;
        }
        else if (distance < 18d)
        {
            band.Description = LoadString(36256);
            band.Intergreen = 6;
        }
        else if (distance < 27d)
        {
            band.Description = LoadString(36322);
            band.Intergreen = 7;
        }
        else if (distance < 37d)
        {
            band.Description = LoadString(36390);
            band.Intergreen = 8;
        }
        else if (distance < 46d)
        {
            band.Description = LoadString(36458);
            band.Intergreen = 9;
        }
        else if (distance < 55d)
        {
            band.Description = LoadString(36524);
            band.Intergreen = 10;
        }
        else if (distance < 64d)
        {
            band.Description = LoadString(36594);
            band.Intergreen = 11;
        }
        else if (distance < 73d)
        {
            band.Description = LoadString(36664);
            band.Intergreen = 12;
        }
        else
        {
            // Beyond the table the intergreen rises by one per 9.144 of distance, rounded up, plus
            // 5; at 73 this is ceil(7.98) + 5 = 13, one more than the last band's 12.
            band.Intergreen = Convert.ToInt32(Math.Ceiling(distance / 9.144)) + 5;
            band.Description = string.Format(LoadString(36734), distance, band.Intergreen);
        }

        return band;
    }

    /// <summary>
    /// Uses the turn path name, or the crossing label when there is no stopping stream, then a
    /// fixed suffix. Stop line text is added only for a turn path whose from-lane has an active
    /// advanced cycle stop line, and only under the worst-case or front stop line policy.
    /// </summary>
    public string DescribeStoppingLine()
    {
        string description;
        if (_stoppingStream == null)
            description = LoadString(36860) + _stoppingPedCrossing.Label();
        else
            description = LoadString(35588) + _stoppingStream.GetDisplayName();

        description += LoadString(36890);

        if (_stoppingStream == null || !_stoppingStream.GetFromLane().IsAdvancedCycleStoplineActive())
            return description;

        quickGreen.SettingsAndDefaults.eAdvancedCycleStopLineUsagePolicy policy = _settings.AdvancedCycleStopLineUsagePolicy;
        // Under the worst-case policy, the stopping side picks its text from _isReversed,
        // while the starting side uses _isStoppingSide.
        if (policy == quickGreen.SettingsAndDefaults.eAdvancedCycleStopLineUsagePolicy.UseWorstCaseStopLine)
            description += _isReversed ? LoadString(36960) : LoadString(36934);
        else if (policy == quickGreen.SettingsAndDefaults.eAdvancedCycleStopLineUsagePolicy.UseFrontStopLine)
            description += LoadString(36984);

        return description;
    }

    /// <summary>
    /// This is the starting-side counterpart; with the second constructor there is no starting
    /// stream, so the starting crossing's label is used.
    /// </summary>
    public string DescribeStartingLine()
    {
        string description;
        if (_startingStream == null)
            description = LoadString(36860) + _startingPedCrossing.Label();
        else
            description = LoadString(35588) + _startingStream.GetDisplayName();

        description += LoadString(37018);

        if (_startingStream == null || !_startingStream.GetFromLane().IsAdvancedCycleStoplineActive())
            return description;

        quickGreen.SettingsAndDefaults.eAdvancedCycleStopLineUsagePolicy policy = _settings.AdvancedCycleStopLineUsagePolicy;
        if (policy == quickGreen.SettingsAndDefaults.eAdvancedCycleStopLineUsagePolicy.UseWorstCaseStopLine)
            description += _isStoppingSide ? LoadString(36960) : LoadString(36934);
        else if (policy == quickGreen.SettingsAndDefaults.eAdvancedCycleStopLineUsagePolicy.UseFrontStopLine)
            description += LoadString(36984);

        return description;
    }

    /// <summary>
    /// Every report text is looked up by numeric id and cast to string.
    /// </summary>
    private static string LoadString(int id) => (string)ResourceStrings.xhw(id);

    /// <summary>
    /// Pairs a banded intergreen with the text that explains it.
    /// </summary>
    private class ClearanceBand
    {
        public int Intergreen;
        public string Description;
    }
}
