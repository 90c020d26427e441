/*
 * Stores turn paths keyed by their pair of from and to lanes. Add takes the key from the path's
 * own lanes, while Remove and TryGetConnection build the same kind of key from the lanes they are
 * given. Enumeration yields the stored paths, and HitTest asks each path's lane display for a
 * gesture.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using App.Input.Turns;
using Geometry5;
using TrafficSignals;
using TrafficSignals.Pairs;
using TurningMovements;
using TurnPaths;
#nullable disable 
namespace App.Registry
{
  [System.Diagnostics.DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
  public class ConnectionRegistry : IEnumerable<TurnPath>, System.Collections.IEnumerable
  {
    private readonly Dictionary<LanePair, TurnPath> connections;

    public ConnectionRegistry() => this.connections = new Dictionary<LanePair, TurnPath>();

    [System.Runtime.CompilerServices.SpecialName]
    public int ConnectionCount() => this.connections.Count;

    public void Clear()
    {
      ConnectionRegistry registry = this;
      Dictionary<LanePair, TurnPath> connections = registry.connections;
      connections.Clear();
    }

    public void Add(TurnPath path)
    {
      LanePair key = new LanePair(path.GetFromLane(), path.GetToLane());
      // Dictionary.Add throws ArgumentException when an equal lane pair is already stored, so a
      // second path between the same lanes is rejected.
      this.connections.Add(key, path);
    }

    public void Remove(SignalLane from, SignalLane to)
    {
      LanePair key = new LanePair(from, to);
      // Removing a pair that is not present does nothing.
      this.connections.Remove(key);
    }

    public bool TryGetConnection(SignalLane from, SignalLane to, out TurnPath connection) => this.connections.TryGetValue(new LanePair(from, to), out connection);

    /// <summary>
    /// Paths are tried in dictionary order, and the first non-null gesture wins. When the registry
    /// is empty or nothing is hit, the result is null. The enumerator is disposed in the finally
    /// block even if a hit test throws.
    /// </summary>
    public TurnGesture HitTest(in PointD mousePoint)
    {
      Dictionary<LanePair, TurnPath>.ValueCollection.Enumerator enumerator = this.connections.Values.GetEnumerator();
      try
      {
        while (enumerator.MoveNext())
        {
          TurnGesture gesture = ((TurningMovementItem) enumerator.Current.GetLaneDisplay()).HitTest(in mousePoint);
          if (gesture != null)
            return gesture;
        }
        return (TurnGesture) null;
      }
      finally
      {
        enumerator.Dispose();
      }
    }

    public System.Collections.Generic.IEnumerator<TurnPath> GetEnumerator()
    {
      // Adding or removing connections while this enumerator is in use makes it throw
      // InvalidOperationException.
      return (System.Collections.Generic.IEnumerator<TurnPath>) this.connections.Values.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return this.GetEnumerator();
    }

    private string GetDebuggerDisplay() => string.Format("Count = {0}", (object) this.connections.Count);
  }
}
