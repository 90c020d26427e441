/*
 * Caches pens from a renderer, keyed by colour, opacity and dash pattern, and counts requests and
 * misses for a hit ratio. GetPen looks up the key and asks the renderer for a new pen only on a
 * miss. Clear and Dispose dispose the stored pens and empty the dictionary, but leave both
 * counters unchanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Pens;
using Pens2;
using Rendering3;

namespace Caching
{
	public class PageCache : IDisposable
	{
		public PageCache(RendererBase renderer)
		{
			this.renderer = renderer;
			this.pens = new Dictionary<PenKey, PenBase>();
		}

		public int PageCount()
		{
			return this.pens.Count;
		}

		public int RequestCount()
		{
			return this.requests;
		}

		public int MissCount()
		{
			return this.misses;
		}

		/// <summary>
		/// With 10 requests and 4 misses this gives 6 / 10 = 0.6; with no requests yet, 0.0 / 0.0
		/// yields NaN.
		/// </summary>
		public double HitRatio()
		{
			return (double)(this.requests - this.misses) / (double)this.requests;
		}

		public void Clear()
		{
			this.Dispose();
		}

		public PenBase GetPen(in Color colour, float opacityPercentage, PenBase.DashStyle2 pattern = PenBase.DashStyle2.Solid)
		{
			// Counted before the lookup, so every call counts as a request, whether it hits or
			// misses.
			this.requests++;
			PenKey penKey = new PenKey(in colour, opacityPercentage, pattern);
			PenBase pen;
			if (!this.pens.TryGetValue(penKey, out pen))
			{
				this.misses++;
				pen = this.renderer.CreatePen(in colour, opacityPercentage, pattern);
				this.pens.Add(penKey, pen);
			}
			return pen;
		}

		public void Dispose()
		{
			foreach (PenBase pen in this.pens.Values)
			{
				if (pen != null)
				{
					pen.Dispose();
				}
			}
			this.pens.Clear();
		}

		private readonly RendererBase renderer;

		private readonly Dictionary<PenKey, PenBase> pens;

		private int requests;

		private int misses;
	}
}
