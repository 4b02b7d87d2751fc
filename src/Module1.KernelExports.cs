internal partial class Module1
{
  /// <summary>
  /// Every member below forwards its arguments to the native kernel export of the same name and
  /// checks none of them. A null, stale or too-short pointer reaches native code unchanged and
  /// fails there, not as a managed exception. Passing a pointer as void* only retypes it, so a
  /// pointer into managed memory must stay pinned until the call returns. Status codes come back as
  /// the kernel gave them, and the caller has to test them.
  /// </summary>
  internal static unsafe uint L_SetPaletteEntries(HPALETTE__* hPalette, uint uStart, uint uColors, tagRGBQUAD* pPalette)
  {
    // The three scalar arguments and the palette pointer go to the export in declaration order,
    // and the uint result comes back unchanged. Nothing here ties the length of the buffer behind
    // pPalette to uStart or uColors, so the caller has to size it.
    return Leadtools.Internal.LtKrnExports.L_SetPaletteEntries(hPalette, uStart, uColors, pPalette);
  }

  /// <summary>
  /// Only an int goes in and out, so there is nothing to pin. nAngle is passed as given, with no
  /// wrapping or clamping into any range.
  /// </summary>
  internal static int L_SinValue(int nAngle) => Leadtools.Internal.LtKrnExports.L_SinValue(nAngle);

  /// <summary>
  /// A plain value pass-through: the uint argument and the uint result are not rounded,
  /// range-checked or converted on the managed side.
  /// </summary>
  internal static uint L_SQRT(uint ulValue) => Leadtools.Internal.LtKrnExports.L_SQRT(ulValue);

  /// <summary>
  /// Same leading three parameters as L_StartDithering, plus nBitsPerPixel and pMatchTable,
  /// forwarded in the same order. pMatchTable has the same uint* type that L_CreateUserMatchTable
  /// returns, but nothing here checks where it came from.
  /// </summary>
  internal static unsafe int L_StartDitheringExt(
    _BITMAPHANDLE* pBitmap,
    tagRGBQUAD* pPalette,
    uint uColors,
    int nBitsPerPixel,
    uint* pMatchTable)
  {
    return Leadtools.Internal.LtKrnExports.L_StartDitheringExt(pBitmap, pPalette, uColors, nBitsPerPixel, pMatchTable);
  }

  /// <summary>
  /// Eleven positional arguments are forwarded in declaration order, and most of them are adjacent
  /// ints. Transposing x0, xS, xr0 or xrS at a call site still compiles, so callers must match this
  /// order by hand. The void return means no status is reported here.
  /// </summary>
  internal static unsafe void L_ReverseGetResizedScanLine(
    int BitsPerPixel,
    uint uOutBytes,
    int x0,
    int xS,
    int xr0,
    int xrS,
    byte* pSrc,
    byte* pDest,
    int nDestPixelsNeeded,
    int nDestWidth,
    int fxEnlarge)
  {
    Leadtools.Internal.LtKrnExports.L_ReverseGetResizedScanLine(BitsPerPixel, uOutBytes, x0, xS, xr0, xrS, pSrc, pDest, nDestPixelsNeeded, nDestWidth, fxEnlarge);
  }

  /// <summary>
  /// Has the same eleven-parameter shape as L_ReverseGetResizedScanLine, with pIn in place of pSrc.
  /// pIn is read and pDest is written with no bounds tied to uOutBytes or nDestWidth on the managed
  /// side, so both buffers must be large enough before the call.
  /// </summary>
  internal static unsafe void L_GetResizedScanLine(
    int BitsPerPixel,
    uint uOutBytes,
    int x0,
    int xS,
    int xr0,
    int xrS,
    byte* pIn,
    byte* pDest,
    int nDestPixelsNeeded,
    int nDestWidth,
    int fxEnlarge)
  {
    Leadtools.Internal.LtKrnExports.L_GetResizedScanLine(BitsPerPixel, uOutBytes, x0, xS, xr0, xrS, pIn, pDest, nDestPixelsNeeded, nDestWidth, fxEnlarge);
  }

  /// <summary>
  /// The int result is returned as the export gave it. nColors is a uint, so a negative count
  /// computed by the caller has to be converted explicitly before it can reach this call.
  /// </summary>
  internal static unsafe int L_IsGrayScalePalette(tagRGBQUAD* pPalette, uint nColors)
  {
    return Leadtools.Internal.LtKrnExports.L_IsGrayScalePalette(pPalette, nColors);
  }

  /// <summary>
  /// fClockwise is an int, not a bool, so the caller picks the numeric value. nStatusStart and
  /// nStatusStop are forwarded without any check that one is below the other.
  /// </summary>
  internal static unsafe int L_RotateBitmap90(
    _BITMAPHANDLE* pBitmap,
    int fClockwise,
    int nStatusStart,
    int nStatusStop)
  {
    return Leadtools.Internal.LtKrnExports.L_RotateBitmap90(pBitmap, fClockwise, nStatusStart, nStatusStop);
  }

  /// <summary>
  /// Takes no arguments, so its uint result depends only on state held behind the export.
  /// </summary>
  internal static uint L_GetDefaultDithering() => Leadtools.Internal.LtKrnExports.L_GetDefaultDithering();

  /// <summary>
  /// phFile is retyped from L_HFILE__** to void** only to match the export's signature; the value
  /// written through it still lands in the caller's L_HFILE__* variable. Both out-pointers must
  /// address storage that stays put for the call. pBuffer and dwBufferSize are not checked against
  /// each other.
  /// </summary>
  internal static unsafe int L_StartRedirectToBuffer(
    void** ppHandle,
    L_HFILE__** phFile,
    uint uFlags,
    byte* pBuffer,
    uint dwBufferSize)
  {
    return Leadtools.Internal.LtKrnExports.L_StartRedirectToBuffer(ppHandle, (void**) phFile, uFlags, pBuffer, dwBufferSize);
  }

  /// <summary>
  /// pvData has the same void* type that L_StartRedirectToBuffer writes through ppHandle, but no
  /// pairing is enforced here. ppBuffer and pBufferSize are out-style pointers into caller storage.
  /// </summary>
  internal static unsafe int L_StopRedirectToBuffer(
    void* pvData,
    byte** ppBuffer,
    uint* pBufferSize)
  {
    return Leadtools.Internal.LtKrnExports.L_StopRedirectToBuffer(pvData, ppBuffer, pBufferSize);
  }

  /// <summary>
  /// The single bitmap pointer goes straight through, and the status comes back untested.
  /// </summary>
  internal static unsafe int L_UpdateBitmapSize(_BITMAPHANDLE* pBitmap)
  {
    return Leadtools.Internal.LtKrnExports.L_UpdateBitmapSize(pBitmap);
  }

  /// <summary>
  /// Apart from hList, all four pointers address caller-owned storage. pbGenerated is an int*, not
  /// a bool*, so the caller reads an int flag. ppMatchTable is a pointer to a uint* slot.
  /// </summary>
  internal static unsafe int L_CreateBitmapListOptPal(
    HBITMAPLIST__* hList,
    tagRGBQUAD* pPalette,
    uint* puColors,
    uint** ppMatchTable,
    int* pbGenerated)
  {
    return Leadtools.Internal.LtKrnExports.L_CreateBitmapListOptPal(hList, pPalette, puColors, ppMatchTable, pbGenerated);
  }

  /// <summary>
  /// The uint index returned here is the only link to L_TlsSetValue, L_TlsGetValue and L_TlsFree.
  /// This class keeps no record of allocated indices, so the caller owns that bookkeeping.
  /// </summary>
  internal static uint L_TlsAlloc() => Leadtools.Internal.LtKrnExports.L_TlsAlloc();

  /// <summary>
  /// The void* is stored as a bare address. If it points into managed memory, that memory must stay
  /// pinned for as long as the slot is read, not just for this call.
  /// </summary>
  internal static unsafe int L_TlsSetValue(uint dwIndex, void* pValue)
  {
    return Leadtools.Internal.LtKrnExports.L_TlsSetValue(dwIndex, pValue);
  }

  /// <summary>
  /// Returns the stored void* unchanged, with no cast to a typed pointer.
  /// </summary>
  internal static unsafe void* L_TlsGetValue(uint dwIndex)
  {
    return Leadtools.Internal.LtKrnExports.L_TlsGetValue(dwIndex);
  }

  /// <summary>
  /// Takes the same index shape that L_TlsAlloc returns. Using the index after this call is not
  /// prevented here.
  /// </summary>
  internal static int L_TlsFree(uint dwIndex) => Leadtools.Internal.LtKrnExports.L_TlsFree(dwIndex);

  /// <summary>
  /// The region is passed as an untyped void*, so no compile-time check confirms what it points to.
  /// </summary>
  internal static unsafe int L_DeleteLeadRgn(void* pRgn)
  {
    return Leadtools.Internal.LtKrnExports.L_DeleteLeadRgn(pRgn);
  }

  /// <summary>
  /// Width and height are ints here. L_CreateBitmap takes its sizes as uint, so moving values
  /// between the two needs explicit conversions.
  /// </summary>
  internal static unsafe int L_KrnSizeBitmapRgn(_BITMAPHANDLE* pBitmap, int nWidth, int nHeight)
  {
    return Leadtools.Internal.LtKrnExports.L_KrnSizeBitmapRgn(pBitmap, nWidth, nHeight);
  }

  /// <summary>
  /// Passes one untyped pointer, and returns the int status unchanged.
  /// </summary>
  internal static unsafe int L_GetDisDispatch(void* pDispatchPtr)
  {
    return Leadtools.Internal.LtKrnExports.L_GetDisDispatch(pDispatchPtr);
  }

  /// <summary>
  /// Has the same shape as L_GetDisDispatch. The pointer passed in is not retained on the managed
  /// side.
  /// </summary>
  internal static unsafe int L_SetDisDispatch(void* pDispatchPtr)
  {
    return Leadtools.Internal.LtKrnExports.L_SetDisDispatch(pDispatchPtr);
  }

  /// <summary>
  /// Has no arguments and no result, so the caller gets no status back.
  /// </summary>
  internal static void L_ResetDisDispatch() => Leadtools.Internal.LtKrnExports.L_ResetDisDispatch();

  /// <summary>
  /// uAlpha is a ushort, wide enough for 16-bit values. The row length is given only by
  /// uBytesPerLine, which is not checked against the buffer behind pRow.
  /// </summary>
  internal static unsafe void L_SetRowAlphaValues(
    int nBitsPerPixel,
    byte* pRow,
    uint uBytesPerLine,
    ushort uAlpha)
  {
    Leadtools.Internal.LtKrnExports.L_SetRowAlphaValues(nBitsPerPixel, pRow, uBytesPerLine, uAlpha);
  }

  /// <summary>
  /// pRow is the only buffer in the signature, so whatever the export produces can only go back
  /// into that row.
  /// </summary>
  internal static unsafe void L_ConvertToPremultipliedAlpha(
    int nBitsPerPixel,
    byte* pRow,
    uint uBytesPerLine)
  {
    Leadtools.Internal.LtKrnExports.L_ConvertToPremultipliedAlpha(nBitsPerPixel, pRow, uBytesPerLine);
  }

  /// <summary>
  /// Has the same three-parameter shape as L_ConvertToPremultipliedAlpha, and the void return gives
  /// no status.
  /// </summary>
  internal static unsafe void L_ConvertFromPremultipliedAlpha(
    int nBitsPerPixel,
    byte* pRow,
    uint uBytesPerLine)
  {
    Leadtools.Internal.LtKrnExports.L_ConvertFromPremultipliedAlpha(nBitsPerPixel, pRow, uBytesPerLine);
  }

  /// <summary>
  /// A single bitmap pointer goes through, and the int status comes back untested.
  /// </summary>
  internal static unsafe int L_AccessBitmap(_BITMAPHANDLE* pBitmap)
  {
    return Leadtools.Internal.LtKrnExports.L_AccessBitmap(pBitmap);
  }

  /// <summary>
  /// uMemory is a uint forwarded as given, with no flags validated on the managed side.
  /// </summary>
  internal static unsafe int L_AllocateBitmap(_BITMAPHANDLE* pBitmap, uint uMemory)
  {
    return Leadtools.Internal.LtKrnExports.L_AllocateBitmap(pBitmap, uMemory);
  }

  /// <summary>
  /// nHeight is a signed int, and a negative value is passed through as it is.
  /// </summary>
  internal static unsafe int L_ChangeBitmapHeight(_BITMAPHANDLE* pBitmap, int nHeight)
  {
    return Leadtools.Internal.LtKrnExports.L_ChangeBitmapHeight(pBitmap, nHeight);
  }

  /// <summary>
  /// Destination comes before source, and uStructSize sits between the bitmaps and ViewPerspective.
  /// ViewPerspective is a plain int, with no enumeration type to constrain it.
  /// </summary>
  internal static unsafe int L_ChangeBitmapViewPerspective(
    _BITMAPHANDLE* pDstBitmap,
    _BITMAPHANDLE* pSrcBitmap,
    uint uStructSize,
    int ViewPerspective)
  {
    return Leadtools.Internal.LtKrnExports.L_ChangeBitmapViewPerspective(pDstBitmap, pSrcBitmap, uStructSize, ViewPerspective);
  }

  /// <summary>
  /// hDIB is untyped, so any pointer compiles here.
  /// </summary>
  internal static unsafe int L_ChangeFromDIB(_BITMAPHANDLE* pBitmap, uint uStructSize, void* hDIB)
  {
    return Leadtools.Internal.LtKrnExports.L_ChangeFromDIB(pBitmap, uStructSize, hDIB);
  }

  /// <summary>
  /// The returned void* is handed back uncast. The caller decides how to treat it and owns any
  /// cleanup.
  /// </summary>
  internal static unsafe void* L_ChangeToDIB(_BITMAPHANDLE* pBitmap, uint uType)
  {
    return Leadtools.Internal.LtKrnExports.L_ChangeToDIB(pBitmap, uType);
  }

  internal static unsafe int L_ClearBitmap(_BITMAPHANDLE* pBitmap)
  {
    return Leadtools.Internal.LtKrnExports.L_ClearBitmap(pBitmap);
  }

  internal static unsafe int L_ClearNegativePixels(_BITMAPHANDLE* pBitmap)
  {
    return Leadtools.Internal.LtKrnExports.L_ClearNegativePixels(pBitmap);
  }

  /// <summary>
  /// Both a tagRGBQUAD* palette and an HPALETTE__* handle go through side by side. Neither is
  /// checked here.
  /// </summary>
  internal static unsafe int L_ColorResBitmapList(
    HBITMAPLIST__* hList,
    int nBitsPerPixel,
    uint uFlags,
    tagRGBQUAD* pPalette,
    HPALETTE__* hPalette,
    uint uColors)
  {
    return Leadtools.Internal.LtKrnExports.L_ColorResBitmapList(hList, nBitsPerPixel, uFlags, pPalette, hPalette, uColors);
  }

  /// <summary>
  /// nCol and nWidth are signed ints here, while L_CompressRows takes uint sizes. pRunBuffer is
  /// ushort*, matching the run buffers of the Expand functions.
  /// </summary>
  internal static unsafe int L_CompressRow(ushort* pRunBuffer, byte* pBuffer, int nCol, int nWidth)
  {
    return Leadtools.Internal.LtKrnExports.L_CompressRow(pRunBuffer, pBuffer, nCol, nWidth);
  }

  /// <summary>
  /// nWidth and nRows are uint, so a caller holding int sizes must convert them explicitly.
  /// </summary>
  internal static unsafe int L_CompressRows(ushort* pRunBuffer, byte* pBuffer, uint nWidth, uint nRows)
  {
    return Leadtools.Internal.LtKrnExports.L_CompressRows(pRunBuffer, pBuffer, nWidth, nRows);
  }

  /// <summary>
  /// Eight arguments go through in declaration order. The source and destination parameters
  /// alternate pairwise and have identical types, so swapping them still compiles.
  /// </summary>
  internal static unsafe int L_ConvertBuffer(
    byte* pBuffer,
    int nWidth,
    int nBitsPerPixelSrc,
    int nBitsPerPixelDst,
    int nOrderSrc,
    int nOrderDst,
    tagRGBQUAD* pPaletteSrc,
    tagRGBQUAD* pPaletteDst)
  {
    return Leadtools.Internal.LtKrnExports.L_ConvertBuffer(pBuffer, nWidth, nBitsPerPixelSrc, nBitsPerPixelDst, nOrderSrc, nOrderDst, pPaletteSrc, pPaletteDst);
  }

  /// <summary>
  /// Takes all of L_ConvertBuffer's parameters plus uFlags, uLowBit and uHighBit. The last two are
  /// declared int, not uint, despite their names.
  /// </summary>
  internal static unsafe int L_ConvertBufferExt(
    byte* pBuffer,
    int nWidth,
    int nBitsPerPixelSrc,
    int nBitsPerPixelDst,
    int nOrderSrc,
    int nOrderDst,
    tagRGBQUAD* pPaletteSrc,
    tagRGBQUAD* pPaletteDst,
    uint uFlags,
    int uLowBit,
    int uHighBit)
  {
    return Leadtools.Internal.LtKrnExports.L_ConvertBufferExt(pBuffer, nWidth, nBitsPerPixelSrc, nBitsPerPixelDst, nOrderSrc, nOrderDst, pPaletteSrc, pPaletteDst, uFlags, uLowBit, uHighBit);
  }

  /// <summary>
  /// pInfo and pBits are separate pointers, and neither is checked against the other here.
  /// </summary>
  internal static unsafe int L_ConvertFromDIB(
    _BITMAPHANDLE* pBitmap,
    uint uStructSize,
    tagBITMAPINFO* pInfo,
    byte* pBits)
  {
    return Leadtools.Internal.LtKrnExports.L_ConvertFromDIB(pBitmap, uStructSize, pInfo, pBits);
  }

  /// <summary>
  /// Has the same shape as L_ChangeToDIB, and returns the untyped result without a cast.
  /// </summary>
  internal static unsafe void* L_ConvertToDIB(_BITMAPHANDLE* pBitmap, uint uType)
  {
    return Leadtools.Internal.LtKrnExports.L_ConvertToDIB(pBitmap, uType);
  }

  /// <summary>
  /// The destination is the first argument and the source the second. L_ResizeBitmap uses the
  /// opposite order.
  /// </summary>
  internal static unsafe int L_CopyBitmap(
    _BITMAPHANDLE* pBitmapDst,
    _BITMAPHANDLE* pBitmapSrc,
    uint uStructSize)
  {
    return Leadtools.Internal.LtKrnExports.L_CopyBitmap(pBitmapDst, pBitmapSrc, uStructSize);
  }

  /// <summary>
  /// Identical to L_CopyBitmap except for the trailing uMemory, which is forwarded as given.
  /// </summary>
  internal static unsafe int L_CopyBitmap2(
    _BITMAPHANDLE* pBitmapDst,
    _BITMAPHANDLE* pBitmapSrc,
    uint uStructSize,
    uint uMemory)
  {
    return Leadtools.Internal.LtKrnExports.L_CopyBitmap2(pBitmapDst, pBitmapSrc, uStructSize, uMemory);
  }

  /// <summary>
  /// Unlike the other copy calls, it takes no uStructSize.
  /// </summary>
  internal static unsafe int L_CopyBitmapData(_BITMAPHANDLE* pBitmapDst, _BITMAPHANDLE* pBitmapSrc)
  {
    return Leadtools.Internal.LtKrnExports.L_CopyBitmapData(pBitmapDst, pBitmapSrc);
  }

  /// <summary>
  /// Has the same three-parameter order as L_CopyBitmap: destination, source, size.
  /// </summary>
  internal static unsafe int L_CopyBitmapHandle(
    _BITMAPHANDLE* pBitmapDst,
    _BITMAPHANDLE* pBitmapSrc,
    uint uStructSize)
  {
    return Leadtools.Internal.LtKrnExports.L_CopyBitmapHandle(pBitmapDst, pBitmapSrc, uStructSize);
  }

  /// <summary>
  /// phList is retyped to void** only for the export call. The value written still lands in the
  /// caller's HBITMAPLIST__* variable.
  /// </summary>
  internal static unsafe int L_CopyBitmapListItems(
    HBITMAPLIST__** phList,
    HBITMAPLIST__* hList,
    uint uIndex,
    uint uCount)
  {
    return Leadtools.Internal.LtKrnExports.L_CopyBitmapListItems((void**) phList, hList, uIndex, uCount);
  }

  /// <summary>
  /// nCol and nRow are signed while uWidth and uHeight are unsigned. No check here confirms that
  /// the rectangle fits the source.
  /// </summary>
  internal static unsafe int L_CopyBitmapRect(
    _BITMAPHANDLE* pBitmapDst,
    _BITMAPHANDLE* pBitmapSrc,
    uint uStructSize,
    int nCol,
    int nRow,
    uint uWidth,
    uint uHeight)
  {
    return Leadtools.Internal.LtKrnExports.L_CopyBitmapRect(pBitmapDst, pBitmapSrc, uStructSize, nCol, nRow, uWidth, uHeight);
  }

  /// <summary>
  /// Takes L_CopyBitmapRect's parameters plus a final uMemory.
  /// </summary>
  internal static unsafe int L_CopyBitmapRect2(
    _BITMAPHANDLE* pBitmapDst,
    _BITMAPHANDLE* pBitmapSrc,
    uint uStructSize,
    int nCol,
    int nRow,
    uint uWidth,
    uint uHeight,
    uint uMemory)
  {
    return Leadtools.Internal.LtKrnExports.L_CopyBitmapRect2(pBitmapDst, pBitmapSrc, uStructSize, nCol, nRow, uWidth, uHeight, uMemory);
  }

  /// <summary>
  /// All eleven arguments are forwarded in declaration order. Eight of them are uint, so transposed
  /// sizes or flags still compile. pData and dwSize are not checked against each other.
  /// </summary>
  internal static unsafe int L_CreateBitmap(
    _BITMAPHANDLE* pBitmap,
    uint uStructSize,
    uint uMemory,
    uint uWidth,
    uint uHeight,
    uint uBitsPerPixel,
    uint uOrder,
    tagRGBQUAD* pPalette,
    uint uViewPerspective,
    byte* pData,
    uint dwSize)
  {
    return Leadtools.Internal.LtKrnExports.L_CreateBitmap(pBitmap, uStructSize, uMemory, uWidth, uHeight, uBitsPerPixel, uOrder, pPalette, uViewPerspective, pData, dwSize);
  }

  /// <summary>
  /// Retypes the out-pointer to void** as L_CopyBitmapListItems does; the written value is still
  /// the caller's HBITMAPLIST__*.
  /// </summary>
  internal static unsafe int L_CreateBitmapList(HBITMAPLIST__** phList)
  {
    return Leadtools.Internal.LtKrnExports.L_CreateBitmapList((void**) phList);
  }

  /// <summary>
  /// The export's result is reinterpreted as uint* by a pointer cast, which copies nothing. That
  /// type matches what L_SetUserMatchTable and L_FreeUserMatchTable accept.
  /// </summary>
  internal static unsafe uint* L_CreateUserMatchTable(tagRGBQUAD* pPalette, uint uColors)
  {
    return (uint*) Leadtools.Internal.LtKrnExports.L_CreateUserMatchTable(pPalette, uColors);
  }

  /// <summary>
  /// uMethod is a uint passed as given, with no validation on the managed side.
  /// </summary>
  internal static int L_DefaultDithering(uint uMethod)
  {
    return Leadtools.Internal.LtKrnExports.L_DefaultDithering(uMethod);
  }

  /// <summary>
  /// uIndex and uCount are unsigned, and nothing checks them against the list's count.
  /// </summary>
  internal static unsafe int L_DeleteBitmapListItems(
    HBITMAPLIST__* hList,
    uint uIndex,
    uint uCount)
  {
    return Leadtools.Internal.LtKrnExports.L_DeleteBitmapListItems(hList, uIndex, uCount);
  }

  /// <summary>
  /// The handle is forwarded as given. Nothing here stops it from being used again after this call.
  /// </summary>
  internal static unsafe int L_DestroyBitmapList(HBITMAPLIST__* hList)
  {
    return Leadtools.Internal.LtKrnExports.L_DestroyBitmapList(hList);
  }

  /// <summary>
  /// Both line buffers are raw byte pointers with no lengths, so their sizes are the caller's
  /// concern.
  /// </summary>
  internal static unsafe int L_DitherLine(
    _BITMAPHANDLE* pBitmap,
    byte* pBufferSrc,
    byte* pBufferDst)
  {
    return Leadtools.Internal.LtKrnExports.L_DitherLine(pBitmap, pBufferSrc, pBufferDst);
  }

  /// <summary>
  /// Destination comes before source, the same order as L_CopyBitmap.
  /// </summary>
  internal static unsafe int L_CopyBitmapPalette(
    _BITMAPHANDLE* pDstBitmap,
    _BITMAPHANDLE* pSrcBitmap)
  {
    return Leadtools.Internal.LtKrnExports.L_CopyBitmapPalette(pDstBitmap, pSrcBitmap);
  }

  /// <summary>
  /// Casts the export's result to HPALETTE__*. The cast only changes the type, and the caller owns
  /// the returned handle.
  /// </summary>
  internal static unsafe HPALETTE__* L_DupBitmapPalette(_BITMAPHANDLE* pBitmap)
  {
    return (HPALETTE__*) Leadtools.Internal.LtKrnExports.L_DupBitmapPalette(pBitmap);
  }

  /// <summary>
  /// Uses the same result cast as L_DupBitmapPalette. The input handle is forwarded unchanged.
  /// </summary>
  internal static unsafe HPALETTE__* L_DupPalette(HPALETTE__* hPalette)
  {
    return (HPALETTE__*) Leadtools.Internal.LtKrnExports.L_DupPalette(hPalette);
  }

  /// <summary>
  /// nCol is uint while nWidth is int, which is the reverse of how L_CompressRow mixes them.
  /// </summary>
  internal static unsafe int L_ExpandRow(ushort* pRunBuffer, byte* pBuffer, uint nCol, int nWidth)
  {
    return Leadtools.Internal.LtKrnExports.L_ExpandRow(pRunBuffer, pBuffer, nCol, nWidth);
  }

  /// <summary>
  /// nWidth and nRows are uint, matching L_CompressRows.
  /// </summary>
  internal static unsafe int L_ExpandRows(ushort* pRun, byte* pBuffer, uint nWidth, uint nRows)
  {
    return Leadtools.Internal.LtKrnExports.L_ExpandRows(pRun, pBuffer, nWidth, nRows);
  }

  /// <summary>
  /// crFill is a uint color value passed as given.
  /// </summary>
  internal static unsafe int L_FillBitmap(_BITMAPHANDLE* pBitmap, uint crFill)
  {
    return Leadtools.Internal.LtKrnExports.L_FillBitmap(pBitmap, crFill);
  }

  /// <summary>
  /// The same as L_FillBitmap, plus a byte alpha value forwarded unchanged.
  /// </summary>
  internal static unsafe int L_FillBitmap2(_BITMAPHANDLE* pBitmap, uint crFill, byte bAlpha)
  {
    return Leadtools.Internal.LtKrnExports.L_FillBitmap2(pBitmap, crFill, bAlpha);
  }

  /// <summary>
  /// A single bitmap pointer goes through, and the status comes back untested.
  /// </summary>
  internal static unsafe int L_FlipBitmap(_BITMAPHANDLE* pBitmap)
  {
    return Leadtools.Internal.LtKrnExports.L_FlipBitmap(pBitmap);
  }

  /// <summary>
  /// Returns void, so unlike most members here it gives the caller no status to test.
  /// </summary>
  internal static unsafe void L_FreeBitmap(_BITMAPHANDLE* pBitmap)
  {
    Leadtools.Internal.LtKrnExports.L_FreeBitmap(pBitmap);
  }

  /// <summary>
  /// Takes a uint* of the same type that L_CreateUserMatchTable returns.
  /// </summary>
  internal static unsafe int L_FreeUserMatchTable(uint* pTable)
  {
    return Leadtools.Internal.LtKrnExports.L_FreeUserMatchTable(pTable);
  }

  /// <summary>
  /// nIndex and nCount are signed. pPalette must hold at least nCount entries, which is not checked
  /// here.
  /// </summary>
  internal static unsafe int L_GetBitmapColors(
    _BITMAPHANDLE* pBitmap,
    int nIndex,
    int nCount,
    tagRGBQUAD* pPalette)
  {
    return Leadtools.Internal.LtKrnExports.L_GetBitmapColors(pBitmap, nIndex, nCount, pPalette);
  }

  /// <summary>
  /// puCount is an out-pointer into caller storage.
  /// </summary>
  internal static unsafe int L_GetBitmapListCount(HBITMAPLIST__* hList, uint* puCount)
  {
    return Leadtools.Internal.LtKrnExports.L_GetBitmapListCount(hList, puCount);
  }

  /// <summary>
  /// The bitmap is written through pBitmap, with uStructSize passed alongside it.
  /// </summary>
  internal static unsafe int L_GetBitmapListItem(
    HBITMAPLIST__* hList,
    uint uIndex,
    _BITMAPHANDLE* pBitmap,
    uint uStructSize)
  {
    return Leadtools.Internal.LtKrnExports.L_GetBitmapListItem(hList, uIndex, pBitmap, uStructSize);
  }

  /// <summary>
  /// uBytes states the buffer length. It is not compared with pBuffer on the managed side.
  /// </summary>
  internal static unsafe int L_GetBitmapRow(
    _BITMAPHANDLE* pBitmap,
    byte* pBuffer,
    int nRow,
    uint uBytes)
  {
    return Leadtools.Internal.LtKrnExports.L_GetBitmapRow(pBitmap, pBuffer, nRow, uBytes);
  }

  /// <summary>
  /// Adds nCol to L_GetBitmapRow's parameters, placed between nRow and uBytes.
  /// </summary>
  internal static unsafe int L_GetBitmapRowCol(
    _BITMAPHANDLE* pBitmap,
    byte* pBuffer,
    int nRow,
    int nCol,
    uint uBytes)
  {
    return Leadtools.Internal.LtKrnExports.L_GetBitmapRowCol(pBitmap, pBuffer, nRow, nCol, uBytes);
  }

  /// <summary>
  /// Takes two buffers, a byte* work buffer and a ushort* run buffer, and neither is sized here.
  /// </summary>
  internal static unsafe int L_GetBitmapRowColCompressed(
    _BITMAPHANDLE* pBitmap,
    byte* pWorkBuffer,
    ushort* pRunBuffer,
    int nRow,
    int nCol,
    uint uWidth)
  {
    return Leadtools.Internal.LtKrnExports.L_GetBitmapRowColCompressed(pBitmap, pWorkBuffer, pRunBuffer, nRow, nCol, uWidth);
  }

  /// <summary>
  /// nRow and nLines are uint here, whereas L_GetBitmapRowColCompressed takes int rows.
  /// </summary>
  internal static unsafe int L_GetBitmapRowCompressed(
    _BITMAPHANDLE* pBitmap,
    byte* pWorkBuffer,
    ushort* pRunBuffer,
    uint nRow,
    uint nLines)
  {
    return Leadtools.Internal.LtKrnExports.L_GetBitmapRowCompressed(pBitmap, pWorkBuffer, pRunBuffer, nRow, nLines);
  }

  /// <summary>
  /// pPalette is a destination buffer whose needed size depends on nBitsPerPixel. The wrapper does
  /// not compute that size.
  /// </summary>
  internal static unsafe int L_GetFixedPalette(tagRGBQUAD* pPalette, int nBitsPerPixel)
  {
    return Leadtools.Internal.LtKrnExports.L_GetFixedPalette(pPalette, nBitsPerPixel);
  }

  /// <summary>
  /// Returns a uint color, not a status code, so its result is not tested like the others.
  /// </summary>
  internal static unsafe uint L_GetPixelColor(_BITMAPHANDLE* pBitmap, int nRow, int nCol)
  {
    return Leadtools.Internal.LtKrnExports.L_GetPixelColor(pBitmap, nRow, nCol);
  }

  /// <summary>
  /// nMinVal and nMaxVal are long, and are forwarded without checking that min is below max.
  /// </summary>
  internal static unsafe void L_Gray32To16(
    int nWidth,
    uint* pInPixel,
    ushort* pOutPixel,
    uint uMask16,
    int nShiftRight,
    long nMinVal,
    long nMaxVal)
  {
    Leadtools.Internal.LtKrnExports.L_Gray32To16(nWidth, pInPixel, pOutPixel, uMask16, nShiftRight, nMinVal, nMaxVal);
  }

  /// <summary>
  /// Has the same parameters as L_Gray32To16, except that the output pointer is byte*, not ushort*.
  /// </summary>
  internal static unsafe void L_Gray32To8(
    int nWidth,
    uint* pInPixel,
    byte* pOutPixel,
    uint uMask16,
    int nShiftRight,
    long nMinVal,
    long nMaxVal)
  {
    Leadtools.Internal.LtKrnExports.L_Gray32To8(nWidth, pInPixel, pOutPixel, uMask16, nShiftRight, nMinVal, nMaxVal);
  }

  /// <summary>
  /// nBitsPerPixel is a plain int forwarded as given.
  /// </summary>
  internal static unsafe int L_GrayScaleBitmap(_BITMAPHANDLE* pBitmap, int nBitsPerPixel)
  {
    return Leadtools.Internal.LtKrnExports.L_GrayScaleBitmap(pBitmap, nBitsPerPixel);
  }

  /// <summary>
  /// Sizes are signed ints here, unlike the uint sizes of L_CreateBitmap.
  /// </summary>
  internal static unsafe int L_InitBitmap(
    _BITMAPHANDLE* pBitmap,
    uint uStructSize,
    int nWidth,
    int nHeight,
    int nBitsPerPixel)
  {
    return Leadtools.Internal.LtKrnExports.L_InitBitmap(pBitmap, uStructSize, nWidth, nHeight, nBitsPerPixel);
  }

  /// <summary>
  /// uIndex is not checked against the list's count.
  /// </summary>
  internal static unsafe int L_InsertBitmapListItem(
    HBITMAPLIST__* hList,
    uint uIndex,
    _BITMAPHANDLE* pBitmap)
  {
    return Leadtools.Internal.LtKrnExports.L_InsertBitmapListItem(hList, uIndex, pBitmap);
  }

  /// <summary>
  /// One bitmap pointer goes in, and the int result comes back unchanged.
  /// </summary>
  internal static unsafe int L_IsGrayScaleBitmap(_BITMAPHANDLE* pBitmap)
  {
    return Leadtools.Internal.LtKrnExports.L_IsGrayScaleBitmap(pBitmap);
  }

  /// <summary>
  /// uType is a uint forwarded as given.
  /// </summary>
  internal static int L_IsSupportLocked(uint uType)
  {
    return Leadtools.Internal.LtKrnExports.L_IsSupportLocked(uType);
  }

  /// <summary>
  /// px and py are pointers to caller ints, and the export may read and write them.
  /// </summary>
  internal static unsafe int L_PointFromBitmap(
    _BITMAPHANDLE* pBitmap,
    int ViewPerspective,
    int* px,
    int* py)
  {
    return Leadtools.Internal.LtKrnExports.L_PointFromBitmap(pBitmap, ViewPerspective, px, py);
  }

  /// <summary>
  /// Has the same shape as L_PointFromBitmap, with the same in/out int pointers.
  /// </summary>
  internal static unsafe int L_PointToBitmap(
    _BITMAPHANDLE* pBitmap,
    int ViewPerspective,
    int* px,
    int* py)
  {
    return Leadtools.Internal.LtKrnExports.L_PointToBitmap(pBitmap, ViewPerspective, px, py);
  }

  /// <summary>
  /// Has the same parameters as L_GetBitmapColors, but here pPalette is the source.
  /// </summary>
  internal static unsafe int L_PutBitmapColors(
    _BITMAPHANDLE* pBitmap,
    int nIndex,
    int nCount,
    tagRGBQUAD* pPalette)
  {
    return Leadtools.Internal.LtKrnExports.L_PutBitmapColors(pBitmap, nIndex, nCount, pPalette);
  }

  /// <summary>
  /// Has the same shape as L_GetBitmapRow, with pBuffer as the source.
  /// </summary>
  internal static unsafe int L_PutBitmapRow(
    _BITMAPHANDLE* pBitmap,
    byte* pBuffer,
    int nRow,
    uint uBytes)
  {
    return Leadtools.Internal.LtKrnExports.L_PutBitmapRow(pBitmap, pBuffer, nRow, uBytes);
  }

  /// <summary>
  /// Mirrors L_GetBitmapRowCol, with parameters in the same order.
  /// </summary>
  internal static unsafe int L_PutBitmapRowCol(
    _BITMAPHANDLE* pBitmap,
    byte* pBuffer,
    int nRow,
    int nCol,
    uint uBytes)
  {
    return Leadtools.Internal.LtKrnExports.L_PutBitmapRowCol(pBitmap, pBuffer, nRow, nCol, uBytes);
  }

  /// <summary>
  /// Mirrors L_GetBitmapRowColCompressed, with two unchecked buffers.
  /// </summary>
  internal static unsafe int L_PutBitmapRowColCompressed(
    _BITMAPHANDLE* pBitmap,
    byte* pWorkBuffer,
    ushort* pRunBuffer,
    int nRow,
    int nCol,
    uint uWidth)
  {
    return Leadtools.Internal.LtKrnExports.L_PutBitmapRowColCompressed(pBitmap, pWorkBuffer, pRunBuffer, nRow, nCol, uWidth);
  }

  /// <summary>
  /// Mirrors L_GetBitmapRowCompressed, with uint row and line counts.
  /// </summary>
  internal static unsafe int L_PutBitmapRowCompressed(
    _BITMAPHANDLE* pBitmap,
    byte* pWorkBuffer,
    ushort* pRunBuffer,
    uint nRow,
    uint nLines)
  {
    return Leadtools.Internal.LtKrnExports.L_PutBitmapRowCompressed(pBitmap, pWorkBuffer, pRunBuffer, nRow, nLines);
  }

  /// <summary>
  /// crColor is a uint color, and the row comes before the column.
  /// </summary>
  internal static unsafe int L_PutPixelColor(
    _BITMAPHANDLE* pBitmap,
    int nRow,
    int nCol,
    uint crColor)
  {
    return Leadtools.Internal.LtKrnExports.L_PutPixelColor(pBitmap, nRow, nCol, crColor);
  }

  /// <summary>
  /// lprc is a tagRECT* into caller storage.
  /// </summary>
  internal static unsafe int L_RectFromBitmap(
    _BITMAPHANDLE* pBitmap,
    int ViewPerspective,
    tagRECT* lprc)
  {
    return Leadtools.Internal.LtKrnExports.L_RectFromBitmap(pBitmap, ViewPerspective, lprc);
  }

  /// <summary>
  /// Has the same shape as L_RectFromBitmap.
  /// </summary>
  internal static unsafe int L_RectToBitmap(
    _BITMAPHANDLE* pBitmap,
    int nViewPerspective,
    tagRECT* lprc)
  {
    return Leadtools.Internal.LtKrnExports.L_RectToBitmap(pBitmap, nViewPerspective, lprc);
  }

  /// <summary>
  /// A single bitmap pointer goes through, and the status comes back untested.
  /// </summary>
  internal static unsafe int L_ReleaseBitmap(_BITMAPHANDLE* pBitmap)
  {
    return Leadtools.Internal.LtKrnExports.L_ReleaseBitmap(pBitmap);
  }

  /// <summary>
  /// pBitmap receives the item. uIndex is unchecked.
  /// </summary>
  internal static unsafe int L_RemoveBitmapListItem(
    HBITMAPLIST__* hList,
    uint uIndex,
    _BITMAPHANDLE* pBitmap)
  {
    return Leadtools.Internal.LtKrnExports.L_RemoveBitmapListItem(hList, uIndex, pBitmap);
  }

  /// <summary>
  /// Passes both a new and an old bitmap pointer, in that order, with uStructSize last.
  /// </summary>
  internal static unsafe int L_ReplaceBitmapListItem(
    HBITMAPLIST__* hList,
    uint uIndex,
    _BITMAPHANDLE* pNewBitmap,
    _BITMAPHANDLE* pOldBitmap,
    uint uStructSize)
  {
    return Leadtools.Internal.LtKrnExports.L_ReplaceBitmapListItem(hList, uIndex, pNewBitmap, pOldBitmap, uStructSize);
  }

  /// <summary>
  /// pXSize and pYSize are int pointers. pResizeData has the same void* type that L_StartResize
  /// writes through ppResizeData.
  /// </summary>
  internal static unsafe int L_Resize(
    byte* pBuffer,
    int nRow,
    int nBitsPerPixel,
    int* pXSize,
    int* pYSize,
    void* pResizeData)
  {
    return Leadtools.Internal.LtKrnExports.L_Resize(pBuffer, nRow, nBitsPerPixel, pXSize, pYSize, pResizeData);
  }

  /// <summary>
  /// The source is the first argument and the destination the second, which is the opposite of
  /// L_CopyBitmap.
  /// </summary>
  internal static unsafe int L_ResizeBitmap(
    _BITMAPHANDLE* pBitmapSrc,
    _BITMAPHANDLE* pDestBitmap,
    uint uFlags)
  {
    return Leadtools.Internal.LtKrnExports.L_ResizeBitmap(pBitmapSrc, pDestBitmap, uFlags);
  }

  /// <summary>
  /// A single bitmap pointer goes through, and the status comes back untested.
  /// </summary>
  internal static unsafe int L_ReverseBitmap(_BITMAPHANDLE* pBitmap)
  {
    return Leadtools.Internal.LtKrnExports.L_ReverseBitmap(pBitmap);
  }

  /// <summary>
  /// nAngle is an int, with no range handling here. crFill is a uint color.
  /// </summary>
  internal static unsafe int L_RotateBitmap(
    _BITMAPHANDLE* pBitmap,
    int nAngle,
    uint uFlags,
    uint crFill)
  {
    return Leadtools.Internal.LtKrnExports.L_RotateBitmap(pBitmap, nAngle, uFlags, crFill);
  }

  /// <summary>
  /// nAngle is forwarded as given.
  /// </summary>
  internal static unsafe int L_RotateBitmapViewPerspective(_BITMAPHANDLE* pBitmap, int nAngle)
  {
    return Leadtools.Internal.LtKrnExports.L_RotateBitmapViewPerspective(pBitmap, nAngle);
  }

  /// <summary>
  /// pData and dwSize are not checked against each other. If pData points to managed memory, it
  /// must stay pinned for as long as the bitmap refers to it, not just for this call.
  /// </summary>
  internal static unsafe int L_SetBitmapDataPointer(
    _BITMAPHANDLE* pBitmap,
    byte* pData,
    uint dwSize)
  {
    return Leadtools.Internal.LtKrnExports.L_SetBitmapDataPointer(pBitmap, pData, dwSize);
  }

  /// <summary>
  /// uIndex is not checked here.
  /// </summary>
  internal static unsafe int L_SetBitmapListItem(
    HBITMAPLIST__* hList,
    uint uIndex,
    _BITMAPHANDLE* pBitmap)
  {
    return Leadtools.Internal.LtKrnExports.L_SetBitmapListItem(hList, uIndex, pBitmap);
  }

  /// <summary>
  /// Casts the export's result to uint*. The cast copies nothing.
  /// </summary>
  internal static unsafe uint* L_SetUserMatchTable(uint* pTable)
  {
    return (uint*) Leadtools.Internal.LtKrnExports.L_SetUserMatchTable(pTable);
  }

  /// <summary>
  /// nWidth and nHeight are signed, and uFlags is forwarded as given.
  /// </summary>
  internal static unsafe int L_SizeBitmap(
    _BITMAPHANDLE* pBitmap,
    int nWidth,
    int nHeight,
    uint uFlags)
  {
    return Leadtools.Internal.LtKrnExports.L_SizeBitmap(pBitmap, nWidth, nHeight, uFlags);
  }

  /// <summary>
  /// Takes L_StartDitheringExt's first three parameters only.
  /// </summary>
  internal static unsafe int L_StartDithering(
    _BITMAPHANDLE* pBitmap,
    tagRGBQUAD* pPalette,
    uint uColors)
  {
    return Leadtools.Internal.LtKrnExports.L_StartDithering(pBitmap, pPalette, uColors);
  }

  /// <summary>
  /// The resize state is written through ppResizeData. L_Resize, L_GetResizedRowCol and
  /// L_StopResize take a void* of the same type.
  /// </summary>
  internal static unsafe int L_StartResize(
    int nOldWidth,
    int nOldHeight,
    int nNewWidth,
    int nNewHeight,
    void** ppResizeData)
  {
    return Leadtools.Internal.LtKrnExports.L_StartResize(nOldWidth, nOldHeight, nNewWidth, nNewHeight, ppResizeData);
  }

  /// <summary>
  /// A single bitmap pointer goes through, and the status comes back untested.
  /// </summary>
  internal static unsafe int L_StopDithering(_BITMAPHANDLE* pBitmap)
  {
    return Leadtools.Internal.LtKrnExports.L_StopDithering(pBitmap);
  }

  /// <summary>
  /// Takes the same void* shape that L_StartResize produces.
  /// </summary>
  internal static unsafe int L_StopResize(void* pResizeData)
  {
    return Leadtools.Internal.LtKrnExports.L_StopResize(pResizeData);
  }

  /// <summary>
  /// Destination comes before source. The uint result is a color, not a status.
  /// </summary>
  internal static unsafe uint L_TranslateBitmapColor(
    _BITMAPHANDLE* pBitmapDst,
    _BITMAPHANDLE* pBitmapSrc,
    uint crColor)
  {
    return Leadtools.Internal.LtKrnExports.L_TranslateBitmapColor(pBitmapDst, pBitmapSrc, crColor);
  }

  /// <summary>
  /// A single bitmap pointer goes through, and the status comes back untested.
  /// </summary>
  internal static unsafe int L_ToggleBitmapCompression(_BITMAPHANDLE* pBitmap)
  {
    return Leadtools.Internal.LtKrnExports.L_ToggleBitmapCompression(pBitmap);
  }

  /// <summary>
  /// Takes signed origin and unsigned size, as L_CopyBitmapRect does.
  /// </summary>
  internal static unsafe int L_TrimBitmap(
    _BITMAPHANDLE* pBitmap,
    int nCol,
    int nRow,
    uint uWidth,
    uint uHeight)
  {
    return Leadtools.Internal.LtKrnExports.L_TrimBitmap(pBitmap, nCol, nRow, uWidth, uHeight);
  }

  /// <summary>
  /// C# char is a 16-bit UTF-16 code unit, so both pointers address UTF-16 text. Any managed string
  /// passed here must stay fixed for the call.
  /// </summary>
  internal static unsafe int L_SetLicenseFile(char* pszLicenseFile, char* pszDeveloperKey)
  {
    return Leadtools.Internal.LtKrnExports.L_SetLicenseFile(pszLicenseFile, pszDeveloperKey);
  }

  /// <summary>
  /// The byte buffer and nSize are not checked against each other. pszDeveloperKey is UTF-16 text,
  /// as in L_SetLicenseFile.
  /// </summary>
  internal static unsafe int L_SetLicenseBuffer(byte* pLicenseBuffer, int nSize, char* pszDeveloperKey)
  {
    return Leadtools.Internal.LtKrnExports.L_SetLicenseBuffer(pLicenseBuffer, nSize, pszDeveloperKey);
  }

  /// <summary>
  /// Takes no arguments and returns an int.
  /// </summary>
  internal static int L_KernelHasExpired() => Leadtools.Internal.LtKrnExports.L_KernelHasExpired();

  /// <summary>
  /// All three parameters are out-pointers to caller ints.
  /// </summary>
  internal static unsafe int L_IntGetExpireDate(int* exp_year, int* exp_month, int* exp_day)
  {
    return Leadtools.Internal.LtKrnExports.L_IntGetExpireDate(exp_year, exp_month, exp_day);
  }

  /// <summary>
  /// A single bitmap pointer goes through, and the status comes back untested.
  /// </summary>
  internal static unsafe int L_FlipBitmapViewPerspective(_BITMAPHANDLE* pBitmap)
  {
    return Leadtools.Internal.LtKrnExports.L_FlipBitmapViewPerspective(pBitmap);
  }

  /// <summary>
  /// Has the same shape as L_FlipBitmapViewPerspective.
  /// </summary>
  internal static unsafe int L_ReverseBitmapViewPerspective(_BITMAPHANDLE* pBitmap)
  {
    return Leadtools.Internal.LtKrnExports.L_ReverseBitmapViewPerspective(pBitmap);
  }

  /// <summary>
  /// pResizeData has the void* type that L_StartResize writes. pBuffer is not checked against
  /// uBytes.
  /// </summary>
  internal static unsafe int L_GetResizedRowCol(
    void* pResizeData,
    byte* pBuffer,
    int nRow,
    int nCol,
    uint uBytes)
  {
    return Leadtools.Internal.LtKrnExports.L_GetResizedRowCol(pResizeData, pBuffer, nRow, nCol, uBytes);
  }
}
