/*
 * Declares the native platform functions the module's helpers call and implements a few helpers
 * over raw COM interfaces and native memory. Advise and Unadvise both go through
 * FindConnectionPoint, which asks an object for its connection-point container and looks up the
 * point for an interface. Each of these releases the interface references it no longer needs
 * before returning. DestroySDKHelper closes the engine session held by an SDKHelper, and new and
 * delete pair a zero-filled native allocation with its release.
 */
using System.Runtime.InteropServices;
using Gdiplus;

/// <summary>
/// The platform functions that the module's helpers call (GDI+, OLE automation, kernel and C
/// runtime), and the module's compiled-in helpers.
/// </summary>
internal partial class Module1
{
    /// <summary>
    /// Memory from GdipAlloc goes back through GdipFree.
    /// </summary>
    [DllImport("gdiplus.dll")] internal static extern unsafe void GdipFree(void* ptr);
    [DllImport("gdiplus.dll")] internal static extern unsafe void* GdipAlloc(uint size);
    [DllImport("gdiplus.dll")] internal static extern unsafe Status GdipCloneStringFormat(int format, GpStringFormat** newFormat);
    [DllImport("gdiplus.dll")] internal static extern unsafe Status GdipCreatePath(FillMode fillMode, GpPath** path);
    [DllImport("gdiplus.dll")] internal static extern Status GdipDeletePath(int path);
    [DllImport("gdiplus.dll")] internal static extern Status GdipDeleteGraphics(int graphics);
    [DllImport("gdiplus.dll")] internal static extern Status GdipSetTextRenderingHint(int graphics, TextRenderingHint mode);
    [DllImport("gdiplus.dll")] internal static extern unsafe Status GdipGetPathWorldBounds(int path, RectF* bounds, GpMatrix* matrix, GpPen* pen);
    [DllImport("gdiplus.dll", CharSet = CharSet.Unicode)] internal static extern unsafe Status GdipCreateFontFamilyFromName(char* name, GpFontCollection* fontCollection, GpFontFamily** fontFamily);
    [DllImport("gdiplus.dll")] internal static extern Status GdipDeleteFontFamily(int fontFamily);
    [DllImport("gdiplus.dll")] internal static extern Status GdipDeleteFont(int font);
    [DllImport("gdiplus.dll")] internal static extern unsafe Status GdipGetFamily(int font, GpFontFamily** family);

    /// <summary>
    /// VARIANT helpers: VariantInit prepares one for first use, VariantCopy duplicates one into
    /// another, and VariantClear releases what a VARIANT holds.
    /// </summary>
    [DllImport("oleaut32.dll")] internal static extern unsafe void VariantInit(tagVARIANT* pvarg);
    [DllImport("oleaut32.dll")] internal static extern unsafe int VariantCopy(tagVARIANT* pvargDest, tagVARIANT* pvargSrc);
    [DllImport("oleaut32.dll")] internal static extern unsafe int VariantClear(tagVARIANT* pvarg);
    /// <summary>
    /// BSTR helpers over raw pointers; SysFreeString releases what SysAllocStringByteLen made.
    /// </summary>
    [DllImport("oleaut32.dll")] internal static extern unsafe char* SysAllocStringByteLen(char* psz, uint len);
    [DllImport("oleaut32.dll")] internal static extern uint SysStringByteLen(uint bstr);
    [DllImport("oleaut32.dll")] internal static extern void SysFreeString(int bstrString);
    [DllImport("kernel32.dll")] internal static extern unsafe int InterlockedIncrement(int* addend);
    [DllImport("kernel32.dll")] internal static extern unsafe void DeleteCriticalSection(_RTL_CRITICAL_SECTION* lpCriticalSection);
    [DllImport("kernel32.dll", CharSet = CharSet.Unicode)] internal static extern unsafe int lstrlenW(char* lpString);
    [DllImport("kernel32.dll")] internal static extern unsafe int WideCharToMultiByte(uint codePage, uint flags, char* wideCharStr, int wideChars, sbyte* multiByteStr, int multiBytes, sbyte* defaultChar, int* usedDefaultChar);
    [DllImport("kernel32.dll")] internal static extern uint GetLastError();
    [DllImport("gdi32.dll")] internal static extern unsafe int GetTextMetricsW(HDC__* hdc, tagTEXTMETRICW* lptm);
    /// <summary>
    /// C runtime heap: memory from calloc or _recalloc goes back through free from the same
    /// runtime.
    /// </summary>
    [DllImport("msvcrt.dll")] internal static extern unsafe void free(void* memblock);
    [DllImport("msvcrt.dll")] internal static extern unsafe void* calloc(uint number, uint size);
    [DllImport("msvcrt.dll")] internal static extern unsafe void* _recalloc(void* memblock, uint number, uint size);
    /// <summary>
    /// Registers a function pointer with the runtime's exit handling.
    /// </summary>
    [DllImport("msvcrt.dll")] internal static extern unsafe int _atexit_m(delegate*<void> func);
    [DllImport("comsupp.dll")] internal static extern void _com_issue_error(int hr);

    /// <summary>Throws the exception that stands for a failed HRESULT.</summary>
    internal static void ThrowHResult(int hr)
    {
        // GetExceptionForHR returns null for a success code, so a COMException carrying the code
        // is thrown in that case as well.
        throw Marshal.GetExceptionForHR(hr) ?? new COMException(null, hr);
    }

    /// <summary>Runs when the module shuts down; this module keeps no class factories to release.</summary>
    internal static void ReleaseManagedClassFactories()
    {
    }

    /// <summary>Connects a sink to the connection point of piid on pUnk; the cookie identifies the connection.</summary>
    internal static unsafe int Advise(IUnknown* pUnk, IUnknown* pSink, _GUID* piid, uint* pdw)
    {
        void* point;
        int hr = FindConnectionPoint(pUnk, piid, &point);
        if (hr < 0)
            return hr;
        // IConnectionPoint::Advise is the fifth entry of its table, after IUnknown's three, the
        // connection interface and the container.
        hr = ((delegate* unmanaged[Stdcall]<void*, IUnknown*, uint*, int>)(*(void***)point)[5])(point, pSink, pdw);
        ((delegate* unmanaged[Stdcall]<void*, uint>)(*(void***)point)[2])(point);
        // The connection point is released whatever Advise returned, and the caller gets Advise's
        // result; the cookie written to pdw is what Unadvise needs later.
        return hr;
    }

    /// <summary>Disconnects the connection that the cookie dw names.</summary>
    internal static unsafe int Unadvise(IUnknown* pUnk, _GUID* piid, uint dw)
    {
        void* point;
        int hr = FindConnectionPoint(pUnk, piid, &point);
        if (hr < 0)
            return hr;
        // Slot 6 of the connection point is Unadvise, right after Advise at slot 5; the point is
        // released afterwards whatever the result.
        hr = ((delegate* unmanaged[Stdcall]<void*, uint, int>)(*(void***)point)[6])(point, dw);
        ((delegate* unmanaged[Stdcall]<void*, uint>)(*(void***)point)[2])(point);
        return hr;
    }

    private static unsafe int FindConnectionPoint(IUnknown* pUnk, _GUID* piid, void** point)
    {
        // A null object gets a fixed failure code without any call being made.
        if (pUnk == null)
            return unchecked((int)0x80070057);
        // This identifier is passed to QueryInterface, which is slot 0 of every COM interface, to
        // reach the object's connection-point container.
        System.Guid containerId = new System.Guid("B196B284-BAB4-101A-B69C-00AA00341D07");
        void* container;
        int hr = ((delegate* unmanaged[Stdcall]<IUnknown*, System.Guid*, void**, int>)(*(void***)pUnk)[0])(pUnk, &containerId, &container);
        if (hr < 0)
            return hr;
        // Slot 4 of the container is FindConnectionPoint, after IUnknown's three entries and
        // EnumConnectionPoints. The container is released right after; on success the point comes
        // back holding its own reference, which the caller releases.
        hr = ((delegate* unmanaged[Stdcall]<void*, _GUID*, void**, int>)(*(void***)container)[4])(container, piid, point);
        ((delegate* unmanaged[Stdcall]<void*, uint>)(*(void***)container)[2])(container);
        return hr;
    }

    /// <summary>The SDKHelper destructor: closes the native session it holds.</summary>
    internal static unsafe void DestroySDKHelper(Leadtools.Forms.Ocr.Arabic.Internal.SDKHelper* c)
    {
        // A zero handle means no open session; clearing it after closing makes a second call do
        // nothing.
        if (c->OcrHandle != System.IntPtr.Zero)
            ThNativeMethods.Close(c, c->OcrHandle);
        c->OcrHandle = System.IntPtr.Zero;
    }

    internal static unsafe void delete(void* p)
    {
        NativeMemory.Free(p);
    }

    internal static unsafe void* @new(uint size)
    {
        // Memory comes back zero-filled, so a new struct starts with null pointers and zero
        // handles.
        return NativeMemory.AllocZeroed(size);
    }
}
