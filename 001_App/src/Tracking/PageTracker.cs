/*
 * Keeps weak references to images, so tracking never keeps them alive. Every 21st Track call since
 * the last cleanup runs Cleanup, which drops references to collected images and counts the live
 * ones that are already disposed. Dispose disposes every image still reachable and empties the
 * list.
 */
using App.Imaging;
using Resources3;
using System;
using System.Collections.Generic;

namespace Tracking
{
  public class PageTracker : IDisposable
  {
    private int trackedSinceCleanup;
    private readonly List<WeakReference<ImageBase>> references;

    public PageTracker() => this.references = new List<WeakReference<ImageBase>>();

    public void Track(ImageBase documentObject)
    {
      this.references.Add(new WeakReference<ImageBase>(documentObject));
      ++this.trackedSinceCleanup;
      // After 21 calls the counter is 21, which exceeds 20, so the cleanup runs. Calls 1 to 20
      // return early.
      if (this.trackedSinceCleanup <= 20)
        return;
      this.Cleanup();
    }

    private void Cleanup()
    {
      int disposedCount = 0;
      Console.WriteLine(ResourceStrings.xhw(149316));
      // Walks backwards, so RemoveAt shifts only entries already visited and no index is skipped.
      for (int index = this.references.Count - 1; index >= 0; --index)
      {
        ImageBase target;
        if (this.references[index].TryGetTarget(out target))
        {
          // Disposed images that are still reachable are counted but stay in the list.
          if (target.IsDisposed())
            ++disposedCount;
        }
        else
          this.references.RemoveAt(index);
      }
      // A second message with the count is written only when more than 50 disposed images are
      // still reachable.
      if (disposedCount > 50)
        Console.WriteLine(string.Format(ResourceStrings.xhw(149374), disposedCount));
      this.trackedSinceCleanup = 0;
    }

    public void Dispose()
    {
      foreach (WeakReference<ImageBase> weakReference in this.references)
      {
        ImageBase target;
        if (weakReference.TryGetTarget(out target) && target != null)
          target.Dispose();
      }
      this.references.Clear();
    }
  }
}
