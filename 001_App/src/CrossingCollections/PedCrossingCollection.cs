/*
 * Keeps an ordered list of pedestrian crossings numbered from 1, where each crossing's stored
 * number always equals its list position plus one. Create, InsertAt and Remove go through the
 * private InsertPedCrossing and DeletePedCrossing, which shift neighbours and rewrite their
 * numbers so this stays true. Lookups take these 1-based numbers. HitTest asks each crossing's hit
 * tester in order and returns the first gesture found.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Input.Composite;
using Geometry10;
using Geometry5;
using Geometry9;
using PedestrianCrossings;

namespace CrossingCollections
{
    public class PedCrossingCollection : IEnumerable<PedCrossing>
    {
        /// <summary>
        /// Held as object, but it is only ever set from the SignalController constructor argument,
        /// so the cast in GetLayer succeeds.
        /// </summary>
        private readonly object _parent;
        /// <summary>
        /// Position index0 holds the crossing numbered index0 + 1; every insert and delete below
        /// rewrites the numbers of the crossings it shifts so this stays true.
        /// </summary>
        private readonly List<PedCrossing> _pedCrossingDivisions = new List<PedCrossing>();

        public PedCrossingCollection(SignalController parent)
        {
            _parent = parent;
        }

        public SignalController GetLayer() => (SignalController)_parent;

        public int GetCrossingCount() => _pedCrossingDivisions.Count;

        /// <summary>
        /// The number a newly appended crossing would get: with three crossings this is 4, the
        /// highest value Create accepts.
        /// </summary>
        public int GetNextIndex() => _pedCrossingDivisions.Count + 1;

        /// <summary>
        /// Points 0 and 1 form the first stud line and the second runs from point 3 to point 2, the
        /// reverse of list order, so the list must hold at least four points.
        /// </summary>
        public PedCrossing CreateFromPoints(int crossingDivisionId, IReadOnlyList<PointD> points, double pAssumedPedCrossingWidth, int additionalPedClearanceTime, PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod pTrafficToPedConflictDistanceMeasurementMethod)
        {
            return Create(crossingDivisionId, new LineSegment(points[0], points[1]), new LineSegment(points[3], points[2]), pAssumedPedCrossingWidth, additionalPedClearanceTime, pTrafficToPedConflictDistanceMeasurementMethod);
        }

        /// <summary>
        /// Builds a crossing with fixed geometry and fixed settings (1.2, 2, ToFurthestEdge) at the
        /// given number.
        /// </summary>
        public PedCrossing CreateDefault(int crossingDivisionId)
        {
            return Create(crossingDivisionId, new LineSegment(50d, 50d, 100d, 100d), new LineSegment(50d, 100d, 100d, 150d), 1.2, 2, PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod.ToFurthestEdge);
        }

        public PedCrossing Create(int crossingDivisionId, LineSegment studEnd1, LineSegment studEnd2, double pAssumedPedCrossingWidth, int additionalPedClearanceTime, PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod pTrafficToPedConflictDistanceMeasurementMethod)
        {
            // A number equal to count plus one appends; a smaller one inserts before the crossing
            // that held that number, which moves up by one.
            if (crossingDivisionId > _pedCrossingDivisions.Count + 1)
                throw new InvalidOperationException("Unable To Add or Remove Ped CrossingNum Detail. Insertion Invalid");
            PedCrossing pedCrossing = new PedCrossing(this, crossingDivisionId, studEnd1, studEnd2, pAssumedPedCrossingWidth, additionalPedClearanceTime, pTrafficToPedConflictDistanceMeasurementMethod);
            // InsertPedCrossing assigns the final number and renumbers the crossings after it.
            InsertPedCrossing(crossingDivisionId, pedCrossing);
            return pedCrossing;
        }

        /// <summary>
        /// Numbers are 1-based; anything outside 1 to count yields false with a null crossing
        /// rather than throwing.
        /// </summary>
        public bool TryGetAt(int pedCrossingNum, out PedCrossing pedCrossing)
        {
            if (pedCrossingNum > 0 && pedCrossingNum <= _pedCrossingDivisions.Count)
            {
                pedCrossing = _pedCrossingDivisions[pedCrossingNum - 1];
                return true;
            }
            pedCrossing = null;
            return false;
        }

        /// <summary>
        /// Same bounds as TryGetAt, returning null for a number out of range.
        /// </summary>
        public PedCrossing GetAt(int pedCrossingNum)
        {
            if (pedCrossingNum > 0 && pedCrossingNum <= _pedCrossingDivisions.Count)
                return _pedCrossingDivisions[pedCrossingNum - 1];
            return null;
        }

        /// <summary>
        /// Finds the crossing by its stored number, not by reference, so that number must match its
        /// position; later crossings move down by one and the removed one is marked -1 as no longer
        /// listed.
        /// </summary>
        public void Remove(PedCrossing value)
        {
            DeletePedCrossing(value.PedCrossingNum);
            value.SetPedCrossingNum(-1);
        }

        public void InsertAt(PedCrossing value, int pedCrossingNum)
        {
            // Checked against the count before the crossing is taken out, so after the delete the
            // largest allowed number is the new count plus one and moving to the end appends. With
            // three crossings, moving crossing 1 to 3 deletes it (the others become 1 and 2), then
            // adds it at the end as 3.
            if (pedCrossingNum > _pedCrossingDivisions.Count)
                throw new InvalidOperationException("Unable To Add or Remove Ped CrossingNum Detail. Insertion Invalid");
            DeletePedCrossing(value.PedCrossingNum);
            value.SetPedCrossingNum(pedCrossingNum);
            InsertPedCrossing(pedCrossingNum, value);
        }

        /// <summary>
        /// Example with three crossings, inserting at 2: index0 is 1, the crossings at indices 1
        /// and 2 become numbers 3 and 4, and the new one goes in at index 1 as number 2.
        /// </summary>
        private void InsertPedCrossing(int pedCrossingNum, PedCrossing pedCrossing)
        {
            if (pedCrossingNum > _pedCrossingDivisions.Count + 1)
                throw new InvalidOperationException("Unable To Add or Remove Ped CrossingNum Detail. Insertion Invalid");
            pedCrossing.SetPedCrossingNum(pedCrossingNum);
            int pedCrossingIndex0 = pedCrossingNum - 1;
            if (pedCrossingIndex0 == _pedCrossingDivisions.Count)
            {
                _pedCrossingDivisions.Add(pedCrossing);
                return;
            }
            // Renumbering happens before the insert, so index0 + 2 is each crossing's position
            // after it shifts up one.
            for (int index0 = pedCrossingIndex0; index0 < _pedCrossingDivisions.Count; index0++)
                _pedCrossingDivisions[index0].SetPedCrossingNum(index0 + 2);
            _pedCrossingDivisions.Insert(pedCrossingIndex0, pedCrossing);
        }

        /// <summary>
        /// Crossings after the removed one take number index0, their 1-based position after moving
        /// down one: removing 2 of 4 turns 3 and 4 into 2 and 3. The removed crossing's own number
        /// is left for the caller to reset.
        /// </summary>
        private void DeletePedCrossing(int pedCrossingNum)
        {
            int pedCrossingIndex0 = pedCrossingNum - 1;
            for (int index0 = pedCrossingIndex0 + 1; index0 < _pedCrossingDivisions.Count; index0++)
                _pedCrossingDivisions[index0].SetPedCrossingNum(index0);
            _pedCrossingDivisions.RemoveAt(pedCrossingIndex0);
        }

        /// <summary>
        /// Where crossings overlap the lowest-numbered one wins, since the first gesture found is
        /// returned; null means nothing was hit.
        /// </summary>
        public CompositeGesture HitTest(in PointD mousePoint)
        {
            foreach (PedCrossing pedCrossing in _pedCrossingDivisions)
            {
                CompositeGesture gesture = pedCrossing.GetHitTester().HitTest(in mousePoint);
                if (gesture != null)
                    return gesture;
            }
            return null;
        }

        /// <summary>
        /// Yields crossings in number order; as with any List&lt;T&gt; enumerator, changing the
        /// collection mid-loop makes it throw.
        /// </summary>
        public IEnumerator<PedCrossing> GetEnumerator() => _pedCrossingDivisions.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
