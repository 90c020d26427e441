/*
 * Memoizes the renderer's text layouts under a LayoutKey built from every argument and counts
 * requests and misses. A layout is created only on the first request for a key and the same
 * instance is returned afterwards. Dispose and Clear dispose every cached layout and empty the
 * dictionary, so a caller disposing a returned layout would leave a disposed one cached.
 */
using SharpDX.Mathematics.Interop;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using App.Text.Keys;
using Text;
using Typography;
using Rendering3;

namespace App.Text
{
	public class TextLayoutCache : IDisposable
	{
		private readonly RendererBase _sharpDXRenderer;
		private readonly Dictionary<LayoutKey, TextLayout2> _textDrawingContextCache;

		// usage stats
		private int _requests;

		private int _misses;

		// ctor
		public TextLayoutCache(RendererBase renderControl)
		{
			_sharpDXRenderer = renderControl;
			_textDrawingContextCache = [];
		}

		public int CachedLayoutCount => _textDrawingContextCache.Count;

		public int RequestCount => _requests;

		public int MissCount => _misses;

		/// <summary>
		/// Before any request this is 0 divided by 0.0, which gives NaN.
		/// </summary>
		public double HitRate => (_requests - _misses) / (double)_requests;

		/// <summary>
		/// The counters are not reset, and the cache stays usable after clearing.
		/// </summary>
		public void Clear()
			=> Dispose();

		/// <summary>
		/// Without a width or height the layout box defaults to 10000 by 10000.
		/// </summary>
		public TextLayout2 GetTextLayout(string text, FontFormat format, int width = 10000, int height = 10000, HorizontalAlignment horizontalAlignment = HorizontalAlignment.Left, VerticalAlignment verticalAlignment = VerticalAlignment.Top)
		{
			++_requests;

			LayoutKey key = new(text, format, width, height, horizontalAlignment, verticalAlignment);

			if(_textDrawingContextCache.TryGetValue(key, out var value))
			{
				return value;
			}

			++_misses;

			// create new stuff
			value = _sharpDXRenderer.CreateTextLayout(text, format, width, height, horizontalAlignment, verticalAlignment);

			// insert into dictionary
			_textDrawingContextCache.Add(key, value);

			return value;
		}

		public void Dispose()
		{
			foreach(TextLayout2 value in _textDrawingContextCache.Values)
			{
				value?.Dispose();
			}

			_textDrawingContextCache.Clear();
		}
	}
}
