// Stand-in for the native Arabic recognition engine (the TH_* API: ThNativeMethods, OCRAPI).
// Recognition, layout analysis and orientation detection are handed to Debian's tesseract
// (tesseract-ocr, tesseract-ocr-ara, tesseract-ocr-osd), run as a child process on a temporary PNG
// written from the engine's page image. The skew angle is found here from the pixels. Progress goes
// to the wait-bar callback the engine registers; when it answers 0 the call stops with
// TH_ERR_USER_ABORT. The structures keep the offsets that the engine reads raw.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using SkiaSharp;

public enum TH_ERRCODE_T
{
   TH_ERR_SUCCEEDED = 0, TH_ERR_GENERIC = 1, TH_ERR_UNSUPPORTED = 2, TH_ERR_INVALID_PARAMETER = 3, TH_ERR_MEMORY = 4,
   TH_ERR_OPEN_FILE = 5, TH_ERR_CREATE_FILE = 6, TH_ERR_WRITE_FILE = 7, TH_ERR_READ_FILE = 8, TH_ERR_USER_ABORT = 15,
   TH_ERR_RECOG_LIB_NOT_EXIST = 17, TH_ERR_TOO_MANY_REGIONS = 18, TH_ERR_FILE_EXIST = 19, TH_ERR_FUNCTION_FAILED = 29,
   TH_ERR_INVALID_HANDLE = 100, TH_ERR_NO_IMAGE = 101, TH_ERR_ORIENTATION = 107
}

/// <summary>A page image: top-down rows of LineSize bytes, 1 bit (set = white), 8-bit gray or 24-bit BGR.</summary>
[StructLayout(LayoutKind.Explicit, Size = 32)]
public unsafe struct TH_IMAGE_T
{
   [FieldOffset(0)] public int Width;
   [FieldOffset(4)] public int LineSize;
   [FieldOffset(8)] public int Height;
   [FieldOffset(12)] public int BitsPerPixel;
   [FieldOffset(16)] public int XResolution;
   [FieldOffset(20)] public int YResolution;
   [FieldOffset(24)] public byte* Bits;
}

/// <summary>A region in pixels; Type 4 text, 2 table, 3 graphic.</summary>
[StructLayout(LayoutKind.Explicit, Size = 20)]
public struct TH_REGION_T
{
   public const byte TypeText = 4, TypeTable = 2, TypeGraphic = 3;
   [FieldOffset(0)] public int Left;
   [FieldOffset(4)] public int Top;
   [FieldOffset(8)] public int Right;
   [FieldOffset(12)] public int Bottom;
   [FieldOffset(16)] public byte Type;
   [FieldOffset(17)] public byte Flag;
}

/// <summary>One recognized character. Flags tell the last character of a word, a line and a region.</summary>
[StructLayout(LayoutKind.Explicit, Size = 48)]
public unsafe struct TH_CHARNODE_T
{
   public const int WordEnd = 1, LineEnd = 2, RegionEnd = 4;
   [FieldOffset(0)] public ushort Code;
   [FieldOffset(4)] public int Left;
   [FieldOffset(8)] public int Top;
   [FieldOffset(12)] public int Right;
   [FieldOffset(16)] public int Bottom;
   [FieldOffset(20)] public int Confidence;
   [FieldOffset(24)] public int Attributes;
   [FieldOffset(28)] public int Flags;
   [FieldOffset(32)] public int Region;
   [FieldOffset(40)] public TH_CHARNODE_T* Next;
}

public struct TH_RECOGCONFIG_T
{
   public int DisableMultiThreading;
}

/// <summary>Progress callback: operation code, percentage, user data; returns 0 to abort.</summary>
public unsafe delegate int TH_WAITBAR_PROC(uint nOperateCode, int lParam, void* lpUserParam);

public static class TH_OPERATE
{
   public const uint Layout = 1, Recognize = 2, Deskew = 3, Orientation = 4;
}

public static unsafe class OCRAPI
{
   public static TH_ERRCODE_T L_OCRSetImageEx(void* helper, IntPtr handle, TH_IMAGE_T* image, int imageSize)
   {
      ThSession session = ThSession.Find(handle);
      if (session == null) return TH_ERR.InvalidHandle;
      if (image == null || imageSize < image->LineSize * image->Height) return TH_ERRCODE_T.TH_ERR_INVALID_PARAMETER;
      session.Image = image;
      return TH_ERRCODE_T.TH_ERR_SUCCEEDED;
   }
}

static class TH_ERR
{
   public const TH_ERRCODE_T InvalidHandle = TH_ERRCODE_T.TH_ERR_INVALID_HANDLE;
}

public static unsafe class ThNativeMethods
{
   /// <summary>Opens a session; fails when tesseract or its Arabic data is missing.</summary>
   public static TH_ERRCODE_T Open(void* helper, IntPtr* handle)
   {
      string languages;
      try { languages = Tesseract.Run(new[] { "--list-langs" }, out _); }
      catch (Exception) { return TH_ERRCODE_T.TH_ERR_RECOG_LIB_NOT_EXIST; }
      if (!languages.Contains("ara")) return TH_ERRCODE_T.TH_ERR_RECOG_LIB_NOT_EXIST;
      *handle = ThSession.Add();
      return TH_ERRCODE_T.TH_ERR_SUCCEEDED;
   }

   public static TH_ERRCODE_T Close(void* helper, IntPtr handle) => ThSession.Remove(handle) ? TH_ERRCODE_T.TH_ERR_SUCCEEDED : TH_ERR.InvalidHandle;

   public static TH_ERRCODE_T SetWaitBar(void* helper, IntPtr handle, TH_WAITBAR_PROC callback, void* userData)
   {
      ThSession session = ThSession.Find(handle);
      if (session == null) return TH_ERR.InvalidHandle;
      session.WaitBar = callback;
      session.UserData = userData;
      return TH_ERRCODE_T.TH_ERR_SUCCEEDED;
   }

   public static TH_ERRCODE_T SetRecogConfig(void* helper, IntPtr handle, TH_RECOGCONFIG_T* config)
   {
      ThSession session = ThSession.Find(handle);
      if (session == null) return TH_ERR.InvalidHandle;
      session.Config = *config;
      return TH_ERRCODE_T.TH_ERR_SUCCEEDED;
   }

   /// <summary>Finds the text blocks of the image; they become the session's regions.</summary>
   public static TH_ERRCODE_T LayoutAnalysis(void* helper, IntPtr handle, TH_IMAGE_T* image, int imageSize, int flags)
   {
      ThSession session = ThSession.Find(handle);
      if (session == null) return TH_ERR.InvalidHandle;
      TH_ERRCODE_T result = OCRAPI.L_OCRSetImageEx(helper, handle, image, imageSize);
      if (result != TH_ERRCODE_T.TH_ERR_SUCCEEDED) return result;
      session.Regions.Clear();
      if (!session.Report(TH_OPERATE.Layout, 0)) return TH_ERRCODE_T.TH_ERR_USER_ABORT;
      List<Tesseract.Word> words = Tesseract.Words(session, image, 0, 0, image->Width, image->Height, "3");
      if (words == null) return TH_ERRCODE_T.TH_ERR_FUNCTION_FAILED;
      Dictionary<int, int> blocks = new Dictionary<int, int>();
      foreach (Tesseract.Word word in words)
      {
         if (!blocks.TryGetValue(word.Block, out int index))
         {
            blocks[word.Block] = index = session.Regions.Count;
            session.Regions.Add(new TH_REGION_T { Left = word.Left, Top = word.Top, Right = word.Right, Bottom = word.Bottom, Type = TH_REGION_T.TypeText });
         }
         session.Regions[index] = Union(session.Regions[index], word.Left, word.Top, word.Right, word.Bottom);
      }
      JoinSpecks(session.Regions, words);
      return session.Report(TH_OPERATE.Layout, 100) ? TH_ERRCODE_T.TH_ERR_SUCCEEDED : TH_ERRCODE_T.TH_ERR_USER_ABORT;
   }

   /// <summary>tesseract can give a speck a block of its own: a block far smaller than the page's usual line joins the block nearest to it.</summary>
   private static void JoinSpecks(List<TH_REGION_T> regions, List<Tesseract.Word> words)
   {
      List<int> lineHeights = words.GroupBy(w => w.Line).Select(l => l.Max(w => w.Bottom) - l.Min(w => w.Top)).OrderBy(h => h).ToList();
      int lineHeight = lineHeights.Count > 0 ? lineHeights[lineHeights.Count / 2] : 0;
      for (int i = regions.Count - 1; i >= 0 && regions.Count > 1; i--)
      {
         TH_REGION_T speck = regions[i];
         if ((speck.Bottom - speck.Top) * 2 >= lineHeight || speck.Right - speck.Left >= lineHeight) continue;
         regions.RemoveAt(i);
         int nearest = Enumerable.Range(0, regions.Count).OrderBy(j => Gap(regions[j], speck)).First();
         regions[nearest] = Union(regions[nearest], speck.Left, speck.Top, speck.Right, speck.Bottom);
      }
   }

   private static TH_REGION_T Union(TH_REGION_T region, int left, int top, int right, int bottom)
   {
      region.Left = Math.Min(region.Left, left); region.Top = Math.Min(region.Top, top);
      region.Right = Math.Max(region.Right, right); region.Bottom = Math.Max(region.Bottom, bottom);
      return region;
   }

   private static long Gap(TH_REGION_T a, TH_REGION_T b)
   {
      long dx = Math.Max(0, Math.Max(a.Left - b.Right, b.Left - a.Right)), dy = Math.Max(0, Math.Max(a.Top - b.Bottom, b.Top - a.Bottom));
      return dx * dx + dy * dy;
   }

   public static TH_ERRCODE_T GetRegionCount(void* helper, IntPtr handle, int* count)
   {
      ThSession session = ThSession.Find(handle);
      if (session == null) return TH_ERR.InvalidHandle;
      *count = session.Regions.Count;
      return TH_ERRCODE_T.TH_ERR_SUCCEEDED;
   }

   public static TH_ERRCODE_T GetRegionInfo(void* helper, IntPtr handle, int index, TH_REGION_T* region)
   {
      ThSession session = ThSession.Find(handle);
      if (session == null) return TH_ERR.InvalidHandle;
      if (index < 0 || index >= session.Regions.Count) return TH_ERRCODE_T.TH_ERR_INVALID_PARAMETER;
      *region = session.Regions[index];
      return TH_ERRCODE_T.TH_ERR_SUCCEEDED;
   }

   /// <summary>Replaces the session's regions, which recognition then reads in order.</summary>
   public static TH_ERRCODE_T SetRegions(void* helper, IntPtr handle, TH_REGION_T* regions, int count)
   {
      ThSession session = ThSession.Find(handle);
      if (session == null) return TH_ERR.InvalidHandle;
      session.Regions.Clear();
      for (int i = 0; i < count; i++) session.Regions.Add(regions[i]);
      return TH_ERRCODE_T.TH_ERR_SUCCEEDED;
   }

   /// <summary>Recognizes the text and table regions of the image; the node list lives until the next call or Close.</summary>
   public static TH_ERRCODE_T Recognize(void* helper, IntPtr handle, TH_CHARNODE_T** first)
   {
      ThSession session = ThSession.Find(handle);
      if (session == null) return TH_ERR.InvalidHandle;
      if (session.Image == null) return TH_ERRCODE_T.TH_ERR_NO_IMAGE;
      session.FreeNodes();
      *first = null;
      TH_CHARNODE_T** tail = first;
      for (int r = 0; r < session.Regions.Count; r++)
      {
         if (!session.Report(TH_OPERATE.Recognize, r * 100 / session.Regions.Count)) return TH_ERRCODE_T.TH_ERR_USER_ABORT;
         TH_REGION_T region = session.Regions[r];
         if (region.Type != TH_REGION_T.TypeText && region.Type != TH_REGION_T.TypeTable) continue;
         int left = Math.Max(0, region.Left), top = Math.Max(0, region.Top);
         int right = Math.Min(session.Image->Width, region.Right), bottom = Math.Min(session.Image->Height, region.Bottom);
         if (right <= left || bottom <= top) continue;
         List<Tesseract.Word> words = Tesseract.Words(session, session.Image, left, top, right, bottom, "6");
         if (words == null) return TH_ERRCODE_T.TH_ERR_FUNCTION_FAILED;
         TH_CHARNODE_T* last = null;
         for (int w = 0; w < words.Count; w++)
         {
            Tesseract.Word word = words[w];
            bool rightToLeft = IsRightToLeft(word.Text);
            int n = word.Text.Length;
            for (int c = 0; c < n; c++)
            {
               TH_CHARNODE_T* node = session.NewNode();
               int from = word.Left + (word.Right - word.Left) * c / n, to = word.Left + (word.Right - word.Left) * (c + 1) / n;
               node->Code = word.Text[c];
               node->Left = rightToLeft ? word.Right - (to - word.Left) : from;
               node->Right = rightToLeft ? word.Right - (from - word.Left) : to;
               node->Top = word.Top;
               node->Bottom = word.Bottom;
               node->Confidence = word.Confidence;
               node->Region = r;
               if (c == n - 1)
               {
                  node->Flags = TH_CHARNODE_T.WordEnd;
                  if (w == words.Count - 1 || words[w + 1].Line != word.Line) node->Flags |= TH_CHARNODE_T.LineEnd;
               }
               *tail = node;
               tail = &node->Next;
               last = node;
            }
         }
         if (last != null) last->Flags |= TH_CHARNODE_T.RegionEnd;
      }
      return session.Report(TH_OPERATE.Recognize, 100) ? TH_ERRCODE_T.TH_ERR_SUCCEEDED : TH_ERRCODE_T.TH_ERR_USER_ABORT;
   }

   /// <summary>Whether the text holds a right-to-left (Hebrew or Arabic) letter.</summary>
   internal static bool IsRightToLeft(string text)
   {
      foreach (char c in text)
         if (c >= '\u0590' && c <= '\u08FF' || c >= '\uFB1D' && c <= '\uFEFC') return true;
      return false;
   }

   /// <summary>The skew of the text lines in hundredths of a degree, clockwise positive, found by projection profiles.</summary>
   public static TH_ERRCODE_T GetSkewAngle(void* helper, IntPtr handle, TH_IMAGE_T* image, int* angle)
   {
      ThSession session = ThSession.Find(handle);
      if (session == null) return TH_ERR.InvalidHandle;
      if (!session.Report(TH_OPERATE.Deskew, 0)) return TH_ERRCODE_T.TH_ERR_USER_ABORT;
      List<int> xs = new List<int>(), ys = new List<int>();
      int step = Math.Max(1, (int)Math.Sqrt((double)image->Width * image->Height / 400000));
      for (int y = 0; y < image->Height; y += step)
         for (int x = 0; x < image->Width; x += step)
            if (ThImage.Gray(image, x, y) < 128) { xs.Add(x); ys.Add(y); }
      double best = 0;
      for (int pass = 0; pass < 2; pass++)
      {
         double center = best, span = pass == 0 ? 10 : 0.5, delta = pass == 0 ? 0.5 : 0.05, bestScore = -1;
         for (double a = center - span; a <= center + span + 1e-9; a += delta)
         {
            double score = ProfileScore(xs, ys, Math.Tan(a * Math.PI / 180), step);
            if (score > bestScore) { bestScore = score; best = a; }
         }
      }
      *angle = (int)Math.Round(best * 100);
      return session.Report(TH_OPERATE.Deskew, 100) ? TH_ERRCODE_T.TH_ERR_SUCCEEDED : TH_ERRCODE_T.TH_ERR_USER_ABORT;
   }

   private static double ProfileScore(List<int> xs, List<int> ys, double slope, int step)
   {
      Dictionary<int, int> bins = new Dictionary<int, int>();
      for (int i = 0; i < xs.Count; i++)
      {
         int bin = (int)Math.Floor((ys[i] - xs[i] * slope) / step);
         bins.TryGetValue(bin, out int count);
         bins[bin] = count + 1;
      }
      double score = 0;
      foreach (int count in bins.Values) score += (double)count * count;
      return score;
   }

   /// <summary>The clockwise rotation (0, 90, 180 or 270) that brings the page upright, by tesseract's orientation detection.</summary>
   public static TH_ERRCODE_T DetectOrientation(void* helper, IntPtr handle, TH_IMAGE_T* image, int* degrees)
   {
      ThSession session = ThSession.Find(handle);
      if (session == null) return TH_ERR.InvalidHandle;
      if (!session.Report(TH_OPERATE.Orientation, 0)) return TH_ERRCODE_T.TH_ERR_USER_ABORT;
      string output = Tesseract.RunOnImage(session, image, 0, 0, image->Width, image->Height, new[] { "--psm", "0", "-c", "min_characters_to_try=5" });
      *degrees = 0;
      int at = output == null ? -1 : output.IndexOf("Rotate: ", StringComparison.Ordinal);
      if (at < 0) return TH_ERRCODE_T.TH_ERR_ORIENTATION;
      *degrees = int.Parse(output.Substring(at + 8).Split('\n')[0].Trim(), CultureInfo.InvariantCulture);
      return session.Report(TH_OPERATE.Orientation, 100) ? TH_ERRCODE_T.TH_ERR_SUCCEEDED : TH_ERRCODE_T.TH_ERR_USER_ABORT;
   }
}

unsafe class ThSession
{
   private static readonly Dictionary<IntPtr, ThSession> Sessions = new Dictionary<IntPtr, ThSession>();
   private static long _next;
   private readonly List<IntPtr> _nodes = new List<IntPtr>();
   public readonly List<TH_REGION_T> Regions = new List<TH_REGION_T>();
   public TH_IMAGE_T* Image;
   public TH_WAITBAR_PROC WaitBar;
   public void* UserData;
   public TH_RECOGCONFIG_T Config;

   public static IntPtr Add()
   {
      lock (Sessions)
      {
         IntPtr handle = new IntPtr(++_next);
         Sessions[handle] = new ThSession();
         return handle;
      }
   }

   public static ThSession Find(IntPtr handle)
   {
      lock (Sessions) return Sessions.TryGetValue(handle, out ThSession session) ? session : null;
   }

   public static bool Remove(IntPtr handle)
   {
      ThSession session = Find(handle);
      if (session == null) return false;
      session.FreeNodes();
      lock (Sessions) Sessions.Remove(handle);
      return true;
   }

   public bool Report(uint operation, int percent) => WaitBar == null || WaitBar(operation, percent, UserData) != 0;

   public TH_CHARNODE_T* NewNode()
   {
      TH_CHARNODE_T* node = (TH_CHARNODE_T*)NativeMemory.AllocZeroed((nuint)sizeof(TH_CHARNODE_T));
      _nodes.Add((IntPtr)node);
      return node;
   }

   public void FreeNodes()
   {
      foreach (IntPtr node in _nodes) NativeMemory.Free((void*)node);
      _nodes.Clear();
   }
}

static unsafe class ThImage
{
   public const int Margin = 20;

   public static int Gray(TH_IMAGE_T* image, int x, int y) =>
      Leadtools.RasterImage.Gray(image->Bits + (long)y * image->LineSize, image->BitsPerPixel, x);

   /// <summary>Writes part of the image as an 8-bit gray PNG, with a white border of Margin pixels.</summary>
   public static void SavePng(TH_IMAGE_T* image, int left, int top, int right, int bottom, string fileName)
   {
      using (SKBitmap bitmap = new SKBitmap(right - left + 2 * Margin, bottom - top + 2 * Margin, SKColorType.Gray8, SKAlphaType.Opaque))
      {
         byte* pixels = (byte*)bitmap.GetPixels();
         bitmap.Erase(SKColors.White);
         for (int y = top; y < bottom; y++)
            for (int x = left; x < right; x++)
               pixels[(long)(y - top + Margin) * bitmap.RowBytes + x - left + Margin] = (byte)Gray(image, x, y);
         using (SKData data = bitmap.Encode(SKEncodedImageFormat.Png, 100))
         using (FileStream stream = File.Create(fileName))
            data.SaveTo(stream);
      }
   }
}

static unsafe class Tesseract
{
   public struct Word
   {
      public int Block, Line, Left, Top, Right, Bottom, Confidence;
      public string Text;
   }

   public static string Run(string[] arguments, out int exitCode)
   {
      ProcessStartInfo start = new ProcessStartInfo("tesseract") { RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
      foreach (string argument in arguments) start.ArgumentList.Add(argument);
      return RunProcess(start, out exitCode);
   }

   private static string RunProcess(ProcessStartInfo start, out int exitCode)
   {
      using (Process process = Process.Start(start))
      {
         process.StandardError.ReadToEndAsync();
         string output = process.StandardOutput.ReadToEnd();
         process.WaitForExit();
         exitCode = process.ExitCode;
         return output;
      }
   }

   /// <summary>Runs tesseract on part of the image; null when it fails.</summary>
   public static string RunOnImage(ThSession session, TH_IMAGE_T* image, int left, int top, int right, int bottom, string[] arguments)
   {
      string file = Path.Combine(Path.GetTempPath(), "th" + Guid.NewGuid().ToString("N") + ".png");
      try
      {
         ThImage.SavePng(image, left, top, right, bottom, file);
         List<string> all = new List<string> { file, "stdout", "--dpi", Math.Max(70, image->XResolution).ToString(CultureInfo.InvariantCulture) };
         all.AddRange(arguments);
         ProcessStartInfo start = new ProcessStartInfo("tesseract") { RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
         foreach (string argument in all) start.ArgumentList.Add(argument);
         start.Environment["OMP_THREAD_LIMIT"] = session.Config.DisableMultiThreading != 0 ? "1" : Environment.ProcessorCount.ToString(CultureInfo.InvariantCulture);
         string output = RunProcess(start, out int exitCode);
         return exitCode == 0 ? output : null;
      }
      finally
      {
         File.Delete(file);
      }
   }

   /// <summary>The words of part of the image, in reading order, with boxes in image pixels; null when tesseract fails.</summary>
   public static List<Word> Words(ThSession session, TH_IMAGE_T* image, int left, int top, int right, int bottom, string pageSegmentation)
   {
      string tsv = RunOnImage(session, image, left, top, right, bottom, new[] { "-l", "ara", "--psm", pageSegmentation, "tsv" });
      if (tsv == null) return null;
      List<Word> words = new List<Word>();
      foreach (string line in tsv.Split('\n'))
      {
         string[] f = line.Split('\t');
         if (f.Length < 12 || f[0] != "5" || f[11].Trim().Length == 0) continue;
         int x = int.Parse(f[6], CultureInfo.InvariantCulture) + left - ThImage.Margin, y = int.Parse(f[7], CultureInfo.InvariantCulture) + top - ThImage.Margin;
         words.Add(new Word
         {
            Block = int.Parse(f[2], CultureInfo.InvariantCulture),
            Line = int.Parse(f[2], CultureInfo.InvariantCulture) * 1000000 + int.Parse(f[3], CultureInfo.InvariantCulture) * 1000 + int.Parse(f[4], CultureInfo.InvariantCulture),
            Left = x, Top = y,
            Right = x + int.Parse(f[8], CultureInfo.InvariantCulture), Bottom = y + int.Parse(f[9], CultureInfo.InvariantCulture),
            Confidence = Math.Max(0, (int)double.Parse(f[10], CultureInfo.InvariantCulture)),
            Text = f[11].Trim().Normalize(NormalizationForm.FormC)
         });
      }
      return words;
   }
}
