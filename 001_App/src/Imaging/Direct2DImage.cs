/*
 * Wraps a Direct2D bitmap as an ImageBase. The bitmap comes from an existing Direct2D bitmap, from
 * a GDI+ bitmap whose pixels are copied in, or as a new empty bitmap of a given size. Each
 * constructor passes the new instance to Track on the context's device context. Saving and
 * ToBitmap both use a WIC factory and a Direct2D ImageEncoder bound to the context's device. Save3
 * writes a file in the requested format, while ToBitmap encodes to an in-memory BMP and decodes it
 * into a GDI+ bitmap.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using Direct2DRendering;
using App.Imaging;
using Tracking;
using Rendering3;
using SharpDX;
using SharpDX.Direct2D1;
using SharpDX.IO;
using SharpDX.WIC;
using Bitmap = SharpDX.Direct2D1.Bitmap;
using Color = System.Drawing.Color;
using PixelFormat = SharpDX.Direct2D1.PixelFormat;


namespace Imaging
{
    public class Direct2DImage : ImageBase
    {
        /// <summary>
        /// Holds the Direct2DGraphicsContext as an object, so each use casts it back, or casts it
        /// to RendererBase to read Dpi.
        /// </summary>
        private readonly object graphics;
        /// <summary>
        /// Holds the Direct2D bitmap as an object and is cast back at each use; Dispose releases
        /// it.
        /// </summary>
        private readonly object bitmap;
        

        /// <summary>
        /// Wraps the given bitmap without copying it, so disposing this image also disposes source.
        /// </summary>
        public Direct2DImage(Direct2DGraphicsContext context, Bitmap source)
        {
            graphics = context;
            bitmap = source;
            context.GetDeviceContext().Track(this);
        }

        /// <summary>
        /// Disposes source at the end, so callers must not use it afterwards.
        /// </summary>
        public Direct2DImage(Direct2DGraphicsContext context, System.Drawing.Bitmap source, Color? background = null)
        {
            this.graphics = context;
            System.Drawing.Rectangle area = new System.Drawing.Rectangle(0, 0, source.Width, source.Height);
            // Locks the bitmap as 32bpp ARGB regardless of its own format. GDI+ converts it, so
            // the copied bytes always have one layout.
            System.Drawing.Imaging.BitmapData data = source.LockBits(area, ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            // Holds all locked rows: for a 10-pixel-wide image at 4 bytes per pixel, Stride is 40,
            // and 5 rows give 200 bytes.
            byte[] pixels = new byte[data.Stride * data.Height];

            Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);

            source.UnlockBits(data);

            // The bitmap's DPI comes from the context's Dpi tuple, with Item1 used for x and Item2
            // for y.
            SharpDX.Direct2D1.BitmapProperties properties = new SharpDX.Direct2D1.BitmapProperties(context.PixelFormat(), ((RendererBase)this.graphics).Dpi.Item1, ((RendererBase)this.graphics).Dpi.Item2);

            bitmap = new Bitmap((RenderTarget)context.DeviceContextRenderTarget(), new Size2(source.Size.Width, source.Size.Height), properties);

            // The row pitch is the channel count of 32bpp ARGB times the pixel width, not
            // data.Stride; it matches the copied rows because 32bpp rows carry no padding.
            NativeBitmap().CopyFromMemory(pixels, ImageBase.GetChannelCount(System.Drawing.Imaging.PixelFormat.Format32bppArgb) * NativeBitmap().PixelSize.Width);

            source.Dispose();
            context.GetDeviceContext().Track(this);
        }

        public Direct2DImage(Direct2DGraphicsContext context, System.Drawing.Size size)
        {
            graphics = context;
            // Creates an uninitialized bitmap on RenderTarget(), not on
            // DeviceContextRenderTarget() as the GDI+ constructor does.
            bitmap = new Bitmap(context.RenderTarget(), new Size2(size.Width, size.Height));
            context.GetDeviceContext().Track(this);
        }

        public Bitmap NativeBitmap()
        {
            return (Bitmap)bitmap;
        }

        /// <summary>
        /// Reports Bitmap.Size, which is in device-independent pixels. It equals PixelSize only at
        /// 96 DPI.
        /// </summary>
        public override System.Drawing.SizeF Size
        {
            get { return new System.Drawing.SizeF(((Bitmap)bitmap).Size.Width, ((Bitmap)bitmap).Size.Height); }
        }

        public override void Save3(string path, ImageFormat format)
        {
            WriteToFile(path, format);
        }

        private void WriteToFile(string path, ImageFormat format)
        {
            using (ImagingFactory2 factory = new ImagingFactory2())
            {
                int height = ((Bitmap)bitmap).PixelSize.Height;
                int width = ((Bitmap)bitmap).PixelSize.Width;

                // The file is opened for writing before the format check below. An unsupported
                // format therefore throws ArgumentException only after the file has been opened.
                using (WICStream stream = new WICStream(factory, path, NativeFileAccess.Write))
                {

                    BitmapEncoder encoder;

                    if (format.Equals(System.Drawing.Imaging.ImageFormat.Bmp))
                        encoder = new BmpBitmapEncoder(factory);
                    else if (format.Equals(System.Drawing.Imaging.ImageFormat.Jpeg))
                        encoder = new JpegBitmapEncoder(factory);
                    else if (format.Equals(System.Drawing.Imaging.ImageFormat.Png))
                        encoder = new PngBitmapEncoder(factory);
                    else if (format.Equals(System.Drawing.Imaging.ImageFormat.Gif))
                        encoder = new GifBitmapEncoder(factory);
                    else
                        throw new System.ArgumentException("Unkown format");

                    encoder.Initialize(stream);

                    using (BitmapFrameEncode frame = new BitmapFrameEncode(encoder))
                    {
                        frame.Initialize();

                        frame.SetSize(width, height);

                        // The frame is declared as 32bpp BGRA, while the ImageParameters below
                        // take the context's pixel format and a fixed 96 DPI.
                        Guid framePixelFormat = SharpDX.WIC.PixelFormat.Format32bppBGRA;
                        frame.SetPixelFormat(ref framePixelFormat);

                        using (ImageEncoder imageEncoder = new ImageEncoder(factory, (SharpDX.Direct2D1.Device)((Direct2DGraphicsContext)graphics).Direct2DDevice()))
                        {
                            imageEncoder.WriteFrame((SharpDX.Direct2D1.Image)bitmap, frame, new ImageParameters(((Direct2DGraphicsContext)graphics).PixelFormat(), 96, 96, 0, 0, width, height));
                            // The frame must be committed before the encoder, as WIC requires.
                            frame.Commit();
                            encoder.Commit();
                        }
                    }
                    // The encoder is not in a using block, so it is disposed here.
                    encoder.Dispose();
                }
            }
        }

        /// <summary>
        /// Round-trips the bitmap through an in-memory BMP. It is encoded as premultiplied BGRA at
        /// 300 DPI, then frame 0 is decoded and its pixels are copied into a 32bpp PArgb GDI+
        /// bitmap.
        /// </summary>
        public override System.Drawing.Bitmap ToBitmap()
        {
            using (ImagingFactory2 factory = new ImagingFactory2())
            {
                int width = ((Bitmap)bitmap).PixelSize.Width;
                int height = ((Bitmap)bitmap).PixelSize.Height;
                using (var stream = new WICStream(factory, new MemoryStream()))
                {
                    PixelFormat format = new PixelFormat(SharpDX.DXGI.Format.B8G8R8A8_UNorm, AlphaMode.Premultiplied);
                    using (BmpBitmapEncoder encoder = new BmpBitmapEncoder(factory, stream))
                    {
                        using (BitmapFrameEncode frame = new BitmapFrameEncode(encoder))
                        {
                            frame.Initialize();
                            frame.SetSize(width, height);
                            Guid framePixelFormat = SharpDX.WIC.PixelFormat.Format32bppPBGRA;
                            frame.SetPixelFormat(ref framePixelFormat);
                            using (ImageEncoder imageEncoder = new ImageEncoder(factory, (SharpDX.Direct2D1.Device)((Direct2DGraphicsContext)graphics).Direct2DDevice()))
                            {
                                imageEncoder.WriteFrame((SharpDX.Direct2D1.Image)bitmap, frame, new ImageParameters(format, 300, 300, 0, 0, width, height));
                                frame.Commit();
                            }
                        }
                        encoder.Commit();
                    }

                    System.Drawing.Bitmap result;

                    using (BmpBitmapDecoder decoder = new BmpBitmapDecoder(factory))
                    {
                        // The decoder reads back the same WIC stream the encoder just wrote.
                        decoder.Initialize(stream, DecodeOptions.CacheOnLoad);
                        using (SharpDX.WIC.Bitmap decoded = new SharpDX.WIC.Bitmap(factory, decoder.GetFrame(0), BitmapCreateCacheOption.CacheOnDemand))
                        {
                            result = new System.Drawing.Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
                            System.Drawing.Imaging.BitmapData data = result.LockBits(
                                new System.Drawing.Rectangle(0, 0, result.Width, result.Height),
                                System.Drawing.Imaging.ImageLockMode.ReadWrite,
                                System.Drawing.Imaging.PixelFormat.Format32bppPArgb);

                            // Each int holds one 32-bit pixel, so a 4x3 image needs 12 ints.
                            // Copying them as one block works because 32bpp rows have no padding.
                            var pixels = new int[width * height];
                            decoded.CopyPixels(pixels);

                            Marshal.Copy(pixels, 0, data.Scan0, pixels.Length);
                            result.UnlockBits(data);
                        }
                    }
                    return result;
                }
            }
        }

        /// <summary>
        /// Releases the native bitmap only on explicit disposal, then lets the base class clean up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                ((Bitmap)bitmap)?.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
