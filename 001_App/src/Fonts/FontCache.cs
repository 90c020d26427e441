/*
 * Caches fonts from a renderer, keyed by FontDescriptor, so equal requests share one instance.
 * GetFont builds the descriptor from its arguments, and ResolveFont takes a ready-made one. Both
 * create and store a font only when the key is absent. Dispose disposes the cached fonts and
 * clears the map.
 */
using Typography;
using Typography2;
using Rendering3;
using System;
using System.Collections.Generic;

namespace Fonts
{
  public class FontCache : IDisposable
  {
    private readonly RendererBase renderer;
    private readonly Dictionary<FontDescriptor, FontFormat> fonts;

    public FontCache(RendererBase renderer)
    {
      this.renderer = renderer;
      this.fonts = new Dictionary<FontDescriptor, FontFormat>();
    }

    internal FontFormat GetFont(
      string name,
      float emSize,
      FontFormat.TextFlags modifiers,
      FontFormat.TextUnit style = FontFormat.TextUnit.Normal,
      FontFormat.TextQuality unit = FontFormat.TextQuality.Normal)
    {
      FontFormat cached;
      FontFormat font;
      FontDescriptor descriptor = new FontDescriptor(name, in emSize, in modifiers, in style, in unit);
      if (this.fonts.TryGetValue(descriptor, out cached))
      {
        font = cached;
      }
      else
      {
        // The renderer is called only on a miss, and storing the result makes later equal requests
        // return this same instance.
        font = this.renderer.CreateFont(name, emSize, modifiers, style, unit);
        this.fonts.Add(descriptor, font);
      }
      return font;
    }

    internal FontFormat ResolveFont(FontDescriptor fontDescriptor)
    {
      FontFormat font;
      if (!this.fonts.TryGetValue(fontDescriptor, out font))
      {
        // The font is rebuilt from the descriptor's own values, and that same descriptor is then
        // the key.
        font = this.renderer.CreateFont(fontDescriptor.GetFamilyName(), fontDescriptor.GetSize(), fontDescriptor.GetStyle(), fontDescriptor.GetUnit(), fontDescriptor.GetQuality());
        this.fonts.Add(fontDescriptor, font);
      }
      return font;
    }

    public void Dispose()
    {
      foreach (FontFormat font in this.fonts.Values)
      {
        if (font != null)
          font.Dispose();
      }
      this.fonts.Clear();
    }
  }
}
