using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

namespace UtilityPrimitives.ExtensionMethods
{
	public static class ExtensionMethods
	{
		/// <summary>
		/// Iterates over a list in reverse order.
		/// </summary>
		public static IEnumerable<T> FastReverse<T>(this IList<T> items)
		{
			// Reads by index from the end, so no copy is made; the count is taken once, so
			// removing items during iteration breaks the indexing.
			for (int i = items.Count - 1; i >= 0; i--)
				yield return items[i];
		}

		public static IEnumerable<T> ToEnumerable<T>(this T item)
		{
			yield return item;
		}

		public static void AddList(this List<double> thisList, IReadOnlyList<double> otherList)
		{
			// An empty target list is filled with a copy of the other list; otherwise both must
			// have the same length, and the check runs before any element changes.
			if (thisList.Count != 0 && thisList.Count != otherList.Count)
				throw new InvalidOperationException($"Can't add two lists; their lengths differ ({thisList.Count} vs {otherList.Count}");
			if (thisList.Count == 0)
			{
				// adding
				foreach (double other in otherList)
					thisList.Add(other);
				return;
			}

			// both have the same number of items, just add
			for (var nIndex = 0; nIndex < thisList.Count; nIndex++)
				thisList[nIndex] += otherList[nIndex];
		}

		public static void AddList(this List<int> thisList, IReadOnlyList<int> otherList)
		{
			if (thisList.Count != 0 && thisList.Count != otherList.Count)
				throw new InvalidOperationException($"Can't add two lists; their lengths differ ({thisList.Count} vs {otherList.Count}");
			if (thisList.Count == 0)
			{
				// adding
				foreach (int other in otherList)
					thisList.Add(other);
				return;
			}

			// both have the same number of items, just add
			for (var nIndex = 0; nIndex < thisList.Count; nIndex++)
				thisList[nIndex] += otherList[nIndex];
		}

		public static T RandomListElement<T>(this IList<T> list, object random)
		{
			if (list is null)
				throw new ArgumentNullException(nameof(list));
			// An empty list gives default(T) rather than throwing; Random.Next's upper bound is
			// exclusive, so every index from 0 to Count - 1 can be picked.
			return list.Count == 0 ? default(T) : list[((Random)random).Next(0, list.Count)];
		}

		/// <summary>
		/// Joins the items of a sequence into a delimited string.
		/// </summary>
		/// <param name="source">The source enumeration.</param>
		/// <param name="predicate">The predicate.</param>
		public static string ToDelimitedString<T>(this IEnumerable<T> source, Func<T, string> predicate, object strDelimiter)
		{
			// A null source gives an empty string rather than throwing.
			if (source is null)
				return "";

			var builder = new StringBuilder();
			var firstTime = true;
			foreach (T item in source)
			{
				// The delimiter goes only between items: "a", "b", "c" with "," gives "a,b,c".
				if (!firstTime)
					builder.Append((string)strDelimiter);
				builder.Append(predicate(item));
				firstTime = false;
			}

			return builder.ToString();
		}

		/// <summary>
		/// Joins the items of a sequence into a delimited string.
		/// </summary>
		/// <param name="source">The source enumeration.</param>
		/// <param name="strDelimiter">The delimiter.</param>
		public static string ToDelimitedString<T>(this IEnumerable<T> source, object strDelimiter)
			=> ToDelimitedString(source, item => item.ToString(), strDelimiter);

		/// <summary>
		/// Returns the minimal element of the given sequence, based on
		/// the given projection.
		/// </summary>
		/// <remarks>
		/// If more than one element has the minimal projected value, the first
		/// one encountered will be returned. This operator uses immediate execution, but
		/// only buffers a single result (the current minimal element).
		/// </remarks>
		/// <typeparam name="TSource">Type of the source sequence</typeparam>
		/// <typeparam name="TKey">Type of the projected element</typeparam>
		/// <param name="source">Source sequence</param>
		/// <param name="selector">Selector to use to pick the results to compare</param>
		/// <returns>The minimal element, according to the projection.</returns>
		public static TSource MinBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> selector)
			=> MinBy(source, selector, null);

		/// <summary>
		/// Returns the minimal element of the given sequence, based on
		/// the given projection and the specified comparer for projected values.
		/// </summary>
		/// <remarks>
		/// If more than one element has the minimal projected value, the first
		/// one encountered will be returned. This operator uses immediate execution, but
		/// only buffers a single result (the current minimal element).
		/// </remarks>
		/// <typeparam name="TSource">Type of the source sequence</typeparam>
		/// <typeparam name="TKey">Type of the projected element</typeparam>
		/// <param name="source">Source sequence</param>
		/// <param name="selector">Selector to use to pick the results to compare</param>
		/// <param name="comparer">Comparer to use to compare projected values</param>
		/// <returns>The minimal element, according to the projection.</returns>
		public static TSource MinBy<TSource, TKey>(
			this IEnumerable<TSource> source, Func<TSource, TKey> selector, IComparer<TKey> comparer)
		{
			if (source is null)
				throw new ArgumentNullException(nameof(source));
			if (selector is null)
				throw new ArgumentNullException(nameof(selector));
			comparer ??= Comparer<TKey>.Default;

			using IEnumerator<TSource> sourceIterator = source.GetEnumerator();
			// An empty sequence throws here, as Enumerable.Min does, because there is no element
			// to return.
			if (!sourceIterator.MoveNext())
				throw new InvalidOperationException("Sequence contains no elements");

			TSource min = sourceIterator.Current;
			TKey minKey = selector(min);

			while (sourceIterator.MoveNext())
			{
				TSource candidate = sourceIterator.Current;
				TKey candidateProjected = selector(candidate);
				// Strictly less than, so on a tie the first element met stays the minimum.
				if (comparer.Compare(candidateProjected, minKey) < 0)
				{
					min = candidate;
					minKey = candidateProjected;
				}
			}

			return min;
		}

		public static bool IsNullable(this Type type)
		{
			// Return true if type is a nullable type
			return type.IsGenericType && type.GetGenericTypeDefinition() == typeof (Nullable<>);
		}

		public static bool IsOdd(this int i)
		{
			return i % 2 != 0;
		}

		public static bool IsEven(this int i)
		{
			return i % 2 == 0;
		}

		/// <summary>
		/// Darkens the specified color.
		/// </summary>
		/// <remarks>
		/// Taken from http://stackoverflow.com/questions/4727751/checking-the-contrast-of-two-colors-c-sharp-adjust-brightness-contrast-hue-sat
		/// </remarks>
		/// <param name="color">The initial color.</param>
		/// <param name="amount">The amount of darkening, between 0 (the original color) and 255 (black).</param>
		/// <returns>The darkened color.</returns>
		public static Color Darken(this Color color, byte amount)
		{
			// Channels are worked out in int before clamping, so subtracting cannot wrap below 0;
			// alpha stays unchanged.
			return Color.FromArgb(color.A,
			                      Math.Max(color.R - amount, 0),
			                      Math.Max(color.G - amount, 0),
			                      Math.Max(color.B - amount, 0));
		}

		/// <summary>
		/// Lightens the specified color.
		/// </summary>
		/// <remarks>
		/// Taken from http://stackoverflow.com/questions/4727751/checking-the-contrast-of-two-colors-c-sharp-adjust-brightness-contrast-hue-sat
		/// </remarks>
		/// <param name="color">The initial color.</param>
		/// <param name="amount">The amount of lightening, between 0 (the original color) and 255 (white).</param>
		/// <returns>The lightened color.</returns>
		public static Color Lighten(this Color color, byte amount)
		{
			// Clamped at 255: R 200 lightened by 100 gives 255, not 44.
			return Color.FromArgb(color.A,
			                      Math.Min(color.R + amount, 0xff),
			                      Math.Min(color.G + amount, 0xff),
			                      Math.Min(color.B + amount, 0xff));
		}

		/// <summary>
		/// Returns a dimmed, partly desaturated version of the color.
		/// </summary>
		public static Color ToDimmedColour(this Color color, double dimLevel)
		{
			// The grey average is truncated to a whole number, e.g. (10 + 20 + 31) / 3 = 20.33
			// becomes 20.
			double average = (int) ((color.R + color.G + color.B) / 3d);

			// Each channel is the mean of the scaled channel and the grey level: R 200 at dimLevel
			// 0.5 with average 100 gives (100 + 100) / 2 = 100. Only the top is clamped, so a
			// negative dimLevel can give a value below 0, which FromArgb rejects.
			int red = (int) ((color.R * dimLevel + average) / 2);
			int green = (int) ((color.G * dimLevel + average) / 2);
			int blue = (int) ((color.B * dimLevel + average) / 2);
			if (red > 255)
				red = 255;
			if (green > 255)
				green = 255;
			if (blue > 255)
				blue = 255;

			// The input alpha is dropped; the result is always fully opaque.
			return Color.FromArgb(255, red, green, blue);
		}
	}
}
