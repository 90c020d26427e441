/*
 * Collects the intergreen reports for one change from a stopping phase to a starting phase, and
 * lazily derives from them the governing report and the distinct lanes and pedestrian crossings
 * involved. Reports are added with AddLink or cleared with Rebuild. Each query calls Evaluate when
 * no governing report is cached, so results always reflect the current report list. Enumerating
 * the sequence yields the raw reports in the order they were added.
 */
using System.Collections;
using System.Collections.Generic;
using Intergreen;
using PedestrianCrossings;
using Signals3;
using TrafficSignals;
using TurnPaths;

namespace App.Signals
{
    public class PhaseSequence : IEnumerable<IntergreenReport>
    {
        // Fields
        private readonly object stoppingPhase;
        private readonly object startingPhase;
        /// <summary>
        /// Source data; the four lane and crossing lists below are derived from it by Evaluate and
        /// are only valid while currentLink is non-null.
        /// </summary>
        private readonly List<IntergreenReport> links;
        private readonly List<SignalLane> stoppingLanes;
        private readonly List<SignalLane> startingLanes;
        private readonly List<PedCrossing> stoppingCrossings;
        private readonly List<PedCrossing> startingCrossings;
        /// <summary>
        /// Doubles as the cache flag: null means the derived lists must be rebuilt before they are
        /// read.
        /// </summary>
        private IntergreenReport currentLink;

        public PhaseSequence(SignalPhase stoppingPhase, SignalPhase startingPhase)
        {
            this.stoppingPhase = stoppingPhase;
            this.startingPhase = startingPhase;
            links = new List<IntergreenReport>();
            stoppingLanes = new List<SignalLane>();
            startingLanes = new List<SignalLane>();
            stoppingCrossings = new List<PedCrossing>();
            startingCrossings = new List<PedCrossing>();
        }

        // Properties
        public SignalPhase StoppingPhase
        {
            get
            {
                return (SignalPhase)stoppingPhase;
            }
        }

        public SignalPhase StartingPhase
        {
            get
            {
                return (SignalPhase)startingPhase;
            }
        }

        // Methods
        public int LinkCount()
        {
            return links.Count;
        }

        /// <summary>
        /// Clearing currentLink invalidates the derived lists, so the next query re-runs Evaluate
        /// over the enlarged list.
        /// </summary>
        public void AddLink(IntergreenReport link)
        {
            links.Add(link);
            currentLink = null;
        }

        /// <summary>
        /// Empties the reports and every derived list; queries afterwards return empty lists and a
        /// null current link.
        /// </summary>
        public void Rebuild()
        {
            links.Clear();
            currentLink = null;
            stoppingLanes.Clear();
            startingLanes.Clear();
            stoppingCrossings.Clear();
            startingCrossings.Clear();
        }

        /// <summary>
        /// The returned list is the live field, so a later Evaluate clears and refills the same
        /// instance a caller may still hold.
        /// </summary>
        public IEnumerable<SignalLane> GetStartSignals()
        {
            if (currentLink == null)
            {
                Evaluate();
            }
            return stoppingLanes;
        }

        public IEnumerable<SignalLane> GetStopSignals()
        {
            if (currentLink == null)
            {
                Evaluate();
            }
            return startingLanes;
        }

        public IEnumerable<PedCrossing> GetStoppingCrossings()
        {
            if (currentLink == null)
            {
                Evaluate();
            }
            return stoppingCrossings;
        }

        public IEnumerable<PedCrossing> GetStartingCrossings()
        {
            if (currentLink == null)
            {
                Evaluate();
            }
            return startingCrossings;
        }

        /// <summary>
        /// With no reports, Evaluate leaves this null, so it returns null and every query re-runs
        /// Evaluate.
        /// </summary>
        public IntergreenReport CurrentLink()
        {
            if (currentLink == null)
            {
                Evaluate();
            }
            return currentLink;
        }

        /// <summary>
        /// Rebuilds everything from scratch in one pass over the reports.
        /// </summary>
        private void Evaluate()
        {
            currentLink = null;
            stoppingLanes.Clear();
            startingLanes.Clear();
            stoppingCrossings.Clear();
            startingCrossings.Clear();

            foreach (IntergreenReport link in links)
            {
                TurnPath stoppingStream = link.StoppingStream();
                SignalLane stoppingLane = stoppingStream != null ? stoppingStream.GetFromLane() : null;
                // Contains keeps each lane once even when several reports share it, and preserves
                // first-seen order.
                if (stoppingLane != null && !stoppingLanes.Contains(stoppingLane))
                {
                    stoppingLanes.Add(stoppingLane);
                }

                TurnPath startingStream = link.StartingStream();
                SignalLane startingLane = startingStream != null ? startingStream.GetFromLane() : null;
                if (startingLane != null && !startingLanes.Contains(startingLane))
                {
                    startingLanes.Add(startingLane);
                }

                // Crossings are deduplicated the same way; reports without a crossing contribute
                // nothing here.
                if (link.StoppingPedCrossing != null && !stoppingCrossings.Contains(link.StoppingPedCrossing))
                {
                    stoppingCrossings.Add(link.StoppingPedCrossing);
                }

                if (link.StartingPedCrossing != null && !startingCrossings.Contains(link.StartingPedCrossing))
                {
                    startingCrossings.Add(link.StartingPedCrossing);
                }

                // Picks the largest intergreen, breaking ties by larger distance; on a full tie
                // the earlier report is kept. For reports (intergreen 5, distance 10), (7, 3) and
                // (7, 8), the third is chosen.
                if (currentLink == null)
                {
                    currentLink = link;
                }
                else if (link.Intergreen() > currentLink.Intergreen())
                {
                    currentLink = link;
                }
                else if (link.Intergreen() == currentLink.Intergreen() && link.Distance() > currentLink.Distance())
                {
                    currentLink = link;
                }
            }
        }

        /// <summary>
        /// Iterates the raw reports, including ones that share lanes, not the deduplicated lists.
        /// </summary>
        public IEnumerator<IntergreenReport> GetEnumerator()
        {
            return links.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
