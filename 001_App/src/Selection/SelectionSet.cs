/*
 * Keeps an ordered list of node containers as the current selection, along with a map from
 * positioned nodes to 2D vectors that only the copy constructor fills. Factories and constructors
 * cast incoming objects to containers, and every constructor runs the initialization guard first.
 * Membership checks match items in one of two ways: by equality of their current node, or by
 * spatial intersection at a subselection index through IsSameItem. Merge, UnionWith and AddNew
 * combine sets and skip items already present. HitKind converts to and from HitResult.
 */
using System;
using System.Collections.Generic;

using System.Diagnostics;

using System.Linq;

using Collections;
using Geometry.Vectors;
using Graph;
using Hits;
using PositionedGraph;
using Spatial;

namespace Selection
{
	[DebuggerDisplay("{DEBUG_DescriptionString,nq}")]
	public partial class SelectionSet : IEnumerable<INodeContainer<IGraphNode>>
	{
		/// <summary>
		/// Which part of an item a hit landed on; None is the default of a gesture.
		/// </summary>
		public enum HitKind
		{
			None,
			NoHit,
			StartHit,
			MidHit,
			EndHit,
			Undefined
		}

		/// <summary>
		/// Stays null unless this set was copied from one that had a map; the copy gets a new
		/// dictionary, so adding or removing keys in one set leaves the other untouched.
		/// </summary>
		private Dictionary<IPositionedNode, Vector2D> dataMap;

		/// <summary>
		/// Insertion order matters: enumeration, SequenceEquals and the First-based type queries
		/// all depend on it, and duplicates are only filtered by AddNew.
		/// </summary>
		private List<INodeContainer<IGraphNode>> items;

		public static SelectionSet FromObjects(IEnumerable<IGraphNode> selectableItems)
		{
			// Each node contributes one item, the value its GetChildren returns.
			return new SelectionSet(from s in selectableItems
				select s.GetChildren());
		}

		public static SelectionSet FromObject(object selectableItem)
		{
			// A non-IGraphNode argument makes the cast throw before any set is built.
			return new SelectionSet(((IGraphNode)selectableItem).GetChildren());
		}

		public static SelectionSet FromSelectionItem(object graphicObject)
		{
			// A null argument casts to null, and the constructor then adds nothing, so the result
			// is an empty set.
			return new SelectionSet((ISpatialItem)graphicObject);
		}

		public static SelectionSet FromSelectionItems(IEnumerable<ISpatialItem> graphicObjects)
		{
			// ToList takes a snapshot, and the cast selects the IEnumerable<ISpatialItem>
			// constructor.
			return new SelectionSet((IEnumerable<ISpatialItem>)graphicObjects.ToList());
		}

		/// <summary>
		/// Indicates whether the selectable data (object + subobject-index) is equal to the graphic object (object + subobject-index).
		/// </summary>
		public static bool IsSameItem(object selectableObject, object graphicObject, uint subselectionIndex = 0u)
		{
			// Reference equality comes first, so two nulls, or the same instance, match without
			// any cast.
			if (selectableObject == graphicObject)
				return true;
			if (selectableObject == null || graphicObject == null)
				return false;
			// Both arguments must be ISpatialItem or the cast throws; otherwise Intersects decides
			// at the given subselection index.
			return ((ISpatialItem)selectableObject).Intersects((ISpatialItem)graphicObject, subselectionIndex);
		}

		public static HitResult ToHitResult(SelectionSet.HitKind hit)
		{
			// None has no case and falls to default, giving NoHit; Undefined is the only value
			// that throws.
			switch (hit)
			{
				case SelectionSet.HitKind.NoHit:
					return HitResult.NoHit;
				case SelectionSet.HitKind.StartHit:
					return HitResult.Start;
				case SelectionSet.HitKind.MidHit:
					return HitResult.Middle;
				case SelectionSet.HitKind.EndHit:
					return HitResult.End;
				case SelectionSet.HitKind.Undefined:
					throw new FormatException();
				default:
					return HitResult.NoHit;
			}
		}

		public static SelectionSet.HitKind FromHitResult(HitResult hit)
		{
			switch (hit)
			{
				case HitResult.NoHit:
					return SelectionSet.HitKind.NoHit;
				case HitResult.Start:
					return SelectionSet.HitKind.StartHit;
				case HitResult.End:
					return SelectionSet.HitKind.EndHit;
				case HitResult.Middle:
					return SelectionSet.HitKind.MidHit;
			}

			// No HitResult maps back to None or Undefined; any value outside the four cases
			// throws.
			throw new FormatException($"Logic error on {nameof(SelectionSet)}, {hit.ToString()}");
		}

		public static SelectionSet Merge(IEnumerable<SelectionSet> selections)
		{
			// Null sets and empty sets are dropped before combining.
			List<SelectionSet> list = (from selection in selections
				where selection != null
				select selection).Where((SelectionSet selection) => selection.HasItems()).ToList();
			if (!list.Any())
			{
				return new SelectionSet();
			}

			if (list.Count == 1)
			{
				// The one remaining input is returned itself rather than copied, so later changes
				// to the result also change that input.
				return list.First();
			}

			// Each set is appended through AddNew on a fresh accumulator: {a,b} and {b,c} give
			// {a,b,c}. The merged result has no data map.
			return list.Aggregate(new SelectionSet(), (SelectionSet accumulator, SelectionSet selection1) =>
			{
				accumulator.AddNew(selection1.ToList());
				return accumulator;
			});
		}

		public SelectionSet()
		{
			Bootstrap.InitGuard.EnsureInitialized();
			items = new List<INodeContainer<IGraphNode>>();
		}

		public SelectionSet(SelectionSet selectionToCopy)
		{
			Bootstrap.InitGuard.EnsureInitialized();
			items = new List<INodeContainer<IGraphNode>>();
			// Only the list is copied; the containers in it are shared with the source set.
			items = selectionToCopy.ToList();
			dataMap = ((selectionToCopy.GetDataMap() == null) ? null : selectionToCopy.GetDataMap().ToDictionary((KeyValuePair<IPositionedNode, Vector2D> keyValuePair) => keyValuePair.Key, (KeyValuePair<IPositionedNode, Vector2D> keyValuePair) => keyValuePair.Value));
		}

		public SelectionSet(INodeContainer<IGraphNode> mixedObject)
		{
			Bootstrap.InitGuard.EnsureInitialized();
			items = new List<INodeContainer<IGraphNode>>();
			if (mixedObject != null)
			{
				items.Add(mixedObject);
			}
		}

		public SelectionSet(ISpatialItem graphicObject)
		{
			Bootstrap.InitGuard.EnsureInitialized();
			items = new List<INodeContainer<IGraphNode>>();
			if (graphicObject != null)
			{
				// Throws if the spatial item does not also implement the container interface.
				items.Add((INodeContainer<IGraphNode>)graphicObject);
			}
		}

		public SelectionSet(IEnumerable<ISpatialItem> graphicObjects)
		{
			Bootstrap.InitGuard.EnsureInitialized();
			items = new List<INodeContainer<IGraphNode>>();
			// Each element is cast during ToList, so a failing cast throws before the set exists.
			items = graphicObjects.Select((ISpatialItem i) => (INodeContainer<IGraphNode>)i).ToList();
		}

		public SelectionSet(IEnumerable<INodeContainer<IGraphNode>> mixedObjects)
		{
			Bootstrap.InitGuard.EnsureInitialized();
			items = new List<INodeContainer<IGraphNode>>();
			items = mixedObjects.ToList();
		}

		public bool HasItems()
		{
			return items.Any();
		}

		public IEnumerable<IGraphNode> EnumerateItems()
		{
			// Yields each item's CurrentNode, lazily and in list order.
			return from s in this
				select s.CurrentNode();
		}

		public IEnumerable<IPositionedNode> EnumerateKeys()
		{
			// Nodes that are not IPositionedNode are skipped.
			return EnumerateItems().OfType<IPositionedNode>();
		}

		public bool HasMultiple()
		{
			return items.Count > 1;
		}

		public bool HasSingle()
		{
			return items.Count == 1;
		}

		/// <summary>
		/// Empty gives false and one item gives true; otherwise each item's exact runtime type must
		/// equal the first item's, so a subclass counts as different.
		/// </summary>
		public bool AllSameType()
		{
			if (!HasItems())
			{
				return false;
			}

			if (HasSingle())
			{
				return true;
			}

			return items.TrueForAll(HasFirstItemType);
		}

		public bool HasMixedTypes()
		{
			// Empty and single sets are never mixed.
			if (!HasMultiple())
			{
				return false;
			}

			return !AllSameType();
		}

		public Type GetItemType()
		{
			if (!AllSameType())
			{
				return null;
			}

			// Returns the container's runtime type, or null when the set is empty or mixed.
			return items.First().GetType();
		}

		public Dictionary<IPositionedNode, Vector2D> GetDataMap()
		{
			return dataMap;
		}

		public IEnumerable<T> EnumerateTyped<T>()
		{
			throw new InvalidOperationException();
		}

		public IEnumerator<INodeContainer<IGraphNode>> GetEnumerator()
		{
			// Iterates the live list, so changing the set during a foreach makes the list
			// enumerator throw.
			foreach (INodeContainer<IGraphNode> item in items)
			{
				yield return item;
			}
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return items.GetEnumerator();
		}

		public void Clear()
		{
			while (items.Count > 0)
			{
				items.Clear();
			}
		}

		public void Add(ISpatialItem graphicObject)
		{
			items.Add((INodeContainer<IGraphNode>)graphicObject);
		}

		public void AddItem(INodeContainer<IGraphNode> mixedObject)
		{
			items.Add(mixedObject);
		}

		public void AddItems(IEnumerable<INodeContainer<IGraphNode>> mixedObjects)
		{
			items.AddRange(mixedObjects);
		}

		public void RemoveItem(ISpatialItem graphicObject, uint subselectionIndex = 0u)
		{
			items.RemoveAll((INodeContainer<IGraphNode> s) => SelectionSet.IsSameItem(s, graphicObject, subselectionIndex));
		}

		public void RemoveObject(IGraphNode selectableObject)
		{
			// Matches by Equals on the current node; a container whose CurrentNode is null would
			// throw here.
			items.RemoveAll((INodeContainer<IGraphNode> s) => s.CurrentNode().Equals((object)selectableObject));
		}

		public void RemoveSet(SelectionSet selectionToRemove, uint subselectionIndex = 0u)
		{
			// Removes every item that intersects any item of the other set, tested through
			// IsSameItem.
			items.RemoveAll((INodeContainer<IGraphNode> data) => selectionToRemove.ContainsItem(data, subselectionIndex));
		}

		public void RemoveOfType<T>() where T : class, INodeContainer<IGraphNode>
		{
			items.RemoveAll((INodeContainer<IGraphNode> s) => s is T);
		}

		public bool Contains(IGraphNode objectToFind)
		{
			return EnumerateItems().Any((IGraphNode s) => s.Equals((object)objectToFind));
		}

		public bool ContainsItem(ISpatialItem graphicObject, uint subselectionIndex = 0u)
		{
			return items.Any((INodeContainer<IGraphNode> s) => SelectionSet.IsSameItem(s, graphicObject, subselectionIndex));
		}

		public bool ContainsAllOf(SelectionSet selectionToFind, uint subselectionIndex = 0u)
		{
			// Every item of the argument must match some item here; an empty argument gives true.
			return selectionToFind.All((INodeContainer<IGraphNode> i1) => items.Any((INodeContainer<IGraphNode> i2) => SelectionSet.IsSameItem(i1, i2, subselectionIndex)));
		}

		public bool IsOfType<T>() where T : class, INodeContainer<IGraphNode>
		{
			// Requires an exact type match on a uniform set; a subclass of T or a mixed set gives
			// false, whereas ContainsType accepts subclasses.
			return GetItemType() == typeof(T);
		}

		public bool ContainsType<T>() where T : class, INodeContainer<IGraphNode>
		{
			return items.Any((INodeContainer<IGraphNode> i) => i is T);
		}

		public void UnionWith(SelectionSet anotherSelection)
		{
			if (anotherSelection.HasItems())
			{
				AddNew(anotherSelection);
			}
		}

		public void AddNew(IEnumerable<INodeContainer<IGraphNode>> anotherSelection)
		{
			IEnumerable<INodeContainer<IGraphNode>> enumerable = anotherSelection.ToList();
			// With at most one item in total no duplicate can arise, so the check is skipped.
			// Otherwise incoming items are skipped if List.Contains (Equals) finds them, not if
			// they intersect via IsSameItem.
			if (items.Count + enumerable.Count() <= 1)
			{
				items.AddRange(enumerable);
			}
			else
			{
				items.AddRange(from s in enumerable
					where !items.Contains(s)
					select s);
			}
		}

		public bool IsSingleOf<T>() where T : class, INodeContainer<IGraphNode>
		{
			if (HasSingle())
			{
				return items.First() is T;
			}

			return false;
		}

		public T GetSingle<T>() where T : class, INodeContainer<IGraphNode>
		{
			if (!HasSingle())
			{
				// T is a reference type, so default is null.
				return default(T);
			}

			if (items.First() is T val)
			{
				return val;
			}

			return default(T);
		}

		public bool TryGetSingle<T>(out T data) where T : class, INodeContainer<IGraphNode>
		{
			data = default(T);
			if (!HasSingle())
			{
				return false;
			}

			if (items.First() is T val)
			{
				data = val;
				return true;
			}

			return false;
		}

		public T GetFirstOfType<T>() where T : class, INodeContainer<IGraphNode>
		{
			if (!HasItems())
			{
				return default(T);
			}

			// Returns null when no item is a T.
			return (T)items.FirstOrDefault((INodeContainer<IGraphNode> i) => i is T);
		}

		public IEnumerable<T> OfType<T>() where T : class, INodeContainer<IGraphNode>
		{
			return (from i in items
				where i is T
				select i).Cast<T>();
		}

		public void FilterOut(Func<IGraphNode, bool> predicate)
		{
			// Builds a new list holding only the items whose current node fails the predicate.
			items = (from selectionData in items
				where !predicate(selectionData.CurrentNode())
				select selectionData).ToList();
		}

		public bool SequenceEquals(SelectionSet otherSelection)
		{
			if (otherSelection == null)
			{
				return false;
			}

			// Compares element by element in order, so the same items in a different order give
			// false.
			return this.SequenceEqual(otherSelection);
		}

		public void Sort(Comparison<INodeContainer<IGraphNode>> compareFunction)
		{
			items.Sort(compareFunction);
		}

		private bool HasFirstItemType(INodeContainer<IGraphNode> item)
		{
			// Compares exact runtime types against the first item, which AllSameType guarantees
			// exists.
			return item.GetType() == items.First().GetType();
		}
	}
}
