/*
 * Gives a C# module static helpers that work on native wrapper structs through raw pointers at
 * fixed byte offsets. Most GDI+ wrappers keep their native handle in the first 32-bit word and
 * their last failed Status in the word at offset 4. Image and FontCollection keep their native
 * pointer at offset 4 instead. The Init methods fill memory the caller supplies and return that
 * same pointer. The Destroy methods delete the native object, and the overloads that take e also
 * free the wrapper when bit 0 is set. The COM and ATL helpers copy BSTRs and VARIANTs, move handle
 * ownership, and turn failed HRESULTs into raised errors, while the L_ methods pass their
 * arguments, including the caller's line and fileName, straight to LtSystemExports.
 */
using System.Runtime.InteropServices;
using ATL;
using Gdiplus;

internal partial class Module1
{
    /// <summary>
    /// This releases memory from AllocateGdiplusMemory. It pairs only with GdipAlloc, so memory
    /// from any other allocator must not come here.
    /// </summary>
    internal static unsafe void FreeGdiplusMemory(void* in_pVoid)
    {
        GdipFree(in_pVoid);
    }

    /// <summary>
    /// Memory returned here must be released with FreeGdiplusMemory.
    /// </summary>
    internal unsafe static void* AllocateGdiplusMemory(uint in_size)
    {
        return GdipAlloc(in_size);
    }

    /// <summary>
    /// Copies the two 4-byte float words of size into the same offsets of c and returns c, so the
    /// call can be used as an expression; the other Init methods for points and sizes follow the
    /// same pattern.
    /// </summary>
    internal unsafe static SizeF* InitSizeF(SizeF* c, SizeF* size)
    {
        *(float*)c = *(float*)size;
        *(float*)((nint)c + 4) = *(float*)((nint)size + 4);
        return c;
    }

    /// <summary>
    /// Same two-word copy as InitSizeF, but the words are copied as ints, so the bit patterns move
    /// unchanged.
    /// </summary>
    internal unsafe static Size* InitSize(Size* c, Size* size)
    {
        *(int*)c = *(int*)size;
        *(int*)((nint)c + 4) = *(int*)((nint)size + 4);
        return c;
    }

    /// <summary>
    /// Sets both float words to zero, which gives the point (0, 0); the order of the two writes
    /// does not matter.
    /// </summary>
    internal unsafe static PointF* InitPointF(PointF* c)
    {
        *(float*)((nint)c + 4) = 0f;
        *(float*)c = 0f;
        return c;
    }

    internal unsafe static PointF* InitPointF(PointF* c, PointF* point)
    {
        *(float*)c = *(float*)point;
        *(float*)((nint)c + 4) = *(float*)((nint)point + 4);
        return c;
    }

    /// <summary>
    /// Writes x at offset 0 and y at offset 4, so InitPointF(c, 3f, 5f) leaves the words 3 and 5.
    /// </summary>
    internal unsafe static PointF* InitPointF(PointF* c, float x, float y)
    {
        *(float*)c = x;
        *(float*)((nint)c + 4) = y;
        return c;
    }

    internal unsafe static Point* InitPoint(Point* c, Point* point)
    {
        *(int*)c = *(int*)point;
        *(int*)((nint)c + 4) = *(int*)((nint)point + 4);
        return c;
    }

    /// <summary>
    /// Zeroes all four float words at offsets 0, 4, 8 and 12, giving an empty rectangle at the
    /// origin.
    /// </summary>
    internal unsafe static RectF* InitRectF(RectF* c)
    {
        *(float*)((nint)c + 12) = 0f;
        *(float*)((nint)c + 8) = 0f;
        *(float*)((nint)c + 4) = 0f;
        *(float*)c = 0f;
        return c;
    }

    /// <summary>
    /// Lays the values out as x, y, width, height at offsets 0, 4, 8 and 12; for example (1, 2, 10,
    /// 20) gives the words 1, 2, 10 and 20.
    /// </summary>
    internal unsafe static RectF* InitRectF(RectF* c, float x, float y, float width, float height)
    {
        *(float*)c = x;
        *(float*)((nint)c + 4) = y;
        *(float*)((nint)c + 8) = width;
        *(float*)((nint)c + 12) = height;
        return c;
    }

    /// <summary>
    /// The handle word is cleared before the clone call, so it does not keep old memory contents if
    /// the call writes nothing. The clone's Status then goes into the second word, which is where
    /// callers should check for failure. The source's native format is read from its first word.
    /// </summary>
    internal unsafe static StringFormat* InitStringFormat(StringFormat* c, StringFormat* source)
    {
        *(int*)c = 0;
        *(int*)((nint)c + 4) = (int)GdipCloneStringFormat(*(int*)source, (GpStringFormat**)c);
        return c;
    }

    /// <summary>
    /// Follows the same two-step pattern as InitStringFormat: it clears the handle, then
    /// GdipCreatePath writes the new path into the first word and its Status into the second.
    /// </summary>
    internal unsafe static GraphicsPath* InitGraphicsPath(GraphicsPath* c, FillMode fillMode)
    {
        *(int*)c = 0;
        *(int*)((nint)c + 4) = (int)GdipCreatePath(fillMode, (GpPath**)c);
        return c;
    }

    internal unsafe static void DestroyGraphicsPath(GraphicsPath* c)
    {
        // Deletes only the native path named by the first word; the wrapper memory itself is not
        // released here.
        GdipDeletePath(*(int*)c);
    }

    /// <summary>
    /// Overwrites the handle word without deleting the native path it held before, so the caller
    /// must release any earlier path first.
    /// </summary>
    internal unsafe static void SetNativePath(GraphicsPath* c, GpPath* nativePath)
    {
        *(int*)c = (int)nativePath;
    }

    /// <summary>
    /// Records only failures. Passing Ok leaves an earlier error in place, so after
    /// InvalidParameter followed by SetStatus(Ok), the word still holds InvalidParameter.
    /// </summary>
    internal unsafe static Status SetStatus(GraphicsPath* c, Status status)
    {
        if (status != Status.Ok)
        {
            *(int*)((nint)c + 4) = (int)status;
            return status;
        }
        return Status.Ok;
    }

    internal unsafe static void DestroyGraphics(Graphics* c)
    {
        GdipDeleteGraphics(*(int*)c);
    }

    internal unsafe static Status SetTextRenderingHint(Graphics* c, TextRenderingHint newMode)
    {
        Status result;
        // Takes the native graphics from the first word and stores a failing Status in the second
        // word, in the same way as SetStatus(Graphics*, Status).
        Status status = GdipSetTextRenderingHint(*(int*)c, newMode);
        if (status != Status.Ok)
        {
            *(int*)((nint)c + 4) = (int)status;
            result = status;
        }
        else
        {
            result = Status.Ok;
        }
        return result;
    }

    internal unsafe static void SetNativeGraphics(Graphics* c, GpGraphics* graphics)
    {
        *(int*)c = (int)graphics;
    }

    internal unsafe static Status SetStatus(Graphics* c, Status status)
    {
        if (status != Status.Ok)
        {
            *(int*)((nint)c + 4) = (int)status;
            return status;
        }
        return Status.Ok;
    }

    internal unsafe static Status GetBounds(GraphicsPath* c, RectF* bounds, Matrix* matrix, Pen* pen)
    {
        // A null matrix or pen becomes a null native pointer. Otherwise the first word of each
        // wrapper is taken as its native handle. The native call writes the rectangle into bounds.
        GpMatrix* ptr = null;
        GpPen* ptr2 = null;
        if (matrix != null)
        {
            ptr = (GpMatrix*)(*(int*)matrix);
        }
        if (pen != null)
        {
            ptr2 = (GpPen*)(*(int*)pen);
        }
        Status result;
        Status status = GdipGetPathWorldBounds(*(int*)c, bounds, ptr, ptr2);
        if (status != Status.Ok)
        {
            *(int*)((nint)c + 4) = (int)status;
            result = status;
        }
        else
        {
            result = Status.Ok;
        }
        return result;
    }

    /// <summary>
    /// Builds an empty family whose handle word and status word are both zero, so it holds no
    /// native family and its status is Ok.
    /// </summary>
    internal unsafe static FontFamily* InitFontFamily(FontFamily* c)
    {
        *(int*)c = 0;
        *(int*)((nint)c + 4) = 0;
        return c;
    }

    internal unsafe static FontFamily* InitFontFamily(FontFamily* c, char* name, FontCollection* fontCollection)
    {
        *(int*)c = 0;
        // The native collection is read from offset 4 of the FontCollection, not offset 0 as in
        // the other wrappers. A null collection passes null to the native call.
        GpFontCollection* ptr = ((fontCollection == null) ? null : (*(GpFontCollection**)((nint)fontCollection + 4)));
        *(int*)((nint)c + 4) = (int)GdipCreateFontFamilyFromName(name, ptr, (GpFontFamily**)c);
        return c;
    }

    /// <summary>
    /// Deletes the native family in the first word; if InitFontFamily failed, that word is the zero
    /// it was cleared to.
    /// </summary>
    internal unsafe static void DestroyFontFamily(FontFamily* c)
    {
        GdipDeleteFontFamily(*(int*)c);
    }

    internal unsafe static Status GetLastStatus(FontFamily* c)
    {
        // Reads the stored status and then clears it, so a second call returns Ok unless a new
        // failure has been recorded in between.
        Status result = (Status)(*(int*)((nint)c + 4));
        *(int*)((nint)c + 4) = 0;
        return result;
    }

    internal unsafe static Status SetStatus(FontFamily* c, Status status)
    {
        if (status != Status.Ok)
        {
            *(int*)((nint)c + 4) = (int)status;
            return status;
        }
        return Status.Ok;
    }

    internal unsafe static void DestroyFont(Font* c)
    {
        GdipDeleteFont(*(int*)c);
    }

    /// <summary>
    /// A null family records InvalidParameter on the font and returns before any native call.
    /// Otherwise GdipGetFamily writes the native family into the family's first word, and a failure
    /// is recorded on both the family and the font.
    /// </summary>
    internal unsafe static Status GetFamily(Font* c, FontFamily* family)
    {
        if (family == null)
        {
            *(int*)((nint)c + 4) = (int)Status.InvalidParameter;
            return Status.InvalidParameter;
        }
        Status status = GdipGetFamily(*(int*)c, (GpFontFamily**)family);
        if (status != Status.Ok)
        {
            *(int*)((nint)family + 4) = (int)status;
            *(int*)((nint)c + 4) = (int)status;
        }
        return status;
    }

    internal unsafe static Status SetStatus(Font* c, Status status)
    {
        if (status != Status.Ok)
        {
            *(int*)((nint)c + 4) = (int)status;
            return status;
        }
        return Status.Ok;
    }

    /// <summary>
    /// Image keeps its native pointer at offset 4, unlike the other wrappers, which use offset 0;
    /// the previous pointer is not deleted.
    /// </summary>
    internal unsafe static void SetNativeImage(Image* c, GpImage* nativeImage)
    {
        *(int*)((nint)c + 4) = (int)nativeImage;
    }

    /// <summary>
    /// Deletes the native graphics, then frees the wrapper only when bit 0 of e is set. The wrapper
    /// must have come from AllocateGdiplusMemory, because it is freed with GdipFree. The returned
    /// pointer must not be dereferenced after a free.
    /// </summary>
    internal unsafe static void* DestroyGraphics(Graphics* c, uint e)
    {
        GdipDeleteGraphics(*(int*)c);
        if ((e & 1) != 0)
        {
            GdipFree(c);
        }
        return c;
    }

    /// <summary>
    /// This does the same as DestroyGraphics for a Font. The native font is deleted, and the
    /// wrapper memory is freed only when bit 0 of e is set.
    /// </summary>
    internal unsafe static void* DestroyFont(Font* c, uint e)
    {
        GdipDeleteFont(*(int*)c);
        if ((e & 1) != 0)
        {
            GdipFree(c);
        }
        return c;
    }

    /// <summary>
    /// Passes the handle with the caller's source line and file name to
    /// LtSystemExports.L_ResourceRemove; L_ResourceAdd below does the same for L_ResourceAdd.
    /// </summary>
    internal unsafe static void L_ResourceRemove(RESOURCE_TYPE type, void* handle, int line, char* fileName)
    {
        global::Leadtools.Internal.LtSystemExports.L_ResourceRemove(type, handle, line, fileName);
    }

    internal unsafe static void L_ResourceAdd(RESOURCE_TYPE type, void* handle, int line, char* fileName)
    {
        global::Leadtools.Internal.LtSystemExports.L_ResourceAdd(type, handle, line, fileName);
    }

    internal static void CheckError([In] int hr)
    {
        // Only negative HRESULTs count as failures, so 0 and positive codes such as 1 return
        // quietly, while any negative value goes to _com_issue_error.
        if (hr < 0)
        {
            _com_issue_error(hr);
        }
    }

    internal unsafe static _bstr_t* InitBstrT(_bstr_t* c, _bstr_t* s)
    {
        // Shares the source's data block instead of copying the string. The first word is the
        // block pointer, and the count at offset 8 is raised atomically. A zero pointer means no
        // string, so nothing is incremented.
        uint num = (uint)(*(int*)s);
        *(int*)c = (int)num;
        if (num != 0)
        {
            InterlockedIncrement((int*)(num + 8));
        }
        return c;
    }

    internal unsafe static void AddRefBstrT(_bstr_t* c)
    {
        // Raises the shared count at offset 8 of the block in the first word, and skips this when
        // there is no block.
        uint num = (uint)(*(int*)c);
        if (num != 0)
        {
            InterlockedIncrement((int*)(num + 8));
        }
    }

    internal unsafe static uint AddRef(_bstr_t.Data_t* c)
    {
        // The count sits at offset 8 of the data block. The value returned is read back from there
        // after the atomic increment.
        _bstr_t.Data_t* ptr = (_bstr_t.Data_t*)((nint)c + 8);
        InterlockedIncrement((int*)ptr);
        return (uint)(*(int*)ptr);
    }

    internal unsafe static _variant_t* InitVariantCopy(_variant_t* c, _variant_t* varSrc)
    {
        // VariantInit comes first for the same reason as in the other InitVariantCopy. VariantCopy
        // clears the destination, so the destination has to hold a valid empty variant.
        VariantInit((tagVARIANT*)c);
        int num = VariantCopy((tagVARIANT*)c, (tagVARIANT*)varSrc);
        // A negative result from VariantCopy is raised through _com_issue_error; c has already
        // been initialized as empty by then.
        if (num < 0)
        {
            _com_issue_error(num);
        }
        return c;
    }

    /// <summary>
    /// Stores hr as the exception's only word and returns c.
    /// </summary>
    internal unsafe static CAtlException* InitAtlException(CAtlException* c, [In] int hr)
    {
        *(int*)c = hr;
        return c;
    }

    internal unsafe static int TermCriticalSection(CComCriticalSection* c)
    {
        // Deletes the critical section stored in the wrapper and always returns 0.
        DeleteCriticalSection((_RTL_CRITICAL_SECTION*)c);
        return 0;
    }

    internal unsafe static CComBSTR* InitBSTR(CComBSTR* c, CComBSTR* src)
    {
        uint num = (uint)(*(int*)src);
        // Makes a deep copy. A new string of the same byte length is allocated from the source's
        // data, and a null source gives a null copy.
        char* ptr = ((num == 0) ? null : ((char*)SysAllocStringByteLen((char*)(*(int*)src), SysStringByteLen(num))));
        *(int*)c = (int)ptr;
        // The first word has already been set to null by this point. Only a failed allocation for
        // a non-null source raises the fixed HRESULT.
        if (num != 0 && ptr == null)
        {
            ThrowHResult(-2147024882);
        }
        return c;
    }

    /// <summary>
    /// Returns a new copy that the caller owns and must free; a null string returns null without
    /// allocating.
    /// </summary>
    internal unsafe static char* CopyBSTR(CComBSTR* c)
    {
        uint num = (uint)(*(int*)c);
        if (num == 0)
        {
            return null;
        }
        return (char*)SysAllocStringByteLen((char*)(*(int*)c), SysStringByteLen(num));
    }

    internal unsafe static bool IsBSTRNull(CComBSTR* c)
    {
        return *(int*)c == 0;
    }

    internal unsafe static void DestroyBSTR(CComBSTR* c)
    {
        // Frees the string in the first word but does not clear that word, so the wrapper must not
        // be used again after this.
        SysFreeString(*(int*)c);
    }

    /// <summary>
    /// The 16-bit type field at offset 0 is set to zero before copying, so VariantCopy treats the
    /// destination as empty and does not clear leftover memory.
    /// </summary>
    internal unsafe static CComVariant* InitVariant(CComVariant* c, CComVariant* varSrc)
    {
        *(short*)c = 0;
        int num = VariantCopy((tagVARIANT*)c, (tagVARIANT*)varSrc);
        // On failure, c gets type 10 and the failing code at offset 8, then ThrowHResult raises
        // it, so c holds that code rather than partial contents.
        if (num < 0)
        {
            *(short*)c = 10;
            *(int*)((nint)c + 8) = num;
            ThrowHResult(num);
        }
        return c;
    }

    internal unsafe static int CopyVariant(CComVariant* c, [In] tagVARIANT* pSrc)
    {
        // Returns the HRESULT without raising it. The destination is not reset first, so
        // VariantCopy clears whatever c already held.
        return VariantCopy((tagVARIANT*)c, pSrc);
    }

    /// <summary>
    /// Has the same copy as CopyVariant. On failure, though, it writes type 10 and the failing code
    /// at offset 8 as InitVariant does, then raises the code.
    /// </summary>
    internal unsafe static void CopyVariantOrThrow(CComVariant* c, [In] tagVARIANT* pSrc)
    {
        int num = VariantCopy((tagVARIANT*)c, pSrc);
        if (num < 0)
        {
            *(short*)c = 10;
            *(int*)((nint)c + 8) = num;
            ThrowHResult(num);
        }
    }

    internal unsafe static CHandle* InitHandle(CHandle* c, [In] CHandle* h)
    {
        // Moves ownership of the handle: the source's word is zeroed, so only c holds the handle
        // afterwards.
        void* ptr = *(void**)h;
        *(int*)h = 0;
        *(int*)c = (int)ptr;
        return c;
    }

    /// <summary>
    /// Takes the raw handle into c without checking or releasing anything c held before.
    /// </summary>
    internal unsafe static void InitHandle(CHandle* c, void* h)
    {
        *(int*)c = (int)h;
    }

    internal unsafe static void* DetachHandle(CHandle* c)
    {
        // Gives the handle back to the caller and zeroes the word, so the wrapper no longer owns
        // it; the caller must close it.
        uint result = (uint)(*(int*)c);
        *(int*)c = 0;
        return (void*)result;
    }

    internal unsafe static CAtlReleaseManagedClassFactories* InitReleaseManagedClassFactories(CAtlReleaseManagedClassFactories* c)
    {
        // The wrapper has no fields to set, so c is returned unchanged.
        return c;
    }

    internal unsafe static void RegisterReleaseManagedClassFactories()
    {
        // This registers ReleaseManagedClassFactories to run when the module shuts down.
        _atexit_m((delegate*<void>)(&ReleaseManagedClassFactories));
    }

    internal unsafe static CRegKey* InitRegKey(CRegKey* c, [In] CRegKey* key)
    {
        // This is a move like InitHandle. All three words of the source are zeroed, so only the
        // new wrapper holds the key. The other two words of the destination start at zero.
        HKEY__* ptr = *(HKEY__**)key;
        *(int*)key = 0;
        *(int*)((nint)key + 4) = 0;
        *(int*)((nint)key + 8) = 0;
        *(int*)c = (int)ptr;
        *(int*)((nint)c + 4) = 0;
        *(int*)((nint)c + 8) = 0;
        return c;
    }

    internal unsafe static HKEY__* DetachRegKey(CRegKey* c)
    {
        // Returns the key and clears all three words, so the wrapper no longer holds it and the
        // caller must close the returned key.
        HKEY__* result = *(HKEY__**)c;
        *(int*)c = 0;
        *(int*)((nint)c + 4) = 0;
        *(int*)((nint)c + 8) = 0;
        return result;
    }

    /// <summary>
    /// Attaches an existing key and zeroes the other two words, as the move constructor does for
    /// its destination.
    /// </summary>
    internal unsafe static void InitRegKey(CRegKey* c, [In] HKEY__* hKey)
    {
        *(int*)c = (int)hKey;
        *(int*)((nint)c + 4) = 0;
        *(int*)((nint)c + 8) = 0;
    }

    internal unsafe static void DestroyStringDispid(CComTypeInfoHolder.stringdispid* c)
    {
        // Frees the BSTR held in the first word of the entry; the remaining fields are left as
        // they are.
        SysFreeString(*(int*)c);
    }

    /// <summary>
    /// Returns the horizontal screen DPI reported by LtSystemExports; L_GetScreenDpiY below does
    /// the same for the vertical axis.
    /// </summary>
    internal static int L_GetScreenDpiX()
    {
        return global::Leadtools.Internal.LtSystemExports.L_GetScreenDpiX();
    }

    internal static int L_GetScreenDpiY()
    {
        return global::Leadtools.Internal.LtSystemExports.L_GetScreenDpiY();
    }

    internal unsafe static void* L_MemoryCopy(void* dest, [In] void* src, uint count)
    {
        // Returns the pointer that LtSystemExports.L_MemoryCopy returns; the memory helpers below
        // pass dest, src and count through unchanged.
        return global::Leadtools.Internal.LtSystemExports.L_MemoryCopy(dest, src, count);
    }

    internal unsafe static void L_MemoryMove(void* dest, [In] void* src, uint count)
    {
        global::Leadtools.Internal.LtSystemExports.L_MemoryMove(dest, src, count);
    }

    internal unsafe static int L_MemoryCompare([In] void* dest, [In] void* src, uint count)
    {
        return global::Leadtools.Internal.LtSystemExports.L_MemoryCompare(dest, src, count);
    }

    internal unsafe static int L_MemoryCompareI([In] void* dest, [In] void* src, uint count)
    {
        return global::Leadtools.Internal.LtSystemExports.L_MemoryCompareI(dest, src, count);
    }

    internal unsafe static void L_MemorySet(void* dest, int c, uint count)
    {
        global::Leadtools.Internal.LtSystemExports.L_MemorySet(dest, c, count);
    }

    internal unsafe static void* L_MemoryChr([In] void* buf, int c, uint count)
    {
        return global::Leadtools.Internal.LtSystemExports.L_MemoryChr(buf, c, count);
    }

    internal unsafe static void* L_GlobalAlloc(uint num, uint size, int line, [In] char* fileName)
    {
        // The allocation helpers forward the caller's line and fileName so that LtSystemExports
        // can attribute each block to its source location. Each block must be freed with the
        // matching Global, Local or Os free method.
        return global::Leadtools.Internal.LtSystemExports.L_GlobalAlloc(num, size, line, fileName);
    }

    internal unsafe static void* L_GlobalAllocInit(uint num, uint size, int line, [In] char* fileName)
    {
        return global::Leadtools.Internal.LtSystemExports.L_GlobalAllocInit(num, size, line, fileName);
    }

    internal unsafe static void* L_GlobalRealloc(void* ptr, uint size, int line, [In] char* fileName)
    {
        return global::Leadtools.Internal.LtSystemExports.L_GlobalRealloc(ptr, size, line, fileName);
    }

    internal unsafe static int L_GlobalFree(void* ptr, int line, [In] char* fileName)
    {
        return global::Leadtools.Internal.LtSystemExports.L_GlobalFree(ptr, line, fileName);
    }

    internal unsafe static void* L_LocalAlloc(uint num, uint size, int line, [In] char* fileName)
    {
        return global::Leadtools.Internal.LtSystemExports.L_LocalAlloc(num, size, line, fileName);
    }

    internal unsafe static void* L_LocalAllocInit(uint num, uint size, int line, [In] char* fileName)
    {
        return global::Leadtools.Internal.LtSystemExports.L_LocalAllocInit(num, size, line, fileName);
    }

    internal unsafe static void* L_LocalRealloc(void* ptr, uint size, int line, [In] char* fileName)
    {
        return global::Leadtools.Internal.LtSystemExports.L_LocalRealloc(ptr, size, line, fileName);
    }

    internal unsafe static void* L_LocalReallocInit(void* ptr, uint size, int line, [In] char* fileName)
    {
        return global::Leadtools.Internal.LtSystemExports.L_LocalReallocInit(ptr, size, line, fileName);
    }

    internal unsafe static void L_LocalFree(void* ptr, int line, [In] char* fileName)
    {
        global::Leadtools.Internal.LtSystemExports.L_LocalFree(ptr, line, fileName);
    }

    internal unsafe static void* L_OsAllocHandle(uint type, uint size, int line, [In] char* fileName)
    {
        // Allocates an OS handle through LtSystemExports; L_OsLockHandle and L_OsUnlockHandle
        // below bracket access to its memory.
        return global::Leadtools.Internal.LtSystemExports.L_OsAllocHandle(type, size, line, fileName);
    }

    internal unsafe static void* L_OsAllocHandleInit(uint flags, uint size, int line, [In] char* fileName)
    {
        return global::Leadtools.Internal.LtSystemExports.L_OsAllocHandleInit(flags, size, line, fileName);
    }

    internal unsafe static void* L_OsReallocHandle(void* handle, uint size, uint flags, int line, [In] char* fileName)
    {
        return global::Leadtools.Internal.LtSystemExports.L_OsReallocHandle(handle, size, flags, line, fileName);
    }

    internal unsafe static void* L_OsLockHandle(void* handle)
    {
        return global::Leadtools.Internal.LtSystemExports.L_OsLockHandle(handle);
    }

    internal unsafe static int L_OsUnlockHandle(void* handle)
    {
        return global::Leadtools.Internal.LtSystemExports.L_OsUnlockHandle(handle);
    }

    internal unsafe static void* L_OsFreeHandle(void* handle, int line, [In] char* fileName)
    {
        // Returns whatever LtSystemExports.L_OsFreeHandle returns for the handle, tagged with the
        // caller's line and fileName.
        return global::Leadtools.Internal.LtSystemExports.L_OsFreeHandle(handle, line, fileName);
    }

    internal static void L_ResourceLogStart(uint maxAllocSize)
    {
        // Starts resource logging with the given maximum allocation size; L_ResourceLogStop below
        // ends it and names the log file.
        global::Leadtools.Internal.LtSystemExports.L_ResourceLogStart(maxAllocSize);
    }

    internal unsafe static void L_ResourceLogStop(char* logFileName)
    {
        global::Leadtools.Internal.LtSystemExports.L_ResourceLogStop(logFileName);
    }

    internal unsafe static void L_ResourceLog(RESOURCE_LOG_TYPE type, ulong size, uint width, uint height, uint bitsPerPixel, int line, char* fileName)
    {
        global::Leadtools.Internal.LtSystemExports.L_ResourceLog(type, size, width, height, bitsPerPixel, line, fileName);
    }

    internal static void L_ResourceLeakDetect(int enable)
    {
        // Turns leak detection on or off through the int flag; L_ResourceLeakReport below writes
        // the report to the named file.
        global::Leadtools.Internal.LtSystemExports.L_ResourceLeakDetect(enable);
    }

    internal unsafe static void L_ResourceLeakReport(char* fileName)
    {
        global::Leadtools.Internal.LtSystemExports.L_ResourceLeakReport(fileName);
    }

    internal unsafe static sbyte* L_Setlocale(int category, sbyte* locale)
    {
        return global::Leadtools.Internal.LtSystemExports.L_Setlocale(category, locale);
    }

    internal unsafe static HDC__* L_WinCreateDCA(sbyte* pwszDriver, sbyte* pwszDevice, sbyte* pszPort, [In] _devicemodeA* pdm, int line, [In] char* fileName)
    {
        // Casts the handle returned by LtSystemExports to HDC__*. The device-context, bitmap, pen,
        // brush, font and region wrappers below cast their results in the same way.
        return (HDC__*)global::Leadtools.Internal.LtSystemExports.L_WinCreateDCA(pwszDriver, pwszDevice, pszPort, pdm, line, fileName);
    }

    internal unsafe static HDC__* L_WinCreateDCW(char* pwszDriver, char* pwszDevice, char* pszPort, [In] _devicemodeW* pdm, int line, [In] char* fileName)
    {
        return (HDC__*)global::Leadtools.Internal.LtSystemExports.L_WinCreateDCW(pwszDriver, pwszDevice, pszPort, pdm, line, fileName);
    }

    internal unsafe static HDC__* L_WinCreateCompatibleDC([In] HDC__* hdc, int line, [In] char* fileName)
    {
        return (HDC__*)global::Leadtools.Internal.LtSystemExports.L_WinCreateCompatibleDC(hdc, line, fileName);
    }

    internal unsafe static int L_WinDeleteDC([In] HDC__* hdc, int line, [In] char* fileName)
    {
        return global::Leadtools.Internal.LtSystemExports.L_WinDeleteDC(hdc, line, fileName);
    }

    internal unsafe static HDC__* L_WinGetDC([In] HWND__* hWnd, int line, [In] char* fileName)
    {
        return (HDC__*)global::Leadtools.Internal.LtSystemExports.L_WinGetDC(hWnd, line, fileName);
    }

    internal unsafe static HDC__* L_WinGetDCEx([In] HWND__* hWnd, [In] HRGN__* hrgnClip, uint flags, int line, [In] char* fileName)
    {
        return (HDC__*)global::Leadtools.Internal.LtSystemExports.L_WinGetDCEx(hWnd, hrgnClip, flags, line, fileName);
    }

    internal unsafe static HDC__* L_WinGetWindowDC([In] HWND__* hWnd, int line, [In] char* fileName)
    {
        return (HDC__*)global::Leadtools.Internal.LtSystemExports.L_WinGetWindowDC(hWnd, line, fileName);
    }

    internal unsafe static int L_WinReleaseDC([In] HWND__* hWnd, [In] HDC__* hDC, int line, [In] char* fileName)
    {
        return global::Leadtools.Internal.LtSystemExports.L_WinReleaseDC(hWnd, hDC, line, fileName);
    }

    /// <summary>
    /// Deletes a GDI object through LtSystemExports and tags the call with the caller's line and
    /// fileName.
    /// </summary>
    internal unsafe static int L_WinDeleteObject([In] void* ho, int line, [In] char* fileName)
    {
        return global::Leadtools.Internal.LtSystemExports.L_WinDeleteObject(ho, line, fileName);
    }

    internal unsafe static HBITMAP__* L_WinCreateBitmap(int nWidth, int nHeight, uint nPlanes, uint nBitCount, [In] void* lpBits, int line, [In] char* fileName)
    {
        return (HBITMAP__*)global::Leadtools.Internal.LtSystemExports.L_WinCreateBitmap(nWidth, nHeight, nPlanes, nBitCount, lpBits, line, fileName);
    }

    internal unsafe static HBITMAP__* L_WinCreateBitmapIndirect([In] tagBITMAP* pbm, int line, [In] char* fileName)
    {
        return (HBITMAP__*)global::Leadtools.Internal.LtSystemExports.L_WinCreateBitmapIndirect(pbm, line, fileName);
    }

    internal unsafe static HBITMAP__* L_WinCreateCompatibleBitmap([In] HDC__* hdc, int cx, int cy, int line, [In] char* fileName)
    {
        return (HBITMAP__*)global::Leadtools.Internal.LtSystemExports.L_WinCreateCompatibleBitmap(hdc, cx, cy, line, fileName);
    }

    internal unsafe static HBITMAP__* L_WinCreateDIBitmap([In] HDC__* hdc, [In] tagBITMAPINFOHEADER* pbmih, uint flInit, [In] void* pjBits, [In] tagBITMAPINFO* pbmi, uint iUsage, int line, [In] char* fileName)
    {
        return (HBITMAP__*)global::Leadtools.Internal.LtSystemExports.L_WinCreateDIBitmap(hdc, pbmih, flInit, pjBits, pbmi, iUsage, line, fileName);
    }

    internal unsafe static HBITMAP__* L_WinCreateDIBSection([In] HDC__* hdc, [In] tagBITMAPINFO* lpbmi, uint usage, [Out] void** ppvBits, void* hSection, uint offset, int line, [In] char* fileName)
    {
        // ppvBits is an out parameter that LtSystemExports fills with the section's pixel pointer,
        // while the bitmap handle comes back as the return value.
        return (HBITMAP__*)global::Leadtools.Internal.LtSystemExports.L_WinCreateDIBSection(hdc, lpbmi, usage, ppvBits, hSection, offset, line, fileName);
    }

    internal unsafe static HBITMAP__* L_WinLoadBitmapA([In] HINSTANCE__* hInstance, sbyte* lpBitmapName, int line, [In] char* fileName)
    {
        return (HBITMAP__*)global::Leadtools.Internal.LtSystemExports.L_WinLoadBitmapA(hInstance, lpBitmapName, line, fileName);
    }

    internal unsafe static HBITMAP__* L_WinLoadBitmapW([In] HINSTANCE__* hInstance, [In] char* lpBitmapName, int line, [In] char* fileName)
    {
        return (HBITMAP__*)global::Leadtools.Internal.LtSystemExports.L_WinLoadBitmapW(hInstance, lpBitmapName, line, fileName);
    }

    internal unsafe static void* L_WinLoadImageA([In] HINSTANCE__* hInstance, sbyte* name, uint type, int cx, int cy, uint fuLoad, int line, [In] char* fileName)
    {
        // Returns the loaded image as an untyped pointer, because the kind of handle depends on
        // type.
        return global::Leadtools.Internal.LtSystemExports.L_WinLoadImageA(hInstance, name, type, cx, cy, fuLoad, line, fileName);
    }

    internal unsafe static void* L_WinLoadImageW([In] HINSTANCE__* hInstance, [In] char* name, uint type, int cx, int cy, uint fuLoad, int line, [In] char* fileName)
    {
        return global::Leadtools.Internal.LtSystemExports.L_WinLoadImageW(hInstance, name, type, cx, cy, fuLoad, line, fileName);
    }

    internal unsafe static HPEN__* L_WinCreatePen(int iStyle, int cWidth, uint color, int line, [In] char* fileName)
    {
        return (HPEN__*)global::Leadtools.Internal.LtSystemExports.L_WinCreatePen(iStyle, cWidth, color, line, fileName);
    }

    internal unsafe static HPEN__* L_WinCreatePenIndirect([In] tagLOGPEN* plpen, int line, [In] char* fileName)
    {
        return (HPEN__*)global::Leadtools.Internal.LtSystemExports.L_WinCreatePenIndirect(plpen, line, fileName);
    }

    internal unsafe static HPEN__* L_WinExtCreatePen(uint iPenStyle, uint cWidth, [In] tagLOGBRUSH* plbrush, uint cStyle, [In] uint* pstyle, int line, [In] char* fileName)
    {
        return (HPEN__*)global::Leadtools.Internal.LtSystemExports.L_WinExtCreatePen(iPenStyle, cWidth, plbrush, cStyle, pstyle, line, fileName);
    }

    internal unsafe static HBRUSH__* L_WinCreateBrushIndirect([In] tagLOGBRUSH* plbrush, int line, [In] char* fileName)
    {
        return (HBRUSH__*)global::Leadtools.Internal.LtSystemExports.L_WinCreateBrushIndirect(plbrush, line, fileName);
    }

    internal unsafe static HBRUSH__* L_WinCreateDIBPatternBrushPt([In] void* lpPackedDIB, uint iUsage, int line, [In] char* fileName)
    {
        return (HBRUSH__*)global::Leadtools.Internal.LtSystemExports.L_WinCreateDIBPatternBrushPt(lpPackedDIB, iUsage, line, fileName);
    }

    internal unsafe static HBRUSH__* L_WinCreateHatchBrush(int iHatch, uint color, int line, [In] char* fileName)
    {
        return (HBRUSH__*)global::Leadtools.Internal.LtSystemExports.L_WinCreateHatchBrush(iHatch, color, line, fileName);
    }

    internal unsafe static HBRUSH__* L_WinCreatePatternBrush([In] HBITMAP__* hbm, int line, [In] char* fileName)
    {
        return (HBRUSH__*)global::Leadtools.Internal.LtSystemExports.L_WinCreatePatternBrush(hbm, line, fileName);
    }

    internal unsafe static HBRUSH__* L_WinCreateSolidBrush(uint color, int line, [In] char* fileName)
    {
        return (HBRUSH__*)global::Leadtools.Internal.LtSystemExports.L_WinCreateSolidBrush(color, line, fileName);
    }

    internal unsafe static HPALETTE__* L_WinCreatePalette([In] tagLOGPALETTE* plpal, int line, [In] char* fileName)
    {
        return (HPALETTE__*)global::Leadtools.Internal.LtSystemExports.L_WinCreatePalette(plpal, line, fileName);
    }

    internal unsafe static HFONT__* L_WinCreateFontA(int cHeight, int cWidth, int cEscapement, int cOrientation, int cWeight, uint bItalic, uint bUnderline, uint bStrikeOut, uint iCharSet, uint iOutPrecision, uint iClipPrecision, uint iQuality, uint iPitchAndFamily, sbyte* pszFaceName, int line, [In] char* fileName)
    {
        // Passes all fourteen font attributes through in order, then the caller's line and
        // fileName.
        return (HFONT__*)global::Leadtools.Internal.LtSystemExports.L_WinCreateFontA(cHeight, cWidth, cEscapement, cOrientation, cWeight, bItalic, bUnderline, bStrikeOut, iCharSet, iOutPrecision, iClipPrecision, iQuality, iPitchAndFamily, pszFaceName, line, fileName);
    }

    internal unsafe static HFONT__* L_WinCreateFontW(int cHeight, int cWidth, int cEscapement, int cOrientation, int cWeight, uint bItalic, uint bUnderline, uint bStrikeOut, uint iCharSet, uint iOutPrecision, uint iClipPrecision, uint iQuality, uint iPitchAndFamily, [In] char* pszFaceName, int line, [In] char* fileName)
    {
        return (HFONT__*)global::Leadtools.Internal.LtSystemExports.L_WinCreateFontW(cHeight, cWidth, cEscapement, cOrientation, cWeight, bItalic, bUnderline, bStrikeOut, iCharSet, iOutPrecision, iClipPrecision, iQuality, iPitchAndFamily, pszFaceName, line, fileName);
    }

    internal unsafe static HFONT__* L_WinCreateFontIndirectA([In] tagLOGFONTA* lplf, int line, [In] char* fileName)
    {
        return (HFONT__*)global::Leadtools.Internal.LtSystemExports.L_WinCreateFontIndirectA(lplf, line, fileName);
    }

    internal unsafe static HFONT__* L_WinCreateFontIndirectW([In] tagLOGFONTW* lplf, int line, [In] char* fileName)
    {
        return (HFONT__*)global::Leadtools.Internal.LtSystemExports.L_WinCreateFontIndirectW(lplf, line, fileName);
    }

    internal unsafe static HRGN__* L_WinCreateEllipticRgn(int x1, int y1, int x2, int y2, int line, [In] char* fileName)
    {
        return (HRGN__*)global::Leadtools.Internal.LtSystemExports.L_WinCreateEllipticRgn(x1, y1, x2, y2, line, fileName);
    }

    internal unsafe static HRGN__* L_WinCreateEllipticRgnIndirect([In] tagRECT* lprect, int line, [In] char* fileName)
    {
        return (HRGN__*)global::Leadtools.Internal.LtSystemExports.L_WinCreateEllipticRgnIndirect(lprect, line, fileName);
    }

    internal unsafe static HRGN__* L_WinCreatePolygonRgn([In] tagPOINT* pptl, int cPoint, int iMode, int line, [In] char* fileName)
    {
        // Passes the point array, cPoint and iMode through unchanged and casts the result to
        // HRGN__*.
        return (HRGN__*)global::Leadtools.Internal.LtSystemExports.L_WinCreatePolygonRgn(pptl, cPoint, iMode, line, fileName);
    }

    internal unsafe static HRGN__* L_WinCreatePolyPolygonRgn([In] tagPOINT* pptl, [In] int* pc, int cPoly, int iMode, int line, [In] char* fileName)
    {
        // pc holds a point count for each of the cPoly polygons, and pptl holds all their points
        // one after another.
        return (HRGN__*)global::Leadtools.Internal.LtSystemExports.L_WinCreatePolyPolygonRgn(pptl, pc, cPoly, iMode, line, fileName);
    }

    internal unsafe static HRGN__* L_WinCreateRectRgn(int x1, int y1, int x2, int y2, int line, [In] char* fileName)
    {
        return (HRGN__*)global::Leadtools.Internal.LtSystemExports.L_WinCreateRectRgn(x1, y1, x2, y2, line, fileName);
    }

    internal unsafe static HRGN__* L_WinCreateRectRgnIndirect([In] tagRECT* lprect, int line, [In] char* fileName)
    {
        // Builds a rectangular region from a rectangle struct, and tags the call with the caller's
        // line and fileName like the other region helpers.
        return (HRGN__*)global::Leadtools.Internal.LtSystemExports.L_WinCreateRectRgnIndirect(lprect, line, fileName);
    }
}
