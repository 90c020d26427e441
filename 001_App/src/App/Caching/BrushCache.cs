using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms.VisualStyles;
using System.Windows.Forms;
using Rendering2;
using Rendering3;

namespace App.Caching
{
	/// <summary>
	/// EN|Provide high performance caching of GDI and DirectX coloured brushes. Store the GDI bitmaps in a cache so they neither need reloading, nor further resizing when no longer the same size as the control
	/// FR|Améliore l'efficacité des pinceaux GDI et DirectX colorés en les stockant dans une cache. Permet de stocker les GDI bitmaps ce qui les empêche de devoir les recharger ou les redimensionner quand ils n'ont plus la taille du contrôle
	/// </summary>
	public class BrushCache : IDisposable
	{
		/// <summary>
		/// Brushes are keyed by source index and colour, so the same index must always stand for
		/// the same bitmap.
		/// </summary>
		private readonly RendererBase _sharpDXRenderer;
		private readonly Dictionary<int, Bitmap> _scaledSourceBitmapCache;
		private readonly Dictionary<(int SourceBitmapIndex, Color ColourChange), ColourBrush> _gdiBrushCache;

		// ctor
		public BrushCache(RendererBase sharpDXRenderer)
		{
			_sharpDXRenderer = sharpDXRenderer;
			_gdiBrushCache = new Dictionary<(int, Color), ColourBrush>();
			_scaledSourceBitmapCache = new Dictionary<int, Bitmap>();
		}

		public int CachedBrushCount => _gdiBrushCache.Count;

		public int RequestCount { get; private set; }

		public int MissCount { get; private set; }

		/// <summary>
		/// With no requests this is 0/0.0, giving NaN rather than an error.
		/// </summary>
		public double HitRate => (RequestCount - MissCount) / (double)RequestCount;

		/// <summary>
		/// Clearing disposes every cached bitmap and brush, so brushes handed out earlier must no
		/// longer be used.
		/// </summary>
		public void Clear()
			=> Dispose();

		public ColourBrush GetBrush(int sourceBitmapIndex, Bitmap sourceBitmap, Color colourChange)
		{
			_ = ++RequestCount;

			// look to see if we have this GDI brush in the cache and return if we do
			if (_gdiBrushCache.TryGetValue((sourceBitmapIndex, colourChange), out var brush))
			{
				return brush;
			}

			// else get the correct bitmap to use as the source
			if (!_scaledSourceBitmapCache.TryGetValue(sourceBitmapIndex, out var brushBitmap))
				// cache the image to be used as the source if this is the first time it has been used
				_scaledSourceBitmapCache.Add(sourceBitmapIndex, brushBitmap = sourceBitmap);

			// Counted only after the lookup fails, so HitRate is (requests minus misses) over
			// requests; for example 10 requests with 2 misses gives 0.8.
			++MissCount;

			// get a brush based on the source bitmap and colour change
			var ret = _sharpDXRenderer.CreateBrush(brushBitmap, colourChange);

			// cache this GDI brush to prevent it being recreated next time it is used (next scroll event or repaint)
			_gdiBrushCache.Add((sourceBitmapIndex, colourChange), ret);
			return ret;
		}

		// GDI brushes to dispose
		public void Dispose()
		{
			// Cached source bitmaps are the caller's bitmaps, and they are disposed here too.
			foreach (var bitmap in _scaledSourceBitmapCache.Values)
				bitmap?.Dispose();

			foreach (var brush in _gdiBrushCache.Values)
				brush?.Dispose();

			_scaledSourceBitmapCache.Clear();
			_gdiBrushCache.Clear();
		}
	}
}
