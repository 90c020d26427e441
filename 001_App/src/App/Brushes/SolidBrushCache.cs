using System;
using System.Collections.Generic;
using System.Drawing;
using Rendering2;
using Rendering3;

namespace App.Brushes
{
	/// <summary>
	/// EN|Provide high performance caching of GDI and DirectX coloured brushes.
	/// FR|Améliore l'efficacité des pinceaux GDI et DirectX colorés en les stockant dans une cache.
	/// </summary>
	public class SolidBrushCache : IDisposable
	{
		private readonly RendererBase _sharpDXRenderer;
		private readonly Dictionary<Color, ColourBrush> _gdiBrushCache;

		// ctor
		public SolidBrushCache(RendererBase sharpDXRenderer)
		{
			_sharpDXRenderer = sharpDXRenderer;
			_gdiBrushCache = new Dictionary<Color, ColourBrush>();
		}

		public int CachedBrushCount => _gdiBrushCache.Count;

		public int RequestCount { get; private set; }

		public int MissCount { get; private set; }

		/// <summary>
		/// Before the first request this is 0/0.0, which gives NaN.
		/// </summary>
		public double HitRate => (RequestCount - MissCount) / (double)RequestCount;

		public void Clear()
			=> Dispose();

		/// <summary>
		/// Colour keys use Color equality, so a named colour and the same ARGB value built from
		/// numbers are separate entries.
		/// </summary>
		public ColourBrush GetBrush(in Color brushColour)
		{
			// look to see if we have this GDI brush in the cache and return if we do
			++RequestCount;

			if (_gdiBrushCache.TryGetValue(brushColour, out var ret))
			{
				return ret;
			}

			++MissCount;

			// else create a brush of this colour
			ret = _sharpDXRenderer.CreateBrush(brushColour);

			// cache this GDI brush to prevent it being recreated next time it is used (next scroll event or repaint)

			_gdiBrushCache.Add(brushColour, ret);
			return ret;
		}

		// GDI brushes to dispose
		public void Dispose()
		{
			// Unlike BrushCache there is no null check, so every cached brush must be non-null.
			foreach (ColourBrush gdiBrush in _gdiBrushCache.Values)
				gdiBrush.Dispose();

			_gdiBrushCache.Clear();
		}
	}
}
