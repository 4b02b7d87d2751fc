internal partial class Module1{

/// <summary>
/// Every member of this class forwards its arguments unchanged and returns the native result cast
/// to the declared type. Nothing is checked here, so null pointers, zero counts and out-of-range
/// values reach the native engine exactly as given. Typed pointers reach the exports
/// as void*; the address itself is not altered. The trailing line and fileName
/// arguments of the L_Win wrappers are passed through untouched and have no meaning at this layer.
/// </summary>
internal static unsafe HRGN__* L_WinCreateRoundRectRgn(
int x1, 
int y1, 
int x2, 
int y2, 
int w, 
int h, 
int line, 
char* fileName)
{
// Four corner coordinates and then w and h go out in the declared order. All six are int, so
// swapping any two would still compile. Keep the order matched to the export's parameter list. The
// region pointer that comes back is only retyped to HRGN__*, and its address is kept.
return (HRGN__*)Leadtools.Internal.LtSystemExports.L_WinCreateRoundRectRgn(x1, y1, x2, y2, w, h, line, fileName);
}

internal static unsafe HRGN__* L_WinExtCreateRegion(
tagXFORM* lpx, 
uint nCount, 
_RGNDATA* lpData, 
int line, 
char* fileName)
{
// nCount is a uint and lpData is a separate typed pointer, and they are never compared with each
// other. The count therefore reaches the export whether or not it describes the buffer the caller
// passed.
return (HRGN__*)Leadtools.Internal.LtSystemExports.L_WinExtCreateRegion(lpx, nCount, lpData, line, fileName);
}

internal static unsafe HRGN__* L_WinPathToRegion(
HDC__* hdc, 
int line, 
char* fileName)
{
// The only real input is the device-context pointer. The region handle comes back typed as
// HRGN__*, the same type L_WinCreateRoundRectRgn and L_WinExtCreateRegion return.
return (HRGN__*)Leadtools.Internal.LtSystemExports.L_WinPathToRegion(hdc, line, fileName);
}

internal static unsafe int L_WinCloseHandle(
void* hObject, 
int line, 
char* fileName)
{
// The status is cast to int rather than bool. C# will not accept an int as a condition, so callers
// must compare it numerically. hObject is void*, and any pointer type converts to void*
// implicitly, so handles of any typed pointer can be passed without a cast.
return (int)Leadtools.Internal.LtSystemExports.L_WinCloseHandle(hObject, line, fileName);
}

/// <summary>
/// The A form takes sbyte* strings, which are 8-bit character buffers the caller must build. The W
/// form below takes char*, the type a C# fixed statement gives for a string.
/// </summary>
internal static unsafe HWND__* L_WinCreateWindowExA(
uint dwExStyle, 
sbyte* lpClassName, 
sbyte* lpWindowName, 
uint dwStyle, 
int X, 
int Y, 
int nWidth, 
int nHeight, 
HWND__* hWndParent, 
HMENU__* hMenu, 
HINSTANCE__* hInstance, 
void* lpParam, 
int line, 
char* fileName)
{
// There are twelve arguments plus the diagnostic pair, all passed by position. X, Y, nWidth and
// nHeight are all int, and dwExStyle and dwStyle are both uint, so a swap inside either group
// would compile without warning.
return (HWND__*)Leadtools.Internal.LtSystemExports.L_WinCreateWindowExA(dwExStyle, lpClassName, lpWindowName, dwStyle, X, Y, nWidth, nHeight, hWndParent, hMenu, hInstance, lpParam, line, fileName);
}

/// <summary>
/// lpClassName and lpWindowName are char*, so a managed string pinned with fixed can be passed
/// straight in. The pointer must stay pinned until this call returns, because nothing here pins it.
/// </summary>
internal static unsafe HWND__* L_WinCreateWindowExW(
uint dwExStyle, 
char* lpClassName, 
char* lpWindowName, 
uint dwStyle, 
int X, 
int Y, 
int nWidth, 
int nHeight, 
HWND__* hWndParent, 
HMENU__* hMenu, 
HINSTANCE__* hInstance, 
void* lpParam, 
int line, 
char* fileName)
{
return (HWND__*)Leadtools.Internal.LtSystemExports.L_WinCreateWindowExW(dwExStyle, lpClassName, lpWindowName, dwStyle, X, Y, nWidth, nHeight, hWndParent, hMenu, hInstance, lpParam, line, fileName);
}

internal static unsafe int L_WinDestroyWindow(
HWND__* hWnd, 
int line, 
char* fileName)
{
// The HWND__* accepted here has the same type L_WinCreateWindowExA/W return, so their results pass
// in without a cast. The status comes back as int.
return (int)Leadtools.Internal.LtSystemExports.L_WinDestroyWindow(hWnd, line, fileName);
}

internal static unsafe void* L_WinCreateFileA(
sbyte* lpFileName, 
uint dwDesiredAccess, 
uint dwShareMode, 
_SECURITY_ATTRIBUTES* lpSecurityAttributes, 
uint dwCreationDisposition, 
uint dwFlagsAndAttributes, 
void* hTemplateFile, 
int line, 
char* fileName)
{
// The result is returned with no cast, so the export's return type must already be void* or
// convert implicitly to it. The handle is untyped, unlike the HWND__* results above.
return Leadtools.Internal.LtSystemExports.L_WinCreateFileA(lpFileName, dwDesiredAccess, dwShareMode, lpSecurityAttributes, dwCreationDisposition, dwFlagsAndAttributes, hTemplateFile, line, fileName);
}

internal static unsafe void* L_WinCreateFileW(
char* lpFileName, 
uint dwDesiredAccess, 
uint dwShareMode, 
_SECURITY_ATTRIBUTES* lpSecurityAttributes, 
uint dwCreationDisposition, 
uint dwFlagsAndAttributes, 
void* hTemplateFile, 
int line, 
char* fileName)
{
// The void* returned here has the same type as L_WinCloseHandle's hObject and
// L_WinCreateFileMappingW's hFile, so it flows into either one unchanged.
return Leadtools.Internal.LtSystemExports.L_WinCreateFileW(lpFileName, dwDesiredAccess, dwShareMode, lpSecurityAttributes, dwCreationDisposition, dwFlagsAndAttributes, hTemplateFile, line, fileName);
}

/// <summary>
/// hFile is void*, matching the untyped handles from L_WinCreateFileA/W.
/// </summary>
internal static unsafe void* L_WinCreateFileMappingA(
void* hFile, 
_SECURITY_ATTRIBUTES* lpFileMappingAttributes, 
uint flProtect, 
uint dwMaximumSizeHigh, 
uint dwMaximumSizeLow, 
sbyte* lpName, 
int line, 
char* fileName)
{
// dwMaximumSizeHigh and dwMaximumSizeLow are never combined here. Each reaches the export as its
// own 32-bit value. If the pair encodes a 64-bit size with High as the upper half, a size of
// 0x100000010 is passed as 1 and 0x10.
return Leadtools.Internal.LtSystemExports.L_WinCreateFileMappingA(hFile, lpFileMappingAttributes, flProtect, dwMaximumSizeHigh, dwMaximumSizeLow, lpName, line, fileName);
}

internal static unsafe void* L_WinCreateFileMappingW(
void* hFile, 
_SECURITY_ATTRIBUTES* lpFileMappingAttributes, 
uint flProtect, 
uint dwMaximumSizeHigh, 
uint dwMaximumSizeLow, 
char* lpName, 
int line, 
char* fileName)
{
// lpName is char*, so a pinned managed string fits it. The A twin needs an 8-bit sbyte* buffer
// instead.
return Leadtools.Internal.LtSystemExports.L_WinCreateFileMappingW(hFile, lpFileMappingAttributes, flProtect, dwMaximumSizeHigh, dwMaximumSizeLow, lpName, line, fileName);
}

internal static unsafe HENHMETAFILE__* L_WinCloseEnhMetaFile(
HDC__* hdc, 
int line, 
char* fileName)
{
// This takes an HDC__* and returns HENHMETAFILE__*. The device-context pointer produced by
// L_WinCreateEnhMetaFileA/W has exactly this HDC__* type, so it can be handed here directly.
return (HENHMETAFILE__*)Leadtools.Internal.LtSystemExports.L_WinCloseEnhMetaFile(hdc, line, fileName);
}

internal static unsafe HENHMETAFILE__* L_WinCopyEnhMetaFileA(
HENHMETAFILE__* hEnh, 
sbyte* lpFileName, 
int line, 
char* fileName)
{
// hEnh has the HENHMETAFILE__* type that L_WinCloseEnhMetaFile, L_WinGetEnhMetaFileA/W and
// L_WinSetEnhMetaFileBits return.
return (HENHMETAFILE__*)Leadtools.Internal.LtSystemExports.L_WinCopyEnhMetaFileA(hEnh, lpFileName, line, fileName);
}

internal static unsafe HENHMETAFILE__* L_WinCopyEnhMetaFileW(
HENHMETAFILE__* hEnh, 
char* lpFileName, 
int line, 
char* fileName)
{
return (HENHMETAFILE__*)Leadtools.Internal.LtSystemExports.L_WinCopyEnhMetaFileW(hEnh, lpFileName, line, fileName);
}

internal static unsafe HDC__* L_WinCreateEnhMetaFileA(
HDC__* hdc, 
sbyte* lpFilename, 
tagRECT* lprc, 
sbyte* lpDesc, 
int line, 
char* fileName)
{
// lpFilename and lpDesc are both sbyte*, so swapping them would compile. lprc is a tagRECT* and is
// passed straight through without being read here.
return (HDC__*)Leadtools.Internal.LtSystemExports.L_WinCreateEnhMetaFileA(hdc, lpFilename, lprc, lpDesc, line, fileName);
}

internal static unsafe HDC__* L_WinCreateEnhMetaFileW(
HDC__* hdc, 
char* lpFilename, 
tagRECT* lprc, 
char* lpDesc, 
int line, 
char* fileName)
{
// This is the wide form. Both string arguments are char*, and the returned HDC__* is the type
// L_WinCloseEnhMetaFile accepts.
return (HDC__*)Leadtools.Internal.LtSystemExports.L_WinCreateEnhMetaFileW(hdc, lpFilename, lprc, lpDesc, line, fileName);
}

internal static unsafe int L_WinDeleteEnhMetaFile(
HENHMETAFILE__* hmf, 
int line, 
char* fileName)
{
// The status comes back as int. The handle type is HENHMETAFILE__*, so an HMETAFILE__* from the
// old-style metafile wrappers is rejected by the compiler.
return (int)Leadtools.Internal.LtSystemExports.L_WinDeleteEnhMetaFile(hmf, line, fileName);
}

internal static unsafe HENHMETAFILE__* L_WinGetEnhMetaFileA(
sbyte* lpName, 
int line, 
char* fileName)
{
return (HENHMETAFILE__*)Leadtools.Internal.LtSystemExports.L_WinGetEnhMetaFileA(lpName, line, fileName);
}

internal static unsafe HENHMETAFILE__* L_WinGetEnhMetaFileW(
char* lpName, 
int line, 
char* fileName)
{
// The returned HENHMETAFILE__* feeds L_WinCopyEnhMetaFileW, L_WinCopyEnhMetaFileA and
// L_WinDeleteEnhMetaFile with no cast.
return (HENHMETAFILE__*)Leadtools.Internal.LtSystemExports.L_WinGetEnhMetaFileW(lpName, line, fileName);
}

internal static unsafe HMETAFILE__* L_WinCloseMetaFile(
HDC__* hdc, 
int line, 
char* fileName)
{
// This returns HMETAFILE__*, a pointer type distinct from HENHMETAFILE__*. The compiler keeps
// old-style and enhanced metafile handles from being mixed between these two wrapper families.
return (HMETAFILE__*)Leadtools.Internal.LtSystemExports.L_WinCloseMetaFile(hdc, line, fileName);
}

internal static unsafe HMETAFILE__* L_WinCopyMetaFileA(
HMETAFILE__* hmf, 
sbyte* pszFile, 
int line, 
char* fileName)
{
// pszFile is the 8-bit name buffer. hmf must be an HMETAFILE__*, such as one returned by
// L_WinCloseMetaFile or L_WinGetMetaFileA/W.
return (HMETAFILE__*)Leadtools.Internal.LtSystemExports.L_WinCopyMetaFileA(hmf, pszFile, line, fileName);
}

internal static unsafe HMETAFILE__* L_WinCopyMetaFileW(
HMETAFILE__* hmf, 
char* pszFile, 
int line, 
char* fileName)
{
return (HMETAFILE__*)Leadtools.Internal.LtSystemExports.L_WinCopyMetaFileW(hmf, pszFile, line, fileName);
}

internal static unsafe HDC__* L_WinCreateMetaFileA(
sbyte* pszFile, 
int line, 
char* fileName)
{
// The HDC__* returned here is the type L_WinCloseMetaFile takes. It has the same type as the
// enhanced-metafile device context, so the compiler cannot tell the two apart.
return (HDC__*)Leadtools.Internal.LtSystemExports.L_WinCreateMetaFileA(pszFile, line, fileName);
}

internal static unsafe HDC__* L_WinCreateMetaFileW(
char* pszFile, 
int line, 
char* fileName)
{
return (HDC__*)Leadtools.Internal.LtSystemExports.L_WinCreateMetaFileW(pszFile, line, fileName);
}

internal static unsafe int L_WinDeleteMetaFile(
HMETAFILE__* hmf, 
int line, 
char* fileName)
{
// Like L_WinDeleteEnhMetaFile, this returns an int status, but it accepts only the HMETAFILE__*
// pointer type.
return (int)Leadtools.Internal.LtSystemExports.L_WinDeleteMetaFile(hmf, line, fileName);
}

internal static unsafe HMETAFILE__* L_WinGetMetaFileA(
sbyte* lpName, 
int line, 
char* fileName)
{
return (HMETAFILE__*)Leadtools.Internal.LtSystemExports.L_WinGetMetaFileA(lpName, line, fileName);
}

internal static unsafe HMETAFILE__* L_WinGetMetaFileW(
char* lpName, 
int line, 
char* fileName)
{
return (HMETAFILE__*)Leadtools.Internal.LtSystemExports.L_WinGetMetaFileW(lpName, line, fileName);
}

internal static unsafe HMETAFILE__* L_WinSetMetaFileBitsEx(
uint nSize, 
byte* lpData, 
int line, 
char* fileName)
{
// nSize and lpData are forwarded as an unrelated uint and byte*. The buffer must stay pinned
// during the call, because this wrapper pins nothing.
return (HMETAFILE__*)Leadtools.Internal.LtSystemExports.L_WinSetMetaFileBitsEx(nSize, lpData, line, fileName);
}

internal static unsafe HENHMETAFILE__* L_WinSetEnhMetaFileBits(
uint cbBuffer, 
byte* lpData, 
int line, 
char* fileName)
{
// cbBuffer and lpData follow the same pattern as L_WinSetMetaFileBitsEx, but the result is typed
// HENHMETAFILE__*.
return (HENHMETAFILE__*)Leadtools.Internal.LtSystemExports.L_WinSetEnhMetaFileBits(cbBuffer, lpData, line, fileName);
}

internal static unsafe void* L_WinCreateEventA(
_SECURITY_ATTRIBUTES* lpEventAttributes, 
int bManualReset, 
int bInitialState, 
sbyte* lpName, 
int line, 
char* fileName)
{
// bManualReset and bInitialState are int, not bool. A value such as 2 is forwarded as 2 and is not
// normalized to 1.
return Leadtools.Internal.LtSystemExports.L_WinCreateEventA(lpEventAttributes, bManualReset, bInitialState, lpName, line, fileName);
}

internal static unsafe void* L_WinCreateEventW(
_SECURITY_ATTRIBUTES* lpEventAttributes, 
int bManualReset, 
int bInitialState, 
char* lpName, 
int line, 
char* fileName)
{
return Leadtools.Internal.LtSystemExports.L_WinCreateEventW(lpEventAttributes, bManualReset, bInitialState, lpName, line, fileName);
}

internal static unsafe void* L_WinCreateMutexA(
_SECURITY_ATTRIBUTES* lpMutexAttributes, 
int bInitialOwner, 
sbyte* lpName, 
int line, 
char* fileName)
{
// bInitialOwner is an int flag and is passed without normalization. The returned void* has the
// type L_WinCloseHandle accepts.
return Leadtools.Internal.LtSystemExports.L_WinCreateMutexA(lpMutexAttributes, bInitialOwner, lpName, line, fileName);
}

internal static unsafe void* L_WinCreateMutexW(
_SECURITY_ATTRIBUTES* lpMutexAttributes, 
int bInitialOwner, 
char* lpName, 
int line, 
char* fileName)
{
return Leadtools.Internal.LtSystemExports.L_WinCreateMutexW(lpMutexAttributes, bInitialOwner, lpName, line, fileName);
}

internal static unsafe int L_WinDuplicateHandle(
void* hSourceProcessHandle, 
void* hSourceHandle, 
void* hTargetProcessHandle, 
void** lpTargetHandle, 
uint dwDesiredAccess, 
int bInheritHandle, 
uint dwOptions, 
int line, 
char* fileName)
{
// The three leading void* handles share one type, so misordering them would compile.
// lpTargetHandle is a void**. If it points into managed memory, the caller must keep that memory
// fixed for the whole call.
return (int)Leadtools.Internal.LtSystemExports.L_WinDuplicateHandle(hSourceProcessHandle, hSourceHandle, hTargetProcessHandle, lpTargetHandle, dwDesiredAccess, bInheritHandle, dwOptions, line, fileName);
}

internal static unsafe int L_LeadThreadCreateAndRun(
_LEAD_THREAD_DATA* pData)
{
// Unlike the L_Win wrappers, this takes no line and fileName pair, only the single thread-data
// pointer.
return (int)Leadtools.Internal.LtSystemExports.L_LeadThreadCreateAndRun(pData);
}

internal static unsafe _HEAPDESC* L_HeapInit(
uint uInitialHeapSize)
{
// The _HEAPDESC* returned here is the exact type L_HeapTerm and L_HeapFree take, so it is the
// value those two calls receive.
return (_HEAPDESC*)Leadtools.Internal.LtKrnExports.L_HeapInit(uInitialHeapSize);
}

internal static unsafe void L_HeapTerm(
_HEAPDESC* pHeap)
{
Leadtools.Internal.LtKrnExports.L_HeapTerm(pHeap);
}

internal static unsafe void L_HeapFree(
_HEAPDESC* pHeap, 
uint uBlock)
{
// The block is identified by a uint value rather than a pointer, so there is no pointer to pin.
Leadtools.Internal.LtKrnExports.L_HeapFree(pHeap, uBlock);
}

internal static uint L_CalcConvertSize(
int nInWidth, 
int nInBitsPixel, 
int nOutWidth, 
int nOutBitsPixel)
{
// This is not marked unsafe, because every parameter is an int. The result is cast to uint. If the
// export yields a signed negative value, the default unchecked conversion wraps it, so -1 would
// become 4294967295.
return (uint)Leadtools.Internal.LtKrnExports.L_CalcConvertSize(nInWidth, nInBitsPixel, nOutWidth, nOutBitsPixel);
}

internal static unsafe int L_CompareBitmapToPalette(
_BITMAPHANDLE* pBitmap, 
tagRGBQUAD* pPalette, 
uint uColors)
{
// uColors is a uint count paired with pPalette, and a count of zero is forwarded as zero.
return (int)Leadtools.Internal.LtKrnExports.L_CompareBitmapToPalette(pBitmap, pPalette, uColors);
}

internal static unsafe int L_CopyGrayParams(
_BITMAPHANDLE* pDstBitmap, 
_BITMAPHANDLE* pSrcBitmap)
{
// The destination bitmap comes first and the source second. Both are _BITMAPHANDLE*, so swapping
// them would compile.
return (int)Leadtools.Internal.LtKrnExports.L_CopyGrayParams(pDstBitmap, pSrcBitmap);
}

internal static unsafe int L_CopyPlaybackParms(
_BITMAPHANDLE* pBitmapDst, 
_BITMAPHANDLE* pBitmapSrc)
{
// This uses the same destination-then-source order as L_CopyGrayParams, with two pointers of one
// type.
return (int)Leadtools.Internal.LtKrnExports.L_CopyPlaybackParms(pBitmapDst, pBitmapSrc);
}

internal static int L_CosValue(
int nAngle)
{
// The result is returned without a cast, so the export's return type must convert implicitly to
// int. nAngle keeps its full int range.
return Leadtools.Internal.LtKrnExports.L_CosValue(nAngle);
}

internal static unsafe int L_CreateBitmapFixedPalette(
_BITMAPHANDLE* pBitmap)
{
return (int)Leadtools.Internal.LtKrnExports.L_CreateBitmapFixedPalette(pBitmap);
}

internal static unsafe int L_CreateBitmapGrayPalette(
_BITMAPHANDLE* pBitmap)
{
return (int)Leadtools.Internal.LtKrnExports.L_CreateBitmapGrayPalette(pBitmap);
}

internal static unsafe tagRGBQUAD* L_CreateFixedPalette(
uint uBitsPerPixel)
{
// The bit depth is a uint here, while L_IntGetFixedPalette takes an int, so only that one can
// receive a negative value.
return (tagRGBQUAD*)Leadtools.Internal.LtKrnExports.L_CreateFixedPalette(uBitsPerPixel);
}

internal static unsafe tagRGBQUAD* L_CreateGrayPalette(
uint uBitsPerPixel)
{
return (tagRGBQUAD*)Leadtools.Internal.LtKrnExports.L_CreateGrayPalette(uBitsPerPixel);
}

internal static unsafe void* L_CreatePalette(
tagRGBQUAD* pPalette, 
uint uColors)
{
// This returns an untyped void*, unlike L_CreateSystemPalette's HPALETTE__*. The result needs an
// explicit cast before L_GetPaletteEntries or L_GetPaletteSize will accept it.
return Leadtools.Internal.LtKrnExports.L_CreatePalette(pPalette, uColors);
}

internal static unsafe int L_SetBitmapNewPalette(
_BITMAPHANDLE* pBitmap, 
tagRGBQUAD* pPalette, 
int nColors)
{
// nColors is a signed int here, while most other palette counts in this class are uint.
return (int)Leadtools.Internal.LtKrnExports.L_SetBitmapNewPalette(pBitmap, pPalette, nColors);
}

internal static unsafe tagRGBQUAD* L_CreateNewPalette(
tagRGBQUAD* pPalette, 
uint uColors)
{
return (tagRGBQUAD*)Leadtools.Internal.LtKrnExports.L_CreateNewPalette(pPalette, uColors);
}

internal static unsafe HPALETTE__* L_CreateSystemPalette()
{
// The HPALETTE__* returned here goes straight into L_GetPaletteEntries and L_GetPaletteSize.
return (HPALETTE__*)Leadtools.Internal.LtKrnExports.L_CreateSystemPalette();
}

internal static unsafe uint L_GetNearestPaletteIndex(
_BITMAPHANDLE* pBitmap, 
uint crColor)
{
// crColor is one packed uint and is forwarded as a single value.
return (uint)Leadtools.Internal.LtKrnExports.L_GetNearestPaletteIndex(pBitmap, crColor);
}

internal static unsafe int L_DupBitmapNewDim(
_BITMAPHANDLE* pDstBitmap, 
_BITMAPHANDLE* pSrcBitmap, 
uint uStructSize, 
int nNewWidth, 
int nNewHeight, 
int nBitsPerPixel,
uint ulFlags)
{
// nNewWidth, nNewHeight and nBitsPerPixel are adjacent ints, and a swap among them would compile.
// uStructSize is forwarded as given.
return (int)Leadtools.Internal.LtKrnExports.L_DupBitmapNewDim(pDstBitmap, pSrcBitmap, uStructSize, nNewWidth, nNewHeight, nBitsPerPixel, ulFlags);
}

internal static unsafe void L_GetFilterIOData(
void** ppOpenData, 
void** ppReadData, 
void** ppWriteData, 
void** ppSeekData, 
void** ppCloseData)
{
// This has five void** arguments of one type, so their order is the only thing tying each pointer
// to its slot. It returns nothing.
Leadtools.Internal.LtKrnExports.L_GetFilterIOData(ppOpenData, ppReadData, ppWriteData, ppSeekData, ppCloseData);
}

internal static unsafe uint L_FindPaletteIndex(
tagRGBQUAD* pPalette, 
uint uColors, 
uint uRed, 
uint uGreen, 
uint uBlue)
{
// uColors, uRed, uGreen and uBlue are four consecutive uints, so misordering them would compile.
return (uint)Leadtools.Internal.LtKrnExports.L_FindPaletteIndex(pPalette, uColors, uRed, uGreen, uBlue);
}

internal static unsafe int L_FlipCompressedBuffer(
ushort* pSrcBuffer, 
ushort* pDestBuffer, 
uint nLines)
{
// The source and destination ushort* buffers have the same type. L_MirrorCompressedBuffer has an
// identical signature.
return (int)Leadtools.Internal.LtKrnExports.L_FlipCompressedBuffer(pSrcBuffer, pDestBuffer, nLines);
}

internal static unsafe int L_FreeDuplicateBitmap(
_BITMAPHANDLE* pBitmap, 
uint ulFlags)
{
return (int)Leadtools.Internal.LtKrnExports.L_FreeDuplicateBitmap(pBitmap, ulFlags);
}

internal static unsafe void L_FreeGrayParams(
_BITMAPHANDLE* pBitmap)
{
Leadtools.Internal.LtKrnExports.L_FreeGrayParams(pBitmap);
}

internal static unsafe byte* L_Get1BitOnTable()
{
// The byte* comes back with no length attached, so its size is not known at this layer.
return Leadtools.Internal.LtKrnExports.L_Get1BitOnTable();
}

internal static unsafe int L_GetBitmapColorCountExt(
_BITMAPHANDLE* pBitmap, 
uint* puCount, 
tagRGBQUAD* pColors)
{
// puCount and pColors are forwarded as separate pointers, and this wrapper does not relate the
// count to the color array.
return (int)Leadtools.Internal.LtKrnExports.L_GetBitmapColorCountExt(pBitmap, puCount, pColors);
}

internal static unsafe int L_GetChangeViewPerspectiveParams(
int nSrcViewPerspective, 
int nDstViewPerspective, 
int* pbSrcFlip, 
int* pnAngle)
{
// pbSrcFlip and pnAngle are both int*, so exchanging them would compile.
return (int)Leadtools.Internal.LtKrnExports.L_GetChangeViewPerspectiveParams(nSrcViewPerspective, nDstViewPerspective, pbSrcFlip, pnAngle);
}

internal static unsafe int L_ChangeRectViewPerspective(
int nSrcViewPerspective, 
int nSrcWidth, 
int nSrcHeight, 
int nDestViewPerspective, 
void* lprc)
{
// lprc is void*, and every pointer type converts to void* implicitly, so any rectangle pointer is
// accepted without a cast.
return (int)Leadtools.Internal.LtKrnExports.L_ChangeRectViewPerspective(nSrcViewPerspective, nSrcWidth, nSrcHeight, nDestViewPerspective, lprc);
}

internal static int L_GetDefaultXResolution()
{
// The result is returned uncast. L_SetDefaultXResolution is the matching setter.
return Leadtools.Internal.LtKrnExports.L_GetDefaultXResolution();
}

internal static int L_GetDefaultYResolution()
{
return Leadtools.Internal.LtKrnExports.L_GetDefaultYResolution();
}

/// <summary>
/// This has four adjacent int inputs followed by three pointers. It returns nothing, so any results
/// can only come back through those pointers.
/// </summary>
internal static unsafe void L_GetGrayParams(
int nSrcBits, 
int nDestBits, 
int nLowBit, 
int nHighBit, 
int* pValidBits, 
uint* pMask16, 
int* pShiftRight)
{
Leadtools.Internal.LtKrnExports.L_GetGrayParams(nSrcBits, nDestBits, nLowBit, nHighBit, pValidBits, pMask16, pShiftRight);
}

internal static unsafe uint L_GetPaletteEntries(
HPALETTE__* hPalette, 
uint uStart, 
uint uColors, 
tagRGBQUAD* pPalette)
{
// uStart and uColors are adjacent uints, and swapping them would compile.
return (uint)Leadtools.Internal.LtKrnExports.L_GetPaletteEntries(hPalette, uStart, uColors, pPalette);
}

internal static unsafe uint L_GetBitmapPaletteEntries(
_BITMAPHANDLE* pBitmap, 
uint uStart, 
uint uColors, 
tagRGBQUAD* pPalette)
{
// This is the bitmap-handle counterpart of L_GetPaletteEntries, with the same uint start and count
// pair.
return (uint)Leadtools.Internal.LtKrnExports.L_GetBitmapPaletteEntries(pBitmap, uStart, uColors, pPalette);
}

internal static unsafe uint L_GetPaletteSize(
HPALETTE__* hPalette)
{
return (uint)Leadtools.Internal.LtKrnExports.L_GetPaletteSize(hPalette);
}

internal static unsafe int L_GrowBitmapHeap(
_BITMAPHANDLE* pBitmap, 
uint uSize)
{
// uSize is forwarded as a uint. L_TrimBitmapHeap takes the same bitmap pointer without a size.
return (int)Leadtools.Internal.LtKrnExports.L_GrowBitmapHeap(pBitmap, uSize);
}

internal static unsafe void L_InitGrayParams(
_BITMAPHANDLE* pBitmap)
{
Leadtools.Internal.LtKrnExports.L_InitGrayParams(pBitmap);
}

internal static unsafe int L_IntChangeBitmapViewPerspective(
_BITMAPHANDLE* pDestBitmap, 
_BITMAPHANDLE* pSrcBitmap, 
uint uStructSize, 
int ViewPerspective, 
uint uFlags)
{
// ViewPerspective is a signed int and uFlags is a uint. The destination comes before the source.
return (int)Leadtools.Internal.LtKrnExports.L_IntChangeBitmapViewPerspective(pDestBitmap, pSrcBitmap, uStructSize, ViewPerspective, uFlags);
}

internal static unsafe int L_IntFlipBitmap(
_BITMAPHANDLE* pBitmap)
{
return (int)Leadtools.Internal.LtKrnExports.L_IntFlipBitmap(pBitmap);
}

internal static unsafe tagRGBQUAD* L_IntGetFixedPalette(
int nBitsPerPixel)
{
return (tagRGBQUAD*)Leadtools.Internal.LtKrnExports.L_IntGetFixedPalette(nBitsPerPixel);
}

internal static unsafe tagRGBQUAD* L_IntGetNetscapePalette()
{
return (tagRGBQUAD*)Leadtools.Internal.LtKrnExports.L_IntGetNetscapePalette();
}

internal static unsafe int L_IntReverseBitmap(
_BITMAPHANDLE* pBitmap)
{
return (int)Leadtools.Internal.LtKrnExports.L_IntReverseBitmap(pBitmap);
}

internal static unsafe int L_IntRotateBitmap(
_BITMAPHANDLE* pBitmap, 
int nAngle, 
uint uFlags, 
uint crFill, 
int nStatusStart, 
int nStatusStop,
float fxCenter, 
float fyCenter)
{
// This has eight mixed arguments. nStatusStart and nStatusStop are adjacent ints, and fxCenter and
// fyCenter are floats passed without conversion.
return (int)Leadtools.Internal.LtKrnExports.L_IntRotateBitmap(pBitmap, nAngle, uFlags, crFill, nStatusStart, nStatusStop, fxCenter, fyCenter);
}

internal static unsafe int L_IntFlipBitmapViewPerspective(
_BITMAPHANDLE* pBitmap)
{
return (int)Leadtools.Internal.LtKrnExports.L_IntFlipBitmapViewPerspective(pBitmap);
}

internal static unsafe int L_IntRotateBitmapViewPerspective(
_BITMAPHANDLE* pBitmap, 
int degrees)
{
// degrees keeps its full int range.
return (int)Leadtools.Internal.LtKrnExports.L_IntRotateBitmapViewPerspective(pBitmap, degrees);
}

internal static unsafe int L_IntReverseBitmapViewPerspective(
_BITMAPHANDLE* pBitmap)
{
return (int)Leadtools.Internal.LtKrnExports.L_IntReverseBitmapViewPerspective(pBitmap);
}

internal static unsafe int L_MirrorLine(
byte* pLine, 
uint Width, 
int BitsPerPixel)
{
// Width is a uint while BitsPerPixel is an int, so the two cannot be confused silently.
return (int)Leadtools.Internal.LtKrnExports.L_MirrorLine(pLine, Width, BitsPerPixel);
}

internal static unsafe int L_MirrorFromDIB(
_BITMAPHANDLE* pBitmap, 
uint uStructSize, 
void* hDIB)
{
// hDIB is an untyped void*, so any pointer is accepted.
return (int)Leadtools.Internal.LtKrnExports.L_MirrorFromDIB(pBitmap, uStructSize, hDIB);
}

internal static unsafe int L_MirrorCompressedBuffer(
ushort* pSrcBuffer, 
ushort* pDestBuffer, 
uint nLines)
{
return (int)Leadtools.Internal.LtKrnExports.L_MirrorCompressedBuffer(pSrcBuffer, pDestBuffer, nLines);
}

internal static unsafe int L_OsClose(
L_HFILE__* hFile, 
void* pUserData)
{
// The Os family ends each call with a void* pUserData that the Redirected family below does not
// take.
return (int)Leadtools.Internal.LtKrnExports.L_OsClose(hFile, pUserData);
}

internal static unsafe L_HFILE__* L_OsCreat(
char* pFile, 
int nAttr)
{
// The L_HFILE__* returned here is the handle type that L_OsRead, L_OsWrite, L_OsSeek,
// L_OsSetFileSize and L_OsClose accept.
return (L_HFILE__*)Leadtools.Internal.LtKrnExports.L_OsCreat(pFile, nAttr);
}

internal static unsafe int L_OsDelete(
char* pFile)
{
return (int)Leadtools.Internal.LtKrnExports.L_OsDelete(pFile);
}

internal static unsafe int L_OsSetFileSize(
L_HFILE__* hFile, 
uint uSize)
{
return (int)Leadtools.Internal.LtKrnExports.L_OsSetFileSize(hFile, uSize);
}

internal static unsafe int L_OsGetTempName(
char* pName)
{
// pName is char* and is forwarded without any length.
return (int)Leadtools.Internal.LtKrnExports.L_OsGetTempName(pName);
}

internal static unsafe L_HFILE__* L_OsOpen(
char* pFile, 
int mode, 
int share, 
void* pUserData)
{
// mode and share are adjacent ints. The handle type matches L_OsCreat's result.
return (L_HFILE__*)Leadtools.Internal.LtKrnExports.L_OsOpen(pFile, mode, share, pUserData);
}

internal static unsafe uint L_OsRead(
L_HFILE__* fd, 
byte* pBuffer, 
uint nSize, 
void* pUserData)
{
// The count comes back cast to uint. L_OsReadBig has the same signature.
return (uint)Leadtools.Internal.LtKrnExports.L_OsRead(fd, pBuffer, nSize, pUserData);
}

internal static unsafe uint L_OsReadBig(
L_HFILE__* fd, 
byte* pBuffer, 
uint nSize, 
void* pUserData)
{
return (uint)Leadtools.Internal.LtKrnExports.L_OsReadBig(fd, pBuffer, nSize, pUserData);
}

internal static unsafe int L_OsSeek(
L_HFILE__* fd, 
int pos, 
int origin, 
void* pUserData)
{
// pos is a signed int, so negative offsets are forwarded. origin is a separate int.
return (int)Leadtools.Internal.LtKrnExports.L_OsSeek(fd, pos, origin, pUserData);
}

internal static unsafe uint L_OsWrite(
L_HFILE__* fd, 
byte* pBuffer, 
uint nSize, 
void* pUserData)
{
// The write count comes back cast to uint, mirroring L_OsRead.
return (uint)Leadtools.Internal.LtKrnExports.L_OsWrite(fd, pBuffer, nSize, pUserData);
}

internal static unsafe uint L_OsWriteBig(
L_HFILE__* fd, 
byte* pBuffer, 
uint nSize, 
void* pUserData)
{
return (uint)Leadtools.Internal.LtKrnExports.L_OsWriteBig(fd, pBuffer, nSize, pUserData);
}

internal static unsafe int L_PutBitmapRowSegments(
_BITMAPHANDLE* pBitmap, 
byte* pBuffer, 
int nRow, 
int nCol, 
uint* pSegments, 
uint uSegmentCount,
int fPreserveAlpha)
{
// pSegments and uSegmentCount are forwarded as separate values. fPreserveAlpha is an int flag and
// is not normalized.
return (int)Leadtools.Internal.LtKrnExports.L_PutBitmapRowSegments(pBitmap, pBuffer, nRow, nCol, pSegments, uSegmentCount, fPreserveAlpha);
}

internal static unsafe int L_RedirectedClose(
L_HFILE__* fd)
{
return (int)Leadtools.Internal.LtKrnExports.L_RedirectedClose(fd);
}

internal static unsafe L_HFILE__* L_RedirectedOpen(
char* pFile, 
int mode, 
int share)
{
// This has the same shape as L_OsOpen but without pUserData. The returned L_HFILE__* feeds the
// Redirected calls.
return (L_HFILE__*)Leadtools.Internal.LtKrnExports.L_RedirectedOpen(pFile, mode, share);
}

internal static unsafe uint L_RedirectedRead(
L_HFILE__* fd, 
byte* pBuffer, 
uint nSize)
{
return (uint)Leadtools.Internal.LtKrnExports.L_RedirectedRead(fd, pBuffer, nSize);
}

internal static unsafe uint L_RedirectedReadBig(
L_HFILE__* fd, 
byte* pBuffer, 
uint nSize)
{
return (uint)Leadtools.Internal.LtKrnExports.L_RedirectedReadBig(fd, pBuffer, nSize);
}

internal static unsafe int L_RedirectedSeek(
L_HFILE__* fd, 
int pos, 
int origin)
{
// pos is signed, as in L_OsSeek.
return (int)Leadtools.Internal.LtKrnExports.L_RedirectedSeek(fd, pos, origin);
}

internal static unsafe uint L_RedirectedWrite(
L_HFILE__* fd, 
byte* pBuffer, 
uint nSize)
{
return (uint)Leadtools.Internal.LtKrnExports.L_RedirectedWrite(fd, pBuffer, nSize);
}

internal static unsafe uint L_RedirectedWriteBig(
L_HFILE__* fd, 
byte* pBuffer, 
uint nSize)
{
return (uint)Leadtools.Internal.LtKrnExports.L_RedirectedWriteBig(fd, pBuffer, nSize);
}

internal static unsafe int L_CopyFile(
char* pExistingFile, 
char* pNewFile, 
int bFailIfExists)
{
// bFailIfExists is an int, so nonzero values pass unchanged. Both paths are char*.
return (int)Leadtools.Internal.LtKrnExports.L_CopyFile(pExistingFile, pNewFile, bFailIfExists);
}

internal static int L_OsGetLastError(
int nDefaultError)
{
// nDefaultError is forwarded, and the result is returned uncast.
return Leadtools.Internal.LtKrnExports.L_OsGetLastError(nDefaultError);
}

internal static unsafe int L_ResampleBitmap(
_BITMAPHANDLE* pBitmap, 
int nWidth, 
int nHeight)
{
// nWidth and nHeight are adjacent ints. The Int form takes a second bitmap and a struct size
// instead.
return (int)Leadtools.Internal.LtKrnExports.L_ResampleBitmap(pBitmap, nWidth, nHeight);
}

internal static unsafe int L_ResampleBitmapInt(
_BITMAPHANDLE* pBitmap, 
_BITMAPHANDLE* pNewBitmap, 
uint uStructSize)
{
return (int)Leadtools.Internal.LtKrnExports.L_ResampleBitmapInt(pBitmap, pNewBitmap, uStructSize);
}

internal static unsafe int L_BicubicResampleBitmap(
_BITMAPHANDLE* pBitmap, 
int nWidth, 
int nHeight)
{
// This has the same signature as L_ResampleBitmap but reaches a different export.
return (int)Leadtools.Internal.LtKrnExports.L_BicubicResampleBitmap(pBitmap, nWidth, nHeight);
}

internal static unsafe int L_BicubicResampleBitmapInt(
_BITMAPHANDLE* pBitmap, 
_BITMAPHANDLE* pNewBitmap, 
uint uStructSize)
{
return (int)Leadtools.Internal.LtKrnExports.L_BicubicResampleBitmapInt(pBitmap, pNewBitmap, uStructSize);
}

internal static unsafe int L_RotateBuffer90(
byte* pSrcBuffer, 
byte* pDstBuffer, 
int fClockwise, 
uint uWidth, 
uint uHeight, 
uint uBitsPerPixel)
{
// fClockwise is an int flag. uWidth, uHeight and uBitsPerPixel are three adjacent uints.
return (int)Leadtools.Internal.LtKrnExports.L_RotateBuffer90(pSrcBuffer, pDstBuffer, fClockwise, uWidth, uHeight, uBitsPerPixel);
}

internal static unsafe int L_RotateBuffer180(
byte* pSrcBuffer, 
byte* pDstBuffer, 
uint uWidth, 
uint uHeight, 
uint uBitsPerPixel)
{
// This has no direction flag, unlike L_RotateBuffer90.
return (int)Leadtools.Internal.LtKrnExports.L_RotateBuffer180(pSrcBuffer, pDstBuffer, uWidth, uHeight, uBitsPerPixel);
}

internal static unsafe int L_TrimBitmapHeap(
_BITMAPHANDLE* pBitmap)
{
return (int)Leadtools.Internal.LtKrnExports.L_TrimBitmapHeap(pBitmap);
}

internal static int L_SetDefaultXResolution(
int nXResolution)
{
// The new resolution is forwarded, and the export's result is returned without a cast.
return Leadtools.Internal.LtKrnExports.L_SetDefaultXResolution(nXResolution);
}

internal static int L_SetDefaultYResolution(
int nYResolution)
{
return Leadtools.Internal.LtKrnExports.L_SetDefaultYResolution(nYResolution);
}

}
