// Stand-in for the Windows, GDI+, COM and ATL declarations and the host kernel's native structures
// that the module's interop helpers (src/Module1*.cs) name. They are plain unmanaged
// structs: empty where the code only points at them, with the fields the code reads where it reads
// them. _BITMAPHANDLE is the 216-byte block behind RasterImage.CurrentBitmapHandle (see Raster.cs).
using System.Runtime.InteropServices;

/// <summary>
/// Declared empty here, while Windows declares each such handle struct with a single int field
/// named unused, so the stub's size differs from the real one.
/// </summary>
public struct HDC__ { }
public struct HWND__ { }
public struct HRGN__ { }
public struct HBITMAP__ { }
public struct HBRUSH__ { }
public struct HFONT__ { }
public struct HINSTANCE__ { }
public struct HKEY__ { }
public struct HMENU__ { }
public struct HMETAFILE__ { }
public struct HENHMETAFILE__ { }
public struct HPALETTE__ { }
public struct HPEN__ { }
public struct HPLAYBACK__ { }
public struct HBITMAPLIST__ { }
public struct L_HFILE__ { }
public struct tagRECT { public int left, top, right, bottom; }
public struct tagPOINT { public int x, y; }
public struct tagRGBQUAD { public byte rgbBlue, rgbGreen, rgbRed, rgbReserved; }
public struct tagL_RGBQUAD16 { public ushort rgbBlue, rgbGreen, rgbRed, rgbReserved; }
public struct tagXFORM { }
public struct tagBITMAP { }
public struct tagBITMAPINFO { }
public struct tagBITMAPINFOHEADER { }
public struct tagLOGBRUSH { }
public struct tagLOGFONTA { }
public struct tagLOGFONTW { }
public struct tagLOGPALETTE { }
public struct tagLOGPEN { }
public struct tagTEXTMETRICW { }
public struct tagVARIANT { }
public struct tagHugeMemoryHandle { }
/// <summary>
/// Declared empty here, while the Windows GUID holds Data1, Data2, Data3 and an eight-byte Data4,
/// sixteen bytes in all.
/// </summary>
public struct _GUID { }
public struct _RGNDATA { }
public struct _SECURITY_ATTRIBUTES { }
public struct _devicemodeA { }
public struct _devicemodeW { }
public struct _RGNXFORM { }
public struct _CURVE { }
public struct _HEAPDESC { }
public struct _LEADRGN { }
public struct _LEAD_THREAD_DATA { }
public struct _MAGGLASSPAINTOPTIONS { }
public struct _METABITMAP { }
public struct _OVERLAYATTRIBUTES { }
public struct _PAINTCALLBACKDATA { }
public struct IUnknown { }
public struct _RTL_CRITICAL_SECTION { }
public struct ITypeInfo { }
public struct IConnectionPoint { }
public struct IConnectionPointContainer { }
public struct _variant_t { }
public struct _bstr_t { public struct Data_t { } }
public enum RESOURCE_TYPE { }
public enum RESOURCE_LOG_TYPE { }

/// <summary>The kernel's bitmap block: 216 bytes, of which the image stand-in uses the fields below.</summary>
[StructLayout(LayoutKind.Explicit, Size = 216)]
public unsafe struct _BITMAPHANDLE
{
   [FieldOffset(0)] public uint uStructSize;
   [FieldOffset(8)] public byte* Pointer;
   [FieldOffset(16)] public int Width;
   [FieldOffset(20)] public int Height;
   [FieldOffset(24)] public int BitsPerPixel;
   [FieldOffset(28)] public int BytesPerLine;
   [FieldOffset(32)] public int XResolution;
   [FieldOffset(36)] public int YResolution;
}

namespace ATL
{
   public struct CComVariant { }
   public struct CComBSTR { }
   public struct CHandle { }
   public struct CRegKey { }
   public struct CComCriticalSection { }
   public struct CComTypeInfoHolder { public struct stringdispid { } }
   public struct CAtlException { }
   public struct CAtlReleaseManagedClassFactories { }
   public struct _ATL_FUNC_INFO { }
   public struct _IDispEvent { }
   public struct CW2A { }
   public struct IDispEventSimpleImpl { }
   public struct CComPtr<T> { }
   public struct _NoAddRefReleaseOnCComPtr<T> { }
   public struct ch { }
   public struct ci { }
}

namespace Gdiplus
{
   /// <summary>
   /// Only Ok and InvalidParameter are declared, while the GDI+ Status enumeration also has
   /// GenericError as 1, OutOfMemory as 3 and further codes.
   /// </summary>
   public enum Status { Ok = 0, InvalidParameter = 2 }
   public enum FillMode { }
   public enum TextRenderingHint { }
   public struct SizeF { }
   public struct PointF { }
   public struct Size { }
   public struct Point { }
   public struct RectF { }
   public struct StringFormat { }
   public struct GraphicsPath { }
   public struct Graphics { }
   public struct FontFamily { }
   public struct Font { }
   public struct Matrix { }
   public struct Pen { }
   public struct Image { }
   public struct FontCollection { }
   public struct GpGraphics { }
   public struct GpImage { }
   public struct GpPath { }
   public struct GpPen { }
   public struct GpMatrix { }
   public struct GpFontFamily { }
   public struct GpFontCollection { }
   public struct GpStringFormat { }
}
