/*
 * Adds a map from enum values to colours on top of a CellCategoryMap. Any value without an entry
 * falls back to light grey. Reset clears both the base categories and the colour map.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ResourceStrings = Resources3.ResourceStrings;

namespace Theming
{
	public class ColorPalette : App.Caching2.CellCategoryMap
	{
		private readonly Dictionary<Enum, Color> colors;

		internal static object Instance;

		public ColorPalette(Grid.GridControl a)
			: base(a)
		{
			EnsureLoaded();
			colors = new Dictionary<Enum, Color>();
		}

		public Color GetColor(Enum a)
		{
			Color value;
			// Boxed enum keys compare by type and value, so two different enum types with the same
			// number are separate keys.
			if (colors.TryGetValue(a, out value))
			{
				return value;
			}
			return GetDefaultColor();
		}

		public void SetColor(Enum a, Color b)
		{
			// Add throws ArgumentException if the key is already present, so changing a colour
			// needs Reset first.
			colors.Add(a, b);
		}

		public void Reset()
		{
			ClearCategories();
			ClearColors(colors);
		}

		static ColorPalette()
		{
			ResourceStrings.xhr();
		}

		internal static void EnsureLoaded()
		{
			Bootstrap.InitGuard.EnsureInitialized();
		}

		internal static bool IsInstanceNull()
		{
			return Instance == null;
		}

		internal static ColorPalette GetInstance17()
		{
			return (ColorPalette)Instance;
		}

		internal static Color GetDefaultColor()
		{
			return Color.LightGray;
		}

		internal static void ClearColors(object a)
		{
			((Dictionary<Enum, Color>)a).Clear();
		}
	}
}
