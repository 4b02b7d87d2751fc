/*
 * Pass-through layer in the partial Module1 class that lets managed code call native exports
 * through unsafe pointers. Each static method makes exactly one call and hands back that call's
 * value. Methods from L_StopResizeBitmap through L_AllocHugeMemory call
 * Leadtools.Internal.LtKrnExports, and the rest call Leadtools.Internal.LtDisExports. The methods
 * share no state and set no call order of their own. Where an export takes or returns an untyped
 * pointer, the wrapper casts between void pointers and the typed handle structs, so the typed
 * signature exists only on this side.
 */
using Leadtools;
using Leadtools.Forms;
using Leadtools.Forms.Ocr;
using Leadtools.Forms.DocumentWriters;
using Leadtools.ImageProcessing.Core;

internal partial class Module1
{
	/// <summary>
	/// Every member of this class forwards its arguments unchanged to the native kernel or display
	/// exports and returns the native result as is. Nothing here checks pointers, ranges or status
	/// codes, so each caller owns those checks. Typed pointers are passed as void*, so the compiler
	/// cannot catch a pointer to the wrong structure.
	/// </summary>
	internal static unsafe int L_StopResizeBitmap(void* pResizeData)
	{
		// Only pResizeData crosses, so this call gets no bitmap or rectangle of its own. The
		// caller must pass back the same resize-data pointer it used elsewhere.
		return Leadtools.Internal.LtKrnExports.L_StopResizeBitmap(pResizeData);
	}

	internal static unsafe int L_MoveBitmapListItems(HBITMAPLIST__** phList, HBITMAPLIST__* hList, uint uIndex, uint uCount)
	{
		// A typed pointer converts to void* implicitly, but a pointer-to-pointer does not convert
		// to void** without a cast. So only phList is cast, while hList passes through typed. The
		// caller's HBITMAPLIST__* variable is exposed as untyped storage and must be writable for
		// the call.
		return Leadtools.Internal.LtKrnExports.L_MoveBitmapListItems((void**)phList, hList, uIndex, uCount);
	}

	internal static unsafe int L_ChangeBitmapCompression(_BITMAPHANDLE* pBitmap, int nComp)
	{
		return Leadtools.Internal.LtKrnExports.L_ChangeBitmapCompression(pBitmap, nComp);
	}

	internal static unsafe int L_GetPixelData(_BITMAPHANDLE* pBitmap, void* pData, int nRow, int nCol, uint uBytes)
	{
		// pData is a raw address. If it points into a managed array, the caller must pin it, for
		// example with fixed, for the whole call, because nothing here pins it. The buffer must
		// also cover the uBytes passed with it.
		return Leadtools.Internal.LtKrnExports.L_GetPixelData(pBitmap, pData, nRow, nCol, uBytes);
	}

	internal static unsafe int L_PutPixelData(_BITMAPHANDLE* pBitmap, void* pData, int nRow, int nCol, uint uBytes)
	{
		// Same argument order as L_GetPixelData, with row before column. Because nRow and nCol are
		// both int, swapping them compiles silently.
		return Leadtools.Internal.LtKrnExports.L_PutPixelData(pBitmap, pData, nRow, nCol, uBytes);
	}

	internal static int L_SetDefaultMemoryType(uint uMemory)
	{
		// Takes the value directly, while L_GetDefaultMemoryType reads it back through a uint
		// pointer so the int return stays free.
		return Leadtools.Internal.LtKrnExports.L_SetDefaultMemoryType(uMemory);
	}

	internal static unsafe int L_GetDefaultMemoryType(uint* puMemory)
	{
		return Leadtools.Internal.LtKrnExports.L_GetDefaultMemoryType(puMemory);
	}

	internal static int L_SetMemoryThresholds(int nTiledThreshold, int nMaxConvSize, int nTileSize, int nConvTiles, int nConvBuffers, uint uFlags)
	{
		// Six values go in by value, but L_GetMemoryThresholds reads back only the first five in
		// the same order. uFlags has no read-back counterpart.
		return Leadtools.Internal.LtKrnExports.L_SetMemoryThresholds(nTiledThreshold, nMaxConvSize, nTileSize, nConvTiles, nConvBuffers, uFlags);
	}

	internal static unsafe void L_GetMemoryThresholds(int* pnTiledThreshold, int* pnMaxConvSize, int* pnTileSize, int* pnConvTiles, int* pnConvBuffers)
	{
		// Returns void, so the caller gets no result code. The caller must supply five writable
		// int locations, since each pointer is handed over as is.
		Leadtools.Internal.LtKrnExports.L_GetMemoryThresholds(pnTiledThreshold, pnMaxConvSize, pnTileSize, pnConvTiles, pnConvBuffers);
	}

	internal static unsafe int L_SetBitmapMemoryInfo(_BITMAPHANDLE* pBitmap, uint uMemory, int uTileSize, uint uTotalTiles, uint uConvTiles, uint uMaxTileViews, uint uTileViews, uint uFlags)
	{
		// uTileSize is an int among uint neighbours. L_GetBitmapMemoryInfo mirrors this with int*
		// puTileSize, so both sides of the pair agree on the type.
		return Leadtools.Internal.LtKrnExports.L_SetBitmapMemoryInfo(pBitmap, uMemory, uTileSize, uTotalTiles, uConvTiles, uMaxTileViews, uTileViews, uFlags);
	}

	internal static unsafe int L_GetBitmapMemoryInfo(_BITMAPHANDLE* pBitmap, uint* puMemory, int* puTileSize, uint* puTotalTiles, uint* puConvTiles, uint* puMaxTileViews, uint* puTileViews)
	{
		// The six out pointers match, in order, the six value parameters of L_SetBitmapMemoryInfo
		// that follow pBitmap, leaving out uFlags.
		return Leadtools.Internal.LtKrnExports.L_GetBitmapMemoryInfo(pBitmap, puMemory, puTileSize, puTotalTiles, puConvTiles, puMaxTileViews, puTileViews);
	}

	internal static unsafe int L_SetTempDirectory(char* pszTempDir)
	{
		// C# char is a 16-bit UTF-16 unit, so pszTempDir points at wide characters. A managed
		// string must be pinned with fixed for the duration of the call.
		return Leadtools.Internal.LtKrnExports.L_SetTempDirectory(pszTempDir);
	}

	internal static unsafe int L_GetTempDirectory(char* pszTempDir, uint uSize)
	{
		// uSize travels unchanged beside the buffer. Whatever unit it counts, the storage behind
		// pszTempDir must be at least that large.
		return Leadtools.Internal.LtKrnExports.L_GetTempDirectory(pszTempDir, uSize);
	}

	internal static unsafe int L_SetBitmapPalette(_BITMAPHANDLE* pBitmap, HPALETTE__* hPalette)
	{
		return Leadtools.Internal.LtKrnExports.L_SetBitmapPalette(pBitmap, hPalette);
	}

	internal static unsafe int L_ScrambleBitmap(_BITMAPHANDLE* pBitmap, int nColStart, int nRowStart, int nWidth, int nHeight, uint uKey, uint uFlags)
	{
		return Leadtools.Internal.LtKrnExports.L_ScrambleBitmap(pBitmap, nColStart, nRowStart, nWidth, nHeight, uKey, uFlags);
	}

	internal static unsafe int L_SetOverlayBitmap(_BITMAPHANDLE* pBitmap, int nIndex, _BITMAPHANDLE* pOverlayBitmap, uint uFlags)
	{
		// The setter takes no structure size, so the overlay handle goes in with only an index and
		// flags.
		return Leadtools.Internal.LtKrnExports.L_SetOverlayBitmap(pBitmap, nIndex, pOverlayBitmap, uFlags);
	}

	internal static unsafe int L_GetOverlayBitmap(_BITMAPHANDLE* pBitmap, int nIndex, _BITMAPHANDLE* pOverlayBitmap, uint uStructSize, uint uFlags)
	{
		// Unlike L_SetOverlayBitmap, the getter carries uStructSize just before uFlags. The
		// wrapper does not compute it, so the caller must put a size value there, not a flag.
		return Leadtools.Internal.LtKrnExports.L_GetOverlayBitmap(pBitmap, nIndex, pOverlayBitmap, uStructSize, uFlags);
	}

	internal static unsafe int L_SetOverlayAttributes(_BITMAPHANDLE* pBitmap, int nIndex, _OVERLAYATTRIBUTES* pOverlayAttributes, uint uFlags)
	{
		// pOverlayAttributes is read through a typed pointer. The caller must keep the structure
		// alive and unmoved until the call returns.
		return Leadtools.Internal.LtKrnExports.L_SetOverlayAttributes(pBitmap, nIndex, pOverlayAttributes, uFlags);
	}

	internal static unsafe int L_GetOverlayAttributes(_BITMAPHANDLE* pBitmap, int nIndex, _OVERLAYATTRIBUTES* pOverlayAttributes, uint uStructSize, uint uFlags)
	{
		// Mirrors L_GetOverlayBitmap: only the getter adds uStructSize, placed before uFlags.
		return Leadtools.Internal.LtKrnExports.L_GetOverlayAttributes(pBitmap, nIndex, pOverlayAttributes, uStructSize, uFlags);
	}

	internal static unsafe int L_UpdateBitmapOverlayBits(_BITMAPHANDLE* pBitmap, int nIndex, uint uFlags)
	{
		return Leadtools.Internal.LtKrnExports.L_UpdateBitmapOverlayBits(pBitmap, nIndex, uFlags);
	}

	internal static unsafe int L_GetOverlayCount(_BITMAPHANDLE* pBitmap, uint* puCount, uint uFlags)
	{
		// The count comes back through puCount, which must point at writable uint storage.
		return Leadtools.Internal.LtKrnExports.L_GetOverlayCount(pBitmap, puCount, uFlags);
	}

	internal static unsafe HDC__* L_CreateLeadDC(_BITMAPHANDLE* pBitmap)
	{
		// The untyped result is reinterpreted as HDC__* without a check. A null result stays null
		// after the cast, so callers can test the returned pointer directly. L_DeleteLeadDC takes
		// the same HDC__* type back.
		return (HDC__*)Leadtools.Internal.LtKrnExports.L_CreateLeadDC(pBitmap);
	}

	internal static unsafe int L_DeleteLeadDC(HDC__* hDC)
	{
		return Leadtools.Internal.LtKrnExports.L_DeleteLeadDC(hDC);
	}

	internal static unsafe int L_GetBitmapAlpha(_BITMAPHANDLE* pBitmap, _BITMAPHANDLE* pAlpha, uint uStructSize)
	{
		// Only the getter of this alpha pair carries uStructSize, the same pattern as the overlay
		// getters.
		return Leadtools.Internal.LtKrnExports.L_GetBitmapAlpha(pBitmap, pAlpha, uStructSize);
	}

	internal static unsafe int L_SetBitmapAlpha(_BITMAPHANDLE* pBitmap, _BITMAPHANDLE* pAlpha)
	{
		return Leadtools.Internal.LtKrnExports.L_SetBitmapAlpha(pBitmap, pAlpha);
	}

	internal static unsafe int L_SetBitmapAlphaValues(_BITMAPHANDLE* pBitmap, ushort uAlpha)
	{
		// uAlpha is a ushort, so the type itself limits the value to 0 through 65535.
		return Leadtools.Internal.LtKrnExports.L_SetBitmapAlphaValues(pBitmap, uAlpha);
	}

	internal static unsafe int L_ShearBitmap(_BITMAPHANDLE* pBitmap, int nAngle, int fHorizontal, uint crFill)
	{
		return Leadtools.Internal.LtKrnExports.L_ShearBitmap(pBitmap, nAngle, fHorizontal, crFill);
	}

	internal static int L_HasExpired()
	{
		return Leadtools.Internal.LtKrnExports.L_HasExpired();
	}

	internal static unsafe char* L_SkipPath(char* path)
	{
		// The returned char* comes straight from the export. This wrapper neither copies nor frees
		// it, so its lifetime and ownership are whatever the native side sets.
		return Leadtools.Internal.LtKrnExports.L_SkipPath(path);
	}

	internal static unsafe int L_IsMissingFile(char* apiDllName)
	{
		// apiDllName is a UTF-16 pointer. A managed string must be pinned for the call.
		return Leadtools.Internal.LtKrnExports.L_IsMissingFile(apiDllName);
	}

	internal static unsafe int L_CombineBitmapKrn(_BITMAPHANDLE* pBitmapDst, int nXDst, int nYDst, int nWidth, int nHeight, _BITMAPHANDLE* pBitmapSrc, int nXSrc, int nYSrc, uint uFlags)
	{
		// Destination bitmap and rectangle come first, then the source bitmap and its origin. No
		// separate source width or height is passed.
		return Leadtools.Internal.LtKrnExports.L_CombineBitmapKrn(pBitmapDst, nXDst, nYDst, nWidth, nHeight, pBitmapSrc, nXSrc, nYSrc, uFlags);
	}

	internal static unsafe int L_IntGetMinMaxValGray(_BITMAPHANDLE* pBitmap, long* pMinVal, long* pMaxVal)
	{
		// C# long is 64 bits, so pMinVal and pMaxVal must each point at 8-byte storage.
		return Leadtools.Internal.LtKrnExports.L_IntGetMinMaxValGray(pBitmap, pMinVal, pMaxVal);
	}

	internal static int L_IntCheckShutdown()
	{
		return Leadtools.Internal.LtKrnExports.L_IntCheckShutdown();
	}

	internal static void L_IntShutdown2(uint uType)
	{
		// Returns void, so nothing about the outcome reaches the caller.
		Leadtools.Internal.LtKrnExports.L_IntShutdown2(uType);
		return;
	}

	internal static unsafe tagHugeMemoryHandle* L_AllocHugeMemory(uint uSize)
	{
		// uSize is a uint, so no request above 4,294,967,295 can be expressed. The result is cast
		// to tagHugeMemoryHandle*, and a null result passes through unchanged.
		return (tagHugeMemoryHandle*)Leadtools.Internal.LtKrnExports.L_AllocHugeMemory(uSize);
	}

	internal static unsafe int L_CopyMetaBitmap(_METABITMAP* pDst, _METABITMAP* pSrc)
	{
		// Destination precedes source. Both are _METABITMAP*, so swapped arguments compile.
		return Leadtools.Internal.LtDisExports.L_CopyMetaBitmap(pDst, pSrc);
	}

	internal static unsafe HMETAFILE__* L_CopyMetafile(HMETAFILE__* hwmf, int bEMF)
	{
		// bEMF is an int, not a bool, so it crosses without marshalling conversion. The returned
		// pointer is cast to HMETAFILE__*, and null stays null.
		return (HMETAFILE__*)Leadtools.Internal.LtDisExports.L_CopyMetafile(hwmf, bEMF);
	}

	internal static unsafe void L_DeleteMetaBitmap(_METABITMAP* pMetaBitmap)
	{
		Leadtools.Internal.LtDisExports.L_DeleteMetaBitmap(pMetaBitmap);
		return;
	}

	internal static unsafe int L_GetMetafileInfo(HMETAFILE__* hMetafile, _METABITMAP* pMetaBitmap)
	{
		return Leadtools.Internal.LtDisExports.L_GetMetafileInfo(hMetafile, pMetaBitmap);
	}

	internal static unsafe int L_PaintMetaBitmap(HDC__* hDC, _METABITMAP* pMetaBitmap, tagRECT* lprc)
	{
		return Leadtools.Internal.LtDisExports.L_PaintMetaBitmap(hDC, pMetaBitmap, lprc);
	}

	internal static unsafe int L_AllocateMetaBitmapBits(_METABITMAP* pMetaBitmap, void** ppMetaBits, uint* pdwMetaBitsSize)
	{
		// ppMetaBits is a pointer to the caller's own pointer, and pdwMetaBitsSize points to a
		// uint. Each needs writable storage for the call.
		return Leadtools.Internal.LtDisExports.L_AllocateMetaBitmapBits(pMetaBitmap, ppMetaBits, pdwMetaBitsSize);
	}

	internal static unsafe int L_LoadMetaBitmap(char* pFile, _METABITMAP* pMetaBitmap)
	{
		return Leadtools.Internal.LtDisExports.L_LoadMetaBitmap(pFile, pMetaBitmap);
	}

	internal static unsafe int L_ParseMetaBits(byte* pData, uint dwSize, _METABITMAP* pMetaBitmap, int bLoad)
	{
		return Leadtools.Internal.LtDisExports.L_ParseMetaBits(pData, dwSize, pMetaBitmap, bLoad);
	}

	internal static unsafe void* L_CopyLeadRgnPtr(void* pRgn, int* pnRet)
	{
		// Unlike most wrappers here, the return value is a pointer. Any result code comes through
		// pnRet, which must point at writable int storage.
		return Leadtools.Internal.LtDisExports.L_CopyLeadRgnPtr(pRgn, pnRet);
	}

	internal static unsafe int L_CopyBitmapRgn(_BITMAPHANDLE* pBitmapDst, _BITMAPHANDLE* pBitmapSrc, int nXOffset, int nYOffset)
	{
		return Leadtools.Internal.LtDisExports.L_CopyBitmapRgn(pBitmapDst, pBitmapSrc, nXOffset, nYOffset);
	}

	internal static unsafe int L_IntRotateBitmapRgn(_BITMAPHANDLE* pBitmap, int nOldWidth, int nOldHeight, int nAngle)
	{
		return Leadtools.Internal.LtDisExports.L_IntRotateBitmapRgn(pBitmap, nOldWidth, nOldHeight, nAngle);
	}

	internal static unsafe int L_FlipBitmapRgn(_BITMAPHANDLE* pBitmap)
	{
		return Leadtools.Internal.LtDisExports.L_FlipBitmapRgn(pBitmap);
	}

	internal static unsafe int L_ReverseBitmapRgn(_BITMAPHANDLE* pBitmap)
	{
		return Leadtools.Internal.LtDisExports.L_ReverseBitmapRgn(pBitmap);
	}

	internal static unsafe int L_SizeBitmapRgn(_BITMAPHANDLE* pBitmap, int nWidth, int nHeight)
	{
		return Leadtools.Internal.LtDisExports.L_SizeBitmapRgn(pBitmap, nWidth, nHeight);
	}

	internal static unsafe int L_CopyLeadRgn(_LEADRGN** ppRgnOut, _LEADRGN* pRgn)
	{
		// Same cast pattern as L_MoveBitmapListItems: the out handle ppRgnOut is cast to void**,
		// while pRgn converts implicitly.
		return Leadtools.Internal.LtDisExports.L_CopyLeadRgn((void**)ppRgnOut, pRgn);
	}

	internal static unsafe int L_ConvertHandleToRgn(HRGN__* hRgn, _LEADRGN** ppRgn, int bNoClip)
	{
		// Takes an HRGN__* by value and hands back the region form through ppRgn, cast to void**.
		// bNoClip is forwarded as an int.
		return Leadtools.Internal.LtDisExports.L_ConvertHandleToRgn(hRgn, (void**)ppRgn, bNoClip);
	}

	internal static unsafe int L_SetBitmapRgn(_BITMAPHANDLE* pBitmap, _RGNXFORM* pXForm, _LEADRGN* pRgn, uint uCombineMode)
	{
		// pXForm and pRgn are separate pointers. The caller must keep both valid for the call, and
		// uCombineMode goes through as a plain uint.
		return Leadtools.Internal.LtDisExports.L_SetBitmapRgn(pBitmap, pXForm, pRgn, uCombineMode);
	}

	internal static unsafe int L_OffsetLeadRgn(_LEADRGN* pRgn, int dx, int dy)
	{
		return Leadtools.Internal.LtDisExports.L_OffsetLeadRgn(pRgn, dx, dy);
	}

	internal static unsafe int L_IntShearBitmapRgn(_BITMAPHANDLE* pBitmap, int nAngle)
	{
		return Leadtools.Internal.LtDisExports.L_IntShearBitmapRgn(pBitmap, nAngle);
	}

	internal static unsafe int L_IntSetBitmapRgnColor(_BITMAPHANDLE* pBitmap, uint crColor, uint uCombineMode)
	{
		return Leadtools.Internal.LtDisExports.L_IntSetBitmapRgnColor(pBitmap, crColor, uCombineMode);
	}

	internal static unsafe int L_IntSetBitmapRgnMagicWand(_BITMAPHANDLE* pBitmap, int x, int y, uint crBorderColor, uint crLowerTolerance, uint crUpperTolerance, uint uCombineMode, int bBorderValid)
	{
		return Leadtools.Internal.LtDisExports.L_IntSetBitmapRgnMagicWand(pBitmap, x, y, crBorderColor, crLowerTolerance, crUpperTolerance, uCombineMode, bBorderValid);
	}

	internal static unsafe int L_IntSetBitmapRgnRect(_BITMAPHANDLE* pBitmap, _RGNXFORM* pXForm, tagRECT* pRect, uint uCombineMode)
	{
		// Same slots as L_SetBitmapRgn, except that a tagRECT* takes the place of the region
		// pointer.
		return Leadtools.Internal.LtDisExports.L_IntSetBitmapRgnRect(pBitmap, pXForm, pRect, uCombineMode);
	}

	internal static unsafe int L_FlipLeadRgn(_LEADRGN* pRgn, int nHeight)
	{
		return Leadtools.Internal.LtDisExports.L_FlipLeadRgn(pRgn, nHeight);
	}

	internal static unsafe int L_RotateLeadRgn(_LEADRGN* pRgn, int nSrcWidth, int nSrcHeight, int nDestWidth, int nDestHeight, int nAngle)
	{
		// Source and destination sizes are both passed, so a caller cannot give only one pair of
		// dimensions and rely on a default.
		return Leadtools.Internal.LtDisExports.L_RotateLeadRgn(pRgn, nSrcWidth, nSrcHeight, nDestWidth, nDestHeight, nAngle);
	}

	internal static unsafe int L_FrameBitmapRgn2(HDC__* hDC, HRGN__* hRgn, tagRECT* prcRgnBox, uint uType)
	{
		return Leadtools.Internal.LtDisExports.L_FrameBitmapRgn2(hDC, hRgn, prcRgnBox, uType);
	}

	internal static unsafe void L_GetDitherFlags(HDC__* hDC, _BITMAPHANDLE* pBitmap, int* pBitsPixel, int* pFlags)
	{
		// Returns void. pBitsPixel and pFlags are the only way values come back, so both must
		// point at writable int storage.
		Leadtools.Internal.LtDisExports.L_GetDitherFlags(hDC, pBitmap, pBitsPixel, pFlags);
		return;
	}

	internal static unsafe int L_IntGetBitmapRgnHandle(_BITMAPHANDLE* pBitmap, _RGNXFORM* pXForm, HRGN__** phRgn, int* pfCopy)
	{
		// The region handle comes back through phRgn, cast to void**, with a companion int through
		// pfCopy. L_GetResizedRgnHandle uses the same pair.
		return Leadtools.Internal.LtDisExports.L_IntGetBitmapRgnHandle(pBitmap, pXForm, (void**)phRgn, pfCopy);
	}

	internal static unsafe HMETAFILE__* L_ConvertToMetafile(_BITMAPHANDLE* pBitmap, int bEnhanced)
	{
		return (HMETAFILE__*)Leadtools.Internal.LtDisExports.L_ConvertToMetafile(pBitmap, bEnhanced);
	}

	internal static unsafe int L_ConvertFromMetafile(_BITMAPHANDLE* pBitmap, uint uStructSize, HMETAFILE__* hWmf, uint uWidth, uint uHeight)
	{
		// The parameter list is identical to L_ChangeFromMetafile, so calling the wrong one of the
		// pair compiles unnoticed. uStructSize sits between pBitmap and hWmf.
		return Leadtools.Internal.LtDisExports.L_ConvertFromMetafile(pBitmap, uStructSize, hWmf, uWidth, uHeight);
	}

	internal static unsafe HMETAFILE__* L_ChangeToMetafile(_BITMAPHANDLE* pBitmap, int bEnhanced)
	{
		// Same signature as L_ConvertToMetafile, and the result is likewise cast to HMETAFILE__*
		// with no null check.
		return (HMETAFILE__*)Leadtools.Internal.LtDisExports.L_ChangeToMetafile(pBitmap, bEnhanced);
	}

	internal static unsafe int L_ChangeFromMetafile(_BITMAPHANDLE* pBitmap, uint uStructSize, HMETAFILE__* hWmf, uint uWidth, uint uHeight)
	{
		return Leadtools.Internal.LtDisExports.L_ChangeFromMetafile(pBitmap, uStructSize, hWmf, uWidth, uHeight);
	}

	internal static unsafe int L_GetResizedRgnHandle(_BITMAPHANDLE* pBitmap, tagRECT* pSrc, tagRECT* pDst, HRGN__** phRgn, int* pfCopy)
	{
		return Leadtools.Internal.LtDisExports.L_GetResizedRgnHandle(pBitmap, pSrc, pDst, (void**)phRgn, pfCopy);
	}

	internal static unsafe int L_DIBToLead(_BITMAPHANDLE* pBitmap, uint uStructSize, void* hDIB)
	{
		// hDIB is a void*, so any pointer converts to it implicitly.
		return Leadtools.Internal.LtDisExports.L_DIBToLead(pBitmap, uStructSize, hDIB);
	}

	internal static unsafe int L_CheckPaintCallbackData(_PAINTCALLBACKDATA* pSrcCallbackData, _PAINTCALLBACKDATA* pDstCallbackData, _BITMAPHANDLE* pBitmap, tagRECT* prcDestClip)
	{
		// Source and destination callback data have the same type. Their order, source first, is
		// the only guard against a mix-up.
		return Leadtools.Internal.LtDisExports.L_CheckPaintCallbackData(pSrcCallbackData, pDstCallbackData, pBitmap, prcDestClip);
	}

	internal static unsafe int L_AppendPlayback(HPLAYBACK__* hPlayback, _BITMAPHANDLE* pBitmap)
	{
		return Leadtools.Internal.LtDisExports.L_AppendPlayback(hPlayback, pBitmap);
	}

	internal static unsafe int L_CancelPlaybackWait(HPLAYBACK__* hPlayback)
	{
		return Leadtools.Internal.LtDisExports.L_CancelPlaybackWait(hPlayback);
	}

	internal static unsafe int L_ChangeFromDDB(HDC__* hDC, _BITMAPHANDLE* pBitmap, uint uStructSize, HBITMAP__* hBitmap, HPALETTE__* hPalette)
	{
		// Same parameter list as L_ConvertFromDDB. The caller picks between the two by name alone.
		return Leadtools.Internal.LtDisExports.L_ChangeFromDDB(hDC, pBitmap, uStructSize, hBitmap, hPalette);
	}

	internal static unsafe HBITMAP__* L_ChangeToDDB(HDC__* hDC, _BITMAPHANDLE* pBitmap)
	{
		// The result is cast to HBITMAP__*, the same way L_ConvertToDDB casts its result.
		return (HBITMAP__*)Leadtools.Internal.LtDisExports.L_ChangeToDDB(hDC, pBitmap);
	}

	internal static unsafe int L_ClearPlaybackUpdateRect(HPLAYBACK__* hPlayback)
	{
		return Leadtools.Internal.LtDisExports.L_ClearPlaybackUpdateRect(hPlayback);
	}

	internal static int L_ClipboardReady()
	{
		return Leadtools.Internal.LtDisExports.L_ClipboardReady();
	}

	internal static unsafe int L_ConvertColorSpace(byte* pBufferSrc, byte* pBufferDst, int nWidth, int nFormatSrc, int nFormatDst)
	{
		// Only a width is passed, with no height or stride. Both buffers are raw byte pointers
		// that must stay pinned for the call.
		return Leadtools.Internal.LtDisExports.L_ConvertColorSpace(pBufferSrc, pBufferDst, nWidth, nFormatSrc, nFormatDst);
	}

	internal static unsafe int L_ConvertFromDDB(HDC__* hDC, _BITMAPHANDLE* pBitmap, uint uStructSize, HBITMAP__* hBitmap, HPALETTE__* hPalette)
	{
		return Leadtools.Internal.LtDisExports.L_ConvertFromDDB(hDC, pBitmap, uStructSize, hBitmap, hPalette);
	}

	internal static unsafe HBITMAP__* L_ConvertToDDB(HDC__* hDC, _BITMAPHANDLE* pBitmap)
	{
		return (HBITMAP__*)Leadtools.Internal.LtDisExports.L_ConvertToDDB(hDC, pBitmap);
	}

	internal static unsafe int L_CopyFromClipboard(HWND__* hWnd, _BITMAPHANDLE* pBitmap, uint uStructSize)
	{
		// The third slot is uStructSize here but uFlags in L_CopyToClipboard. Both are uint, so
		// mixing them up compiles.
		return Leadtools.Internal.LtDisExports.L_CopyFromClipboard(hWnd, pBitmap, uStructSize);
	}

	internal static unsafe int L_CopyToClipboard(HWND__* hWnd, _BITMAPHANDLE* pBitmap, uint uFlags)
	{
		return Leadtools.Internal.LtDisExports.L_CopyToClipboard(hWnd, pBitmap, uFlags);
	}

	internal static unsafe HPALETTE__* L_CreatePaintPalette(HDC__* hDC, _BITMAPHANDLE* pBitmap)
	{
		return (HPALETTE__*)Leadtools.Internal.LtDisExports.L_CreatePaintPalette(hDC, pBitmap);
	}

	internal static unsafe int L_CreatePlayback(HPLAYBACK__** phPlayback, _BITMAPHANDLE* pBitmap, HBITMAPLIST__* hList)
	{
		// phPlayback is cast to void**, and L_DestroyPlayback hands a list handle back the same
		// way through phList.
		return Leadtools.Internal.LtDisExports.L_CreatePlayback((void**)phPlayback, pBitmap, hList);
	}

	internal static unsafe int L_DestroyPlayback(HPLAYBACK__* hPlayback, HBITMAPLIST__** phList)
	{
		return Leadtools.Internal.LtDisExports.L_DestroyPlayback(hPlayback, (void**)phList);
	}

	internal static uint L_GetDisplayMode()
	{
		// Returns uint rather than the int used by most wrappers here, as does L_SetDisplayMode.
		return Leadtools.Internal.LtDisExports.L_GetDisplayMode();
	}

	internal static unsafe int L_GetPaintContrast(_BITMAPHANDLE* pBitmap)
	{
		return Leadtools.Internal.LtDisExports.L_GetPaintContrast(pBitmap);
	}

	internal static unsafe uint L_GetPaintGamma(_BITMAPHANDLE* pBitmap)
	{
		// Gamma is a uint in both the getter and L_SetPaintGamma, while contrast and intensity use
		// int.
		return Leadtools.Internal.LtDisExports.L_GetPaintGamma(pBitmap);
	}

	internal static unsafe int L_GetPaintIntensity(_BITMAPHANDLE* pBitmap)
	{
		return Leadtools.Internal.LtDisExports.L_GetPaintIntensity(pBitmap);
	}

	internal static unsafe int L_GetPlaybackDelay(HPLAYBACK__* hPlayback, uint* puDelay)
	{
		return Leadtools.Internal.LtDisExports.L_GetPlaybackDelay(hPlayback, puDelay);
	}

	internal static unsafe int L_GetPlaybackIndex(HPLAYBACK__* hPlayback, int* pnIndex)
	{
		return Leadtools.Internal.LtDisExports.L_GetPlaybackIndex(hPlayback, pnIndex);
	}

	internal static unsafe int L_GetPlaybackState(HPLAYBACK__* hPlayback, uint* puState)
	{
		return Leadtools.Internal.LtDisExports.L_GetPlaybackState(hPlayback, puState);
	}

	internal static unsafe int L_GetPlaybackUpdateRect(HPLAYBACK__* hPlayback, tagRECT* prcUpdate, int fClear)
	{
		// fClear is an int forwarded beside the tagRECT pointer, which must point at writable
		// storage.
		return Leadtools.Internal.LtDisExports.L_GetPlaybackUpdateRect(hPlayback, prcUpdate, fClear);
	}

	internal static unsafe int L_PaintDC(HDC__* hDC, _BITMAPHANDLE* pBitmap, tagRECT* pSrc, tagRECT* pClipSrc, tagRECT* pDst, tagRECT* pClipDst, uint uROP3)
	{
		// Four separate tagRECT pointers go through, and each must be valid or null as the export
		// allows. uROP3 is a raw uint.
		return Leadtools.Internal.LtDisExports.L_PaintDC(hDC, pBitmap, pSrc, pClipSrc, pDst, pClipDst, uROP3);
	}

	internal static unsafe int L_PaintDCBuffer(HDC__* hDC, _BITMAPHANDLE* pBitmap, tagRECT* pSrc, tagRECT* pClipSrc, tagRECT* pDst, tagRECT* pClipDst, uint uROP3, byte* pBuffer, int nRow, int nCount)
	{
		// Adds a row buffer, a start row and a row count to the L_PaintDC arguments. pBuffer must
		// stay pinned for the call.
		return Leadtools.Internal.LtDisExports.L_PaintDCBuffer(hDC, pBitmap, pSrc, pClipSrc, pDst, pClipDst, uROP3, pBuffer, nRow, nCount);
	}

	internal static unsafe int L_PaintDCOverlayCallback(_PAINTCALLBACKDATA* pCallbackData, _BITMAPHANDLE* pBitmap, int nIndex, tagRECT* pSrc, tagRECT* pClipSrc, tagRECT* pDst, tagRECT* pClipDst, uint uROP3)
	{
		// Same as the callback paint wrappers, with an overlay index nIndex after pBitmap.
		return Leadtools.Internal.LtDisExports.L_PaintDCOverlayCallback(pCallbackData, pBitmap, nIndex, pSrc, pClipSrc, pDst, pClipDst, uROP3);
	}

	internal static unsafe int L_PaintDCBufferCallback(_PAINTCALLBACKDATA* pCallbackData, _BITMAPHANDLE* pBitmap, tagRECT* pSrc, tagRECT* pSrcClip, tagRECT* pDest, tagRECT* pDestClip, uint uROP3, byte* pBuffer, int nBufferRow, int nNumRows)
	{
		return Leadtools.Internal.LtDisExports.L_PaintDCBufferCallback(pCallbackData, pBitmap, pSrc, pSrcClip, pDest, pDestClip, uROP3, pBuffer, nBufferRow, nNumRows);
	}

	internal static unsafe int L_PaintDCCallback(_PAINTCALLBACKDATA* pCallbackData, _BITMAPHANDLE* pBitmap, tagRECT* pSrc, tagRECT* pSrcClip, tagRECT* pDest, tagRECT* pDestClip, uint uROP3)
	{
		return Leadtools.Internal.LtDisExports.L_PaintDCCallback(pCallbackData, pBitmap, pSrc, pSrcClip, pDest, pDestClip, uROP3);
	}

	internal static unsafe int L_PaintRgnDCCallback(_PAINTCALLBACKDATA* pCallbackData, _BITMAPHANDLE* pBitmap, tagRECT* pSrc, tagRECT* pClipSrc, tagRECT* pDst, tagRECT* pClipDst, uint uROP3)
	{
		return Leadtools.Internal.LtDisExports.L_PaintRgnDCCallback(pCallbackData, pBitmap, pSrc, pClipSrc, pDst, pClipDst, uROP3);
	}

	internal static unsafe int L_PaintRgnDCBufferCallback(_PAINTCALLBACKDATA* pCallbackData, _BITMAPHANDLE* pBitmap, tagRECT* pSrc, tagRECT* pClipSrc, tagRECT* pDst, tagRECT* pClipDst, uint uROP3, byte* pBuffer, int nRow, int nCount)
	{
		// Region variant of L_PaintDCBufferCallback, with the same argument order.
		return Leadtools.Internal.LtDisExports.L_PaintRgnDCBufferCallback(pCallbackData, pBitmap, pSrc, pClipSrc, pDst, pClipDst, uROP3, pBuffer, nRow, nCount);
	}

	internal static unsafe int L_ProcessPlayback(HPLAYBACK__* hPlayback, uint* puState)
	{
		// State comes back through puState, the same out pattern as L_GetPlaybackState.
		return Leadtools.Internal.LtDisExports.L_ProcessPlayback(hPlayback, puState);
	}

	internal static uint L_SetDisplayMode(uint uFlagPos, uint uFlagSet)
	{
		// Takes a position mask and a set mask as separate uints and returns a uint.
		return Leadtools.Internal.LtDisExports.L_SetDisplayMode(uFlagPos, uFlagSet);
	}

	internal static unsafe int L_SetPaintContrast(_BITMAPHANDLE* pBitmap, int nValue)
	{
		return Leadtools.Internal.LtDisExports.L_SetPaintContrast(pBitmap, nValue);
	}

	internal static unsafe int L_SetPaintGamma(_BITMAPHANDLE* pBitmap, uint uValue)
	{
		return Leadtools.Internal.LtDisExports.L_SetPaintGamma(pBitmap, uValue);
	}

	internal static unsafe int L_SetPaintIntensity(_BITMAPHANDLE* pBitmap, int nValue)
	{
		return Leadtools.Internal.LtDisExports.L_SetPaintIntensity(pBitmap, nValue);
	}

	internal static unsafe int L_SetPlaybackIndex(HPLAYBACK__* hPlayback, int nIndex)
	{
		return Leadtools.Internal.LtDisExports.L_SetPlaybackIndex(hPlayback, nIndex);
	}

	internal static unsafe int L_UnderlayBitmap(_BITMAPHANDLE* pBitmapDst, _BITMAPHANDLE* pUnderlay, uint uFlags)
	{
		return Leadtools.Internal.LtDisExports.L_UnderlayBitmap(pBitmapDst, pUnderlay, uFlags);
	}

	internal static unsafe int L_ValidatePlaybackLines(HPLAYBACK__* hPlayback, int nRow, int nLines)
	{
		return Leadtools.Internal.LtDisExports.L_ValidatePlaybackLines(hPlayback, nRow, nLines);
	}

	internal static unsafe int L_WindowLevel(_BITMAPHANDLE* pBitmap, int nLowBit, int nHighBit, tagRGBQUAD* pLUT, uint ulLUTLength, uint uFlags)
	{
		// ulLUTLength travels with pLUT unchanged. The caller must keep the two consistent.
		return Leadtools.Internal.LtDisExports.L_WindowLevel(pBitmap, nLowBit, nHighBit, pLUT, ulLUTLength, uFlags);
	}

	internal static unsafe int L_WindowLevelExt(_BITMAPHANDLE* pBitmap, int nLowBit, int nHighBit, tagL_RGBQUAD16* pLUT, uint ulLUTLength, uint uFlags)
	{
		// Same as L_WindowLevel, except that each LUT entry is a tagL_RGBQUAD16 instead of a
		// tagRGBQUAD.
		return Leadtools.Internal.LtDisExports.L_WindowLevelExt(pBitmap, nLowBit, nHighBit, pLUT, ulLUTLength, uFlags);
	}
}
