// Stand-in for the host's image processing commands (Leadtools.ImageProcessing): telling and
// undoing an inverted page from its pixels, and rotating a page with SkiaSharp.
using System;
using SkiaSharp;

namespace Leadtools.ImageProcessing
{
   public class RasterCommandProgressEventArgs : EventArgs
   {
      public RasterCommandProgressEventArgs(int percent) { Percent = percent; }
      public int Percent { get; }
      public bool Cancel { get; set; }
   }

   [Flags] public enum RotateCommandFlags { None = 0, Resize = 1 }

   /// <summary>Rotates the current page clockwise by Angle hundredths of a degree about its centre.</summary>
   public class RotateCommand
   {
      public RotateCommand(int angle, RotateCommandFlags flags, RasterColor fillColor)
      {
         Angle = angle;
         Flags = flags;
         FillColor = fillColor;
      }

      public int Angle { get; set; }
      public RotateCommandFlags Flags { get; set; }
      public RasterColor FillColor { get; set; }

      public void Run(RasterImage image)
      {
         double radians = Angle / 100.0 * Math.PI / 180;
         int width = image.Width, height = image.Height;
         if ((Flags & RotateCommandFlags.Resize) != 0)
         {
            double cos = Math.Abs(Math.Cos(radians)), sin = Math.Abs(Math.Sin(radians));
            width = (int)Math.Round(image.Width * cos + image.Height * sin);
            height = (int)Math.Round(image.Width * sin + image.Height * cos);
         }
         bool rightAngle = Angle % 9000 == 0;
         using (SKBitmap source = image.ToBitmap())
         using (SKBitmap target = new SKBitmap(width, height, source.ColorType, SKAlphaType.Opaque))
         {
            using (SKCanvas canvas = new SKCanvas(target))
            using (SKPaint paint = new SKPaint { IsAntialias = !rightAngle })
            {
               canvas.Clear(new SKColor(FillColor.R, FillColor.G, FillColor.B));
               canvas.Translate(width / 2f, height / 2f);
               canvas.RotateDegrees(Angle / 100f);
               canvas.Translate(-image.Width / 2f, -image.Height / 2f);
               SKSamplingOptions sampling = rightAngle ? new SKSamplingOptions(SKFilterMode.Nearest) : new SKSamplingOptions(SKFilterMode.Linear);
               using (SKImage picture = SKImage.FromBitmap(source))
                  canvas.DrawImage(picture, 0, 0, sampling, paint);
            }
            image.ReplaceCurrentPage(RasterImage.FromBitmap(target, image.BitsPerPixel, image.XResolution, image.YResolution));
         }
      }
   }
}

namespace Leadtools.ImageProcessing.Core
{
   [Flags] public enum InvertedPageCommandFlags { None = 0, Process = 1, NoProcess = 2 }

   /// <summary>A page is inverted when most of its pixels are dark; with Process such a page is inverted back.</summary>
   public class InvertedPageCommand
   {
      public InvertedPageCommand(InvertedPageCommandFlags flags) { Flags = flags; }

      public InvertedPageCommandFlags Flags { get; set; }
      public bool IsInverted { get; private set; }

      public unsafe void Run(RasterImage image)
      {
         long dark = 0;
         for (int y = 0; y < image.Height; y++)
            for (int x = 0; x < image.Width; x++)
               if (image.Gray(x, y) < 128) dark++;
         IsInverted = dark * 2 > (long)image.Width * image.Height;
         if (!IsInverted || (Flags & InvertedPageCommandFlags.Process) == 0) return;
         int used = (image.Width * image.BitsPerPixel + 7) / 8;
         for (int y = 0; y < image.Height; y++)
         {
            byte* row = image.Row(y);
            for (int i = 0; i < used; i++) row[i] = (byte)~row[i];
         }
      }
   }
}
