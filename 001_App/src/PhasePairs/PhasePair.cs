/*
 * Identifies an ordered pair of signal phases, one stopping and one starting, as an immutable
 * value usable as a dictionary or set key; both equality and hashing depend on which phase fills
 * which role.
 */
using System;
using System.Diagnostics;
using Resources3;
using Signals3;

namespace PhasePairs;

[DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
public readonly struct PhasePair : IEquatable<PhasePair>
{
    private readonly SignalPhase _stoppingPhase;
    private readonly SignalPhase _startingPhase;

    static PhasePair()
    {
        ResourceStrings.xhr();
    }

    public PhasePair(SignalPhase stoppingPhase, SignalPhase startingPhase)
    {
        _stoppingPhase = stoppingPhase;
        _startingPhase = startingPhase;
    }

    public SignalPhase StoppingPhase => _stoppingPhase;
    public SignalPhase StartingPhase => _startingPhase;

    public string GetDebuggerDisplay2() => string.Concat(_stoppingPhase?.PhaseLetter, LoadString(37064), _startingPhase?.PhaseLetter);

    public bool Equals(PhasePair other)
    {
        // object.Equals treats two nulls as equal, so the pair (A, B) does not equal (B, A).
        return object.Equals(_stoppingPhase, other._stoppingPhase) && object.Equals(_startingPhase, other._startingPhase);
    }

    public override bool Equals(object obj)
    {
        return obj is PhasePair other && Equals(other);
    }

    public override int GetHashCode()
    {
        // A null phase hashes as 0; multiplying by 397 before the XOR keeps swapped pairs from
        // always colliding.
        int hash = _stoppingPhase != null ? _stoppingPhase.GetHashCode() : 0;
        return (hash * 397) ^ (_startingPhase != null ? _startingPhase.GetHashCode() : 0);
    }

    private string GetDebuggerDisplay() => string.Concat(_stoppingPhase.PhaseLetter, LoadString(37076), _startingPhase.PhaseLetter);

    private static string LoadString(int id) => (string)ResourceStrings.xhw(id);
}
