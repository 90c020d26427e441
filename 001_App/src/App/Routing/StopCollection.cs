using Bootstrap;
using Controllers;
using Resources3;
using Signals3;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace App.Routing
{
	/// <summary>Represents the feature list.</summary>
	public class StopCollection : IEnumerable<SignalPhase>, IEnumerable
	{
		private readonly object owner;

		private readonly List<SignalPhase> stops;

		/// <summary>Initializes a new instance of StopCollection.</summary>
		/// <param name="parent">The parent object.</param>
		public StopCollection(PhaseController parent)
		{
			InitGuard.EnsureInitialized();
			stops = new List<SignalPhase>();
			owner = parent;
		}

		/// <summary>Returns the parent object.</summary>
		/// <returns>The parent object.</returns>
		[SpecialName]
		public PhaseController GetOwner()
		{
			return (PhaseController)owner;
		}

		/// <summary>Counts the features.</summary>
		/// <returns>The number of features.</returns>
		[SpecialName]
		public int GetCount()
		{
			return CountOf(stops);
		}

		/// <summary>Gets the size of the list.</summary>
		/// <returns>The size of the list.</returns>
		[SpecialName]
		public int GetNextIndex()
		{
			return CountOf(stops) + 1;
		}

		/// <summary>Creates a feature at a specific index value and inserts it into the list.</summary>
		/// <param name="index">The index at which the feature is inserted.</param>
		/// <returns>The new feature.</returns>
		public SignalPhase GetOrCreateStop(int index)
		{
			// Phase numbers are 1-based, so stops.Count + 1 is the only index past the end that is
			// accepted, and it appends. Values of zero or below are not rejected here.
			if (index > stops.Count + 1)
			{
				throw new InvalidOperationException(ResourceStrings.xhw(71634));
			}
			SignalPhase feat = new SignalPhase(this, index);
			InsertStop(index, feat);
			return feat;
		}

		/// <summary>Tries to get a feature from a specific index value.</summary>
		/// <param name="index">The index position of the feature.</param>
		/// <param name="feat">The retrieved feature if found.</param>
		/// <returns>True if the feature is found, false if not.</returns>
		public bool TryGetStop(int index, out SignalPhase feat)
		{
			// Numbers are 1-based: number n is stored at list slot n - 1. Zero, negative or
			// too-large numbers give false instead of throwing.
			if (index > 0 && index <= stops.Count)
			{
				feat = stops[index - 1];
				return true;
			}
			feat = null;
			return false;
		}

		/// <summary>Retrieves a feature for a specific ID.</summary>
		/// <param name="id">The ID of the feature to be located.</param>
		/// <returns>The feature if found, or null if not present.</returns>
		public SignalPhase GetStop(int id)
		{
			if (id > 0 && id <= CountOf(stops))
			{
				return stops[id - 1];
			}
			return null;
		}

		/// <summary>Removes a feature from the list.</summary>
		/// <param name="feat">The feature to be removed.</param>
		public void RemoveStop(SignalPhase feat)
		{
			// Participants are notified while the phase still holds its old number, before it
			// leaves the list.
			ResetStop(feat);
			RemoveAtIndex(GetStopIndex(feat));
			// Setting -1 marks the phase as detached, so no later call mistakes its stale number
			// for a valid position.
			SetStopIndex(feat, -1);
		}

		/// <summary>Moves a feature to a location within the list.</summary>
		/// <param name="feat">The feature to move.</param>
		/// <param name="id">The new ID of the feature.</param>
		public void MoveStop(SignalPhase feat, int id)
		{
			// This check runs before the phase is removed, so the bound is the current count,
			// which is one more than the count after removal and so the last position InsertStop
			// accepts against the shorter list.
			if (id > CountOf(stops))
			{
				throw new InvalidOperationException((string)ResolveText(71634));
			}
			// The phase must be taken out first, because InsertStop renumbers followers from the
			// target slot onward and would otherwise count the phase twice.
			RemoveAtIndex(GetStopIndex(feat));
			SetStopIndex(feat, id);
			InsertStop(id, feat);
		}

		/// <summary>Retrieves a feature using its associated name.</summary>
		/// <param name="name">The name of the feature to be located.</param>
		/// <param name="feat">The feature to be returned if found.</param>
		/// <returns>True if the feature is found, false if not.</returns>
		public bool TryGetStopByKey(string name, out SignalPhase feat)
		{
			int index = ParseStopKey(name);
			return TryGetStop(index, out feat);
		}

		private void InsertStop(int id, SignalPhase newFeat)
		{
			if (id > CountOf(stops) + 1)
			{
				throw new InvalidOperationException((string)ResolveText(71634));
			}
			SetStopIndex(newFeat, id);
			int index = id - 1;
			// Adding at the end leaves every existing number valid, so no renumbering is needed.
			if (index == CountOf(stops))
			{
				stops.Add(newFeat);
				return;
			}
			// Each phase from the target slot onward moves up one place, so its number becomes
			// slot + 2. For example, inserting at number 2 into [1,2,3] turns the old 2 and 3 into
			// 3 and 4.
			for (int i = index; i < stops.Count; i++)
			{
				int newID = i + 2;
				stops[i].SetNumber(newID);
			}
			stops.Insert(index, newFeat);
		}

		private void RemoveAtIndex(int id)
		{
			int index = id - 1;
			// Each phase after the removed one drops one place, so slot i takes number i, not i +
			// 1. Removing number 2 from [1,2,3,4] renumbers the old 3 and 4 as 2 and 3.
			for (int i = index + 1; i < stops.Count; i++)
			{
				SetStopIndex(stops[i], i);
			}
			// The item is removed only after renumbering, because the loop indexes the list before
			// it shrinks.
			RemoveListItem(stops, index);
		}

		/// <summary>Returns an enumerator that iterates through the collection.</summary>
		/// <returns>An enumerator that can be used to iterate through the collection.</returns>
		public IEnumerator<SignalPhase> GetEnumerator()
		{
			return stops.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		static StopCollection()
		{
			InitializeResources();
		}

		internal static int CountOf(object list)
		{
			return ((List<SignalPhase>)list).Count;
		}

		internal static void ResetStop(object stop)
		{
			((SignalPhase)stop).NotifyParticipants();
		}

		internal static int GetStopIndex(object stop)
		{
			return ((SignalPhase)stop).GetNumber();
		}

		internal static void SetStopIndex(object stop, int number)
		{
			((SignalPhase)stop).SetNumber(number);
		}

		internal static object ResolveText(int key)
		{
			return ResourceStrings.xhw(key);
		}

		internal static int ParseStopKey(object key)
		{
			return SignalPhase.ParseLetterIndex(key);
		}

		internal static void RemoveListItem(object list, int index)
		{
			((List<SignalPhase>)list).RemoveAt(index);
		}

		internal static void InitializeResources()
		{
			ResourceStrings.xhr();
		}
	}
}
