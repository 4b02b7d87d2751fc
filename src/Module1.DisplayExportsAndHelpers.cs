internal partial class Module1
    {

        /// <summary>
        /// Each wrapper here only passes typed pointers as void* on to LtDisExports,
        /// returning its result unchanged; no argument is checked on this side.
        /// </summary>
        internal unsafe static int L_WindowLevelFillLUT(tagRGBQUAD* pLUT, uint ulLUTLen, uint crStart, uint crEnd, int nLow, int nHigh, uint uLowBit, uint uHighBit, int nMinValue, int nMaxValue, int nFactor, uint uFlags)
        {
            // No check ties pLUT to ulLUTLen here; the table and length the caller supplies reach
            // the export exactly as given, and the int status comes back untouched.
            return Leadtools.Internal.LtDisExports.L_WindowLevelFillLUT(pLUT, ulLUTLen, crStart, crEnd, nLow, nHigh, uLowBit, uHighBit, nMinValue, nMaxValue, nFactor, uFlags);
        }

        internal unsafe static int L_WindowLevelFillLUT2(tagRGBQUAD* pLUT, uint ulLUTLen, uint crStart, uint crEnd, int nLow, int nHigh, uint uLowBit, uint uHighBit, int nMinValue, int nMaxValue, int nFactor, uint uFlags)
        {
            // Same parameter list and order as L_WindowLevelFillLUT, so a call site can switch
            // between the two without changing its arguments.
            return Leadtools.Internal.LtDisExports.L_WindowLevelFillLUT2(pLUT, ulLUTLen, crStart, crEnd, nLow, nHigh, uLowBit, uHighBit, nMinValue, nMaxValue, nFactor, uFlags);
        }

        internal unsafe static int L_WindowLevelFillLUTExt(tagL_RGBQUAD16* pLUT, uint ulLUTLen, tagL_RGBQUAD16 crStart, tagL_RGBQUAD16 crEnd, int nLow, int nHigh, uint uLowBit, uint uHighBit, int nMinValue, int nMaxValue, int nFactor, uint uFlags)
        {
            // Unlike the two variants above, crStart and crEnd are tagL_RGBQUAD16 structures
            // passed by value rather than packed uint colors, and the table holds tagL_RGBQUAD16
            // entries.
            return Leadtools.Internal.LtDisExports.L_WindowLevelFillLUTExt(pLUT, ulLUTLen, crStart, crEnd, nLow, nHigh, uLowBit, uHighBit, nMinValue, nMaxValue, nFactor, uFlags);
        }

        internal unsafe static int L_GetBitmapClipSegments(_BITMAPHANDLE* pBitmap, int nRow, uint* pSegmentBuffer, uint* puSegmentCount)
        {
            // No buffer length travels with pSegmentBuffer, and puSegmentCount is passed through
            // as a raw pointer for the export to use.
            return Leadtools.Internal.LtDisExports.L_GetBitmapClipSegments(pBitmap, nRow, pSegmentBuffer, puSegmentCount);
        }

        internal unsafe static int L_GetBitmapClipSegmentsMax(_BITMAPHANDLE* pBitmap, uint* puMaxSegments)
        {
            return Leadtools.Internal.LtDisExports.L_GetBitmapClipSegmentsMax(pBitmap, puMaxSegments);
        }

        internal unsafe static HDC__* L_PrintBitmap(HDC__* hDC, _BITMAPHANDLE* pBitmap, int nX, int nY, int nWidth, int nHeight, int fEndDoc)
        {
            // The export's result is recast to HDC__* with no null test, so a null return reaches
            // the caller as a null device context.
            return (HDC__*)Leadtools.Internal.LtDisExports.L_PrintBitmap(hDC, pBitmap, nX, nY, nWidth, nHeight, fEndDoc);
        }

        internal unsafe static HDC__* L_PrintBitmapFast(HDC__* hDC, _BITMAPHANDLE* pBitmap, int nX, int nY, int nWidth, int nHeight, int fEndDoc)
        {
            // Same arguments and return handling as L_PrintBitmap; only the export called differs.
            return (HDC__*)Leadtools.Internal.LtDisExports.L_PrintBitmapFast(hDC, pBitmap, nX, nY, nWidth, nHeight, fEndDoc);
        }

        internal unsafe static int L_ScreenCaptureBitmap(HDC__* hDC, _BITMAPHANDLE* pBitmap, uint uStructSize, tagRECT* pRect)
        {
            // uStructSize is forwarded beside pBitmap as the caller states it; no sizeof
            // comparison is made on this side.
            return Leadtools.Internal.LtDisExports.L_ScreenCaptureBitmap(hDC, pBitmap, uStructSize, pRect);
        }

        internal unsafe static int L_BitmapHasRgn(_BITMAPHANDLE* pBitmap)
        {
            return Leadtools.Internal.LtDisExports.L_BitmapHasRgn(pBitmap);
        }

        internal unsafe static int L_CreateMaskFromBitmapRgn(_BITMAPHANDLE* pBitmap, _BITMAPHANDLE* pMask, uint uStructSize)
        {
            return Leadtools.Internal.LtDisExports.L_CreateMaskFromBitmapRgn(pBitmap, pMask, uStructSize);
        }

        internal unsafe static int L_CurveToBezier(_CURVE* pCurve, int* pOutPointCount, tagPOINT* OutPoint)
        {
            // Neither pOutPointCount nor OutPoint is checked, and no capacity for the OutPoint
            // array is passed along.
            return Leadtools.Internal.LtDisExports.L_CurveToBezier(pCurve, pOutPointCount, OutPoint);
        }

        internal unsafe static int L_FrameBitmapRgn(HDC__* hDC, _BITMAPHANDLE* pBitmap, _RGNXFORM* pXForm, uint uType)
        {
            return Leadtools.Internal.LtDisExports.L_FrameBitmapRgn(hDC, pBitmap, pXForm, uType);
        }

        internal unsafe static int L_ColorBitmapRgn(HDC__* hDC, _BITMAPHANDLE* pBitmap, _RGNXFORM* pXForm, uint crRgnColor)
        {
            return Leadtools.Internal.LtDisExports.L_ColorBitmapRgn(hDC, pBitmap, pXForm, crRgnColor);
        }

        internal unsafe static int L_FreeBitmapRgn(_BITMAPHANDLE* pBitmap)
        {
            return Leadtools.Internal.LtDisExports.L_FreeBitmapRgn(pBitmap);
        }

        internal unsafe static int L_GetBitmapRgnArea(_BITMAPHANDLE* pBitmap, uint* puArea)
        {
            return Leadtools.Internal.LtDisExports.L_GetBitmapRgnArea(pBitmap, puArea);
        }

        internal unsafe static int L_GetBitmapRgnBounds(_BITMAPHANDLE* pBitmap, _RGNXFORM* pXForm, tagRECT* pRect)
        {
            return Leadtools.Internal.LtDisExports.L_GetBitmapRgnBounds(pBitmap, pXForm, pRect);
        }

        internal unsafe static int L_GetBitmapRgnHandle(_BITMAPHANDLE* pBitmap, _RGNXFORM* pXForm, HRGN__** phRgn)
        {
            // phRgn is recast to void** so the export can write the region handle straight into
            // the caller's HRGN__* variable; nothing here tracks or frees that handle.
            return Leadtools.Internal.LtDisExports.L_GetBitmapRgnHandle(pBitmap, pXForm, (void**)phRgn);
        }

        internal unsafe static int L_IsPtInBitmapRgn(_BITMAPHANDLE* pBitmap, int nRow, int nCol)
        {
            // Arguments are row then column, the reverse of the x, y order taken by
            // L_SetBitmapRgnMagicWand and L_SetBitmapRgnBorder.
            return Leadtools.Internal.LtDisExports.L_IsPtInBitmapRgn(pBitmap, nRow, nCol);
        }

        internal unsafe static int L_OffsetBitmapRgn(_BITMAPHANDLE* pBitmap, int nRowOffset, int nColOffset)
        {
            return Leadtools.Internal.LtDisExports.L_OffsetBitmapRgn(pBitmap, nRowOffset, nColOffset);
        }

        internal unsafe static int L_PaintRgnDC(HDC__* hDC, _BITMAPHANDLE* pBitmap, tagRECT* pSrc, tagRECT* pClipSrc, tagRECT* pDst, tagRECT* pClipDst, uint uROP3)
        {
            return Leadtools.Internal.LtDisExports.L_PaintRgnDC(hDC, pBitmap, pSrc, pClipSrc, pDst, pClipDst, uROP3);
        }

        internal unsafe static int L_PaintRgnDCBuffer(HDC__* hDC, _BITMAPHANDLE* pBitmap, tagRECT* pSrc, tagRECT* pClipSrc, tagRECT* pDst, tagRECT* pClipDst, uint uROP3, byte* pBuffer, int nRow, int nCount)
        {
            // pBuffer, nRow and nCount are forwarded as is; the buffer's size is not compared with
            // nCount here.
            return Leadtools.Internal.LtDisExports.L_PaintRgnDCBuffer(hDC, pBitmap, pSrc, pClipSrc, pDst, pClipDst, uROP3, pBuffer, nRow, nCount);
        }

        internal unsafe static int L_SetBitmapRgnColor(_BITMAPHANDLE* pBitmap, uint crColor, uint uCombineMode)
        {
            // uCombineMode is forwarded unchanged by every SetBitmapRgn wrapper, so its values are
            // interpreted only by the export.
            return Leadtools.Internal.LtDisExports.L_SetBitmapRgnColor(pBitmap, crColor, uCombineMode);
        }

        internal unsafe static int L_SetBitmapRgnColorRGBRange(_BITMAPHANDLE* pBitmap, uint crLower, uint crUpper, uint uCombineMode)
        {
            return Leadtools.Internal.LtDisExports.L_SetBitmapRgnColorRGBRange(pBitmap, crLower, crUpper, uCombineMode);
        }

        internal unsafe static int L_SetBitmapRgnMagicWand(_BITMAPHANDLE* pBitmap, int x, int y, uint crLowerTolerance, uint crUpperTolerance, uint uCombineMode)
        {
            // x and y come column first, unlike the nRow, nCol order of L_IsPtInBitmapRgn and
            // L_OffsetBitmapRgn.
            return Leadtools.Internal.LtDisExports.L_SetBitmapRgnMagicWand(pBitmap, x, y, crLowerTolerance, crUpperTolerance, uCombineMode);
        }

        internal unsafe static int L_SetBitmapRgnEllipse(_BITMAPHANDLE* pBitmap, _RGNXFORM* pXForm, tagRECT* pRect, uint uCombineMode)
        {
            return Leadtools.Internal.LtDisExports.L_SetBitmapRgnEllipse(pBitmap, pXForm, pRect, uCombineMode);
        }

        internal unsafe static int L_SetBitmapRgnFromMask(_BITMAPHANDLE* pBitmap, _RGNXFORM* pXForm, _BITMAPHANDLE* pMask, uint uCombineMode)
        {
            return Leadtools.Internal.LtDisExports.L_SetBitmapRgnFromMask(pBitmap, pXForm, pMask, uCombineMode);
        }

        internal unsafe static int L_SetBitmapRgnHandle(_BITMAPHANDLE* pBitmap, _RGNXFORM* pXForm, HRGN__* hRgn, uint uCombineMode)
        {
            return Leadtools.Internal.LtDisExports.L_SetBitmapRgnHandle(pBitmap, pXForm, hRgn, uCombineMode);
        }

        internal unsafe static int L_SetBitmapRgnPolygon(_BITMAPHANDLE* pBitmap, _RGNXFORM* pXForm, tagPOINT* pPoints, uint uPoints, uint uFillMode, uint uCombineMode)
        {
            // uPoints travels with pPoints without any check that the array holds that many
            // tagPOINT entries.
            return Leadtools.Internal.LtDisExports.L_SetBitmapRgnPolygon(pBitmap, pXForm, pPoints, uPoints, uFillMode, uCombineMode);
        }

        internal unsafe static int L_SetBitmapRgnRect(_BITMAPHANDLE* pBitmap, _RGNXFORM* pXForm, tagRECT* pRect, uint uCombineMode)
        {
            return Leadtools.Internal.LtDisExports.L_SetBitmapRgnRect(pBitmap, pXForm, pRect, uCombineMode);
        }

        internal unsafe static int L_SetBitmapRgnRoundRect(_BITMAPHANDLE* pBitmap, _RGNXFORM* pXForm, tagRECT* pRect, int nWidthEllipse, int nHeightEllipse, uint uCombineMode)
        {
            return Leadtools.Internal.LtDisExports.L_SetBitmapRgnRoundRect(pBitmap, pXForm, pRect, nWidthEllipse, nHeightEllipse, uCombineMode);
        }

        internal unsafe static int L_SetBitmapRgnCurve(_BITMAPHANDLE* pBitmap, _RGNXFORM* pXForm, _CURVE* pCurve, uint uCombineMode)
        {
            return Leadtools.Internal.LtDisExports.L_SetBitmapRgnCurve(pBitmap, pXForm, pCurve, uCombineMode);
        }

        internal unsafe static int L_GetBitmapRgnData(_BITMAPHANDLE* pBitmap, _RGNXFORM* pXForm, int nDataSize, void* pData)
        {
            // nDataSize is a signed int forwarded unchanged; a negative value is not rejected on
            // this side.
            return Leadtools.Internal.LtDisExports.L_GetBitmapRgnData(pBitmap, pXForm, nDataSize, pData);
        }

        internal unsafe static int L_SetBitmapRgnData(_BITMAPHANDLE* pBitmap, _RGNXFORM* pXForm, int nDataSize, void* pData, uint uCombineMode)
        {
            return Leadtools.Internal.LtDisExports.L_SetBitmapRgnData(pBitmap, pXForm, nDataSize, pData, uCombineMode);
        }

        internal unsafe static int L_SetBitmapRgnClip(_BITMAPHANDLE* pBitmap, int bClip)
        {
            // bClip is forwarded as given; a non-zero value other than 1 is not normalized before
            // it reaches the export.
            return Leadtools.Internal.LtDisExports.L_SetBitmapRgnClip(pBitmap, bClip);
        }

        internal unsafe static int L_GetBitmapRgnClip(_BITMAPHANDLE* pBitmap, int* pbClip)
        {
            return Leadtools.Internal.LtDisExports.L_GetBitmapRgnClip(pBitmap, pbClip);
        }

        internal unsafe static int L_GetBitmapRgnBoundsClip(_BITMAPHANDLE* pBitmap, _RGNXFORM* pXForm, tagRECT* pRect)
        {
            return Leadtools.Internal.LtDisExports.L_GetBitmapRgnBoundsClip(pBitmap, pXForm, pRect);
        }

        internal unsafe static int L_ConvertFromWMF(_BITMAPHANDLE* pBitmap, uint uStructSize, HMETAFILE__* hWmf, uint uWidth, uint uHeight)
        {
            return Leadtools.Internal.LtDisExports.L_ConvertFromWMF(pBitmap, uStructSize, hWmf, uWidth, uHeight);
        }

        internal unsafe static int L_ConvertFromWMF2(_BITMAPHANDLE* pBitmap, uint uStructSize, HMETAFILE__* hWmf, uint uWidth, uint uHeight, uint clrBackground)
        {
            // Differs from L_ConvertFromWMF only by the extra clrBackground argument, which is
            // forwarded last.
            return Leadtools.Internal.LtDisExports.L_ConvertFromWMF2(pBitmap, uStructSize, hWmf, uWidth, uHeight, clrBackground);
        }

        internal unsafe static int L_ChangeFromWMF(_BITMAPHANDLE* pBitmap, uint uStructSize, HMETAFILE__* hWmf, uint uWidth, uint uHeight)
        {
            return Leadtools.Internal.LtDisExports.L_ChangeFromWMF(pBitmap, uStructSize, hWmf, uWidth, uHeight);
        }

        internal unsafe static int L_ChangeFromWMF2(_BITMAPHANDLE* pBitmap, uint uStructSize, HMETAFILE__* hWmf, uint uWidth, uint uHeight, uint clrBackground)
        {
            return Leadtools.Internal.LtDisExports.L_ChangeFromWMF2(pBitmap, uStructSize, hWmf, uWidth, uHeight, clrBackground);
        }

        internal unsafe static HMETAFILE__* L_ConvertToWMF(_BITMAPHANDLE* pBitmap)
        {
            // The export's result is recast to HMETAFILE__* without a null test.
            return (HMETAFILE__*)Leadtools.Internal.LtDisExports.L_ConvertToWMF(pBitmap);
        }

        internal unsafe static HMETAFILE__* L_ChangeToWMF(_BITMAPHANDLE* pBitmap)
        {
            return (HMETAFILE__*)Leadtools.Internal.LtDisExports.L_ChangeToWMF(pBitmap);
        }

        internal unsafe static int L_ConvertFromEMF(_BITMAPHANDLE* pBitmap, uint uStructSize, HENHMETAFILE__* hWmf, uint uWidth, uint uHeight)
        {
            // The metafile parameter keeps the name hWmf in the EMF wrappers, but its type here is
            // HENHMETAFILE__*.
            return Leadtools.Internal.LtDisExports.L_ConvertFromEMF(pBitmap, uStructSize, hWmf, uWidth, uHeight);
        }

        internal unsafe static int L_ConvertFromEMF2(_BITMAPHANDLE* pBitmap, uint uStructSize, HENHMETAFILE__* hWmf, uint uWidth, uint uHeight, uint clrBackground)
        {
            return Leadtools.Internal.LtDisExports.L_ConvertFromEMF2(pBitmap, uStructSize, hWmf, uWidth, uHeight, clrBackground);
        }

        internal unsafe static int L_ChangeFromEMF(_BITMAPHANDLE* pBitmap, uint uStructSize, HENHMETAFILE__* hWmf, uint uWidth, uint uHeight)
        {
            return Leadtools.Internal.LtDisExports.L_ChangeFromEMF(pBitmap, uStructSize, hWmf, uWidth, uHeight);
        }

        internal unsafe static int L_ChangeFromEMF2(_BITMAPHANDLE* pBitmap, uint uStructSize, HENHMETAFILE__* hWmf, uint uWidth, uint uHeight, uint clrBackground)
        {
            return Leadtools.Internal.LtDisExports.L_ChangeFromEMF2(pBitmap, uStructSize, hWmf, uWidth, uHeight, clrBackground);
        }

        internal unsafe static HENHMETAFILE__* L_ConvertToEMF(_BITMAPHANDLE* pBitmap)
        {
            // The export's result is recast to HENHMETAFILE__* without a null test.
            return (HENHMETAFILE__*)Leadtools.Internal.LtDisExports.L_ConvertToEMF(pBitmap);
        }

        internal unsafe static HENHMETAFILE__* L_ChangeToEMF(_BITMAPHANDLE* pBitmap)
        {
            return (HENHMETAFILE__*)Leadtools.Internal.LtDisExports.L_ChangeToEMF(pBitmap);
        }

        internal unsafe static int L_PaintDCOverlay(HDC__* hDC, _BITMAPHANDLE* pBitmap, int nIndex, tagRECT* pSrc, tagRECT* pClipSrc, tagRECT* pDst, tagRECT* pClipDst, uint uROP3)
        {
            return Leadtools.Internal.LtDisExports.L_PaintDCOverlay(hDC, pBitmap, nIndex, pSrc, pClipSrc, pDst, pClipDst, uROP3);
        }

        internal unsafe static int L_SetBitmapRgnBorder(_BITMAPHANDLE* pBitmap, int x, int y, uint crBorderColor, uint crLowerTolerance, uint crUpperTolerance, uint uCombineMode)
        {
            return Leadtools.Internal.LtDisExports.L_SetBitmapRgnBorder(pBitmap, x, y, crBorderColor, crLowerTolerance, crUpperTolerance, uCombineMode);
        }

        internal unsafe static int L_CalculatePaintModeRectangle(uint uSrcWidth, uint uSrcHeight, tagRECT* prcDestRect, uint uSizeMode, uint uHorzAlignMode, uint uVertAlignMode)
        {
            // prcDestRect is the only pointer argument; the source size arrives as two plain
            // uints.
            return Leadtools.Internal.LtDisExports.L_CalculatePaintModeRectangle(uSrcWidth, uSrcHeight, prcDestRect, uSizeMode, uHorzAlignMode, uVertAlignMode);
        }

        internal unsafe static int L_PaintDCCMYKArray(HDC__* hDC, _BITMAPHANDLE** ppBitmapArray, uint uBitmapArrayCount, tagRECT* pSrc, tagRECT* pClipSrc, tagRECT* pDst, tagRECT* pClipDst, uint uROP3, void* hClrHandle)
        {
            // ppBitmapArray is recast to void**; uBitmapArrayCount is the only count sent with it,
            // and nothing here checks that they agree.
            return Leadtools.Internal.LtDisExports.L_PaintDCCMYKArray(hDC, (void**)ppBitmapArray, uBitmapArrayCount, pSrc, pClipSrc, pDst, pClipDst, uROP3, hClrHandle);
        }

        internal unsafe static int L_DoubleBufferEnable(void* hDoubleBufferHandle, int bEnable)
        {
            return Leadtools.Internal.LtDisExports.L_DoubleBufferEnable(hDoubleBufferHandle, bEnable);
        }

        internal unsafe static int L_DoubleBufferCreateHandle(void** phDoubleBufferHandle)
        {
            // phDoubleBufferHandle is an out-pointer; the void* written there is the handle type
            // that the Enable, Begin, End and Destroy wrappers take first.
            return Leadtools.Internal.LtDisExports.L_DoubleBufferCreateHandle(phDoubleBufferHandle);
        }

        internal unsafe static int L_DoubleBufferDestroyHandle(void* hDoubleBufferHandle)
        {
            return Leadtools.Internal.LtDisExports.L_DoubleBufferDestroyHandle(hDoubleBufferHandle);
        }

        internal unsafe static HDC__* L_DoubleBufferBegin(void* hDoubleBufferHandle, HDC__* hDC, int cx, int cy)
        {
            // The export's result is recast to HDC__* with no null test.
            return (HDC__*)Leadtools.Internal.LtDisExports.L_DoubleBufferBegin(hDoubleBufferHandle, hDC, cx, cy);
        }

        internal unsafe static int L_DoubleBufferEnd(void* hDoubleBufferHandle, HDC__* hDC)
        {
            return Leadtools.Internal.LtDisExports.L_DoubleBufferEnd(hDoubleBufferHandle, hDC);
        }

        internal unsafe static int L_StopMagGlass(HWND__* hWnd)
        {
            return Leadtools.Internal.LtDisExports.L_StopMagGlass(hWnd);
        }

        internal unsafe static int L_UpdateMagGlassRect(HWND__* hWnd, tagRECT* prcDst)
        {
            return Leadtools.Internal.LtDisExports.L_UpdateMagGlassRect(hWnd, prcDst);
        }

        internal unsafe static int L_UpdateMagGlassPaintFlags(HWND__* hWnd, uint uPaintFlags)
        {
            return Leadtools.Internal.LtDisExports.L_UpdateMagGlassPaintFlags(hWnd, uPaintFlags);
        }

        internal unsafe static int L_UpdateMagGlass(HWND__* hWnd, uint* pColor, byte* pMaskPlane, int nMaskPlaneStart, int nMaskPlaneEnd, int bUpdateBitmap)
        {
            // pColor, pMaskPlane and the start and end values are forwarded untouched; no range
            // check on nMaskPlaneStart or nMaskPlaneEnd is done here.
            return Leadtools.Internal.LtDisExports.L_UpdateMagGlass(hWnd, pColor, pMaskPlane, nMaskPlaneStart, nMaskPlaneEnd, bUpdateBitmap);
        }

        internal unsafe static int L_UpdateMagGlassBitmap(HWND__* hWnd, _BITMAPHANDLE* pBitmap, int bUpdateBitmap)
        {
            return Leadtools.Internal.LtDisExports.L_UpdateMagGlassBitmap(hWnd, pBitmap, bUpdateBitmap);
        }

        internal unsafe static int L_WindowHasMagGlass(HWND__* hWnd)
        {
            return Leadtools.Internal.LtDisExports.L_WindowHasMagGlass(hWnd);
        }

        internal unsafe static int L_SetMagGlassPaintOptions(HWND__* hWnd, _MAGGLASSPAINTOPTIONS* pMagGlassPaintOptions)
        {
            return Leadtools.Internal.LtDisExports.L_SetMagGlassPaintOptions(hWnd, pMagGlassPaintOptions);
        }

        internal unsafe static int L_ShowMagGlass(HWND__* hWnd, int bShowMagGlass)
        {
            return Leadtools.Internal.LtDisExports.L_ShowMagGlass(hWnd, bShowMagGlass);
        }

        internal unsafe static int L_SetMagGlassPos(HWND__* hWnd, int xPos, int yPos)
        {
            return Leadtools.Internal.LtDisExports.L_SetMagGlassPos(hWnd, xPos, yPos);
        }

        internal unsafe static int L_UpdateMagGlassShape(HWND__* hWnd, uint uMagGlassShape, HRGN__* hMagGlassRgn)
        {
            // hMagGlassRgn is passed as is alongside uMagGlassShape; nothing on this side takes
            // ownership of the region.
            return Leadtools.Internal.LtDisExports.L_UpdateMagGlassShape(hWnd, uMagGlassShape, hMagGlassRgn);
        }

        internal unsafe static void FillRecogConfig(TH_RECOGCONFIG_T* dest, int c, uint count)
        {
            // count goes to L_MemorySet unchanged, with no scaling by the size of
            // TH_RECOGCONFIG_T, and c is the fill value.
            Leadtools.Internal.LtSystemExports.L_MemorySet(dest, c, count);
        }

        /// <summary>
        /// The one-argument DestroySDKHelper runs on c before any release. Bit 0x1 of e decides
        /// whether the storage is also deleted. The same address is returned either way, and after
        /// a delete it must not be dereferenced.
        /// </summary>
        internal unsafe static void* DestroySDKHelper(Leadtools.Forms.Ocr.Arabic.Internal.SDKHelper* c, uint e)
        {
            DestroySDKHelper(c);

            if ((e & 0x00000001) != 0)
            {
                delete(c);
            }

            return c;
        }

        internal unsafe static int WaitBarCallback(uint nOperateCode, int lParam, void* lpUserParam)
        {
            // With no ProgressCallbackHelper instance registered the callback returns 1 without
            // touching lpUserParam; otherwise WaitBarFunc alone decides the return value.
            if (Leadtools.Forms.Ocr.Arabic.Internal.ProgressCallbackHelper.StaticInstance == null)
                return 1;
            return Leadtools.Forms.Ocr.Arabic.Internal.ProgressCallbackHelper.StaticInstance.WaitBarFunc(nOperateCode, lParam, lpUserParam);
        }

        internal unsafe static void FillLogFont(tagLOGFONTW* dest, int c, uint count)
        {
            // As with the other Fill helpers, count is passed through unscaled rather than
            // multiplied by the size of tagLOGFONTW.
            Leadtools.Internal.LtSystemExports.L_MemorySet(dest, c, count);
        }

        internal static int abs(int _X)
        {
            // System.Math.Abs throws OverflowException for int.MinValue, whose magnitude does not
            // fit in an int; every other input returns its magnitude.
            int result = System.Math.Abs(_X);
            return result;
        }

        internal unsafe static int GetTextMetrics(HDC__* hdc, tagTEXTMETRICW* lptm)
        {
            // Calls the wide-character GetTextMetricsW directly, so lptm must point to a
            // tagTEXTMETRICW.
            return GetTextMetricsW(hdc, lptm);
        }

        internal unsafe static void FillRgbQuads(tagRGBQUAD* dest, int c, uint count)
        {
            Leadtools.Internal.LtSystemExports.L_MemorySet(dest, c, count);
        }

        internal unsafe static void CopyRgbQuads(tagRGBQUAD* dest, tagRGBQUAD* src, uint count)
        {
            // count is handed to L_MemoryCopy unchanged, not multiplied by the size of tagRGBQUAD.
            Leadtools.Internal.LtSystemExports.L_MemoryCopy(dest, src, count);
        }

        internal unsafe static void CopyBytes(byte* dest, byte* src, uint count)
        {
            Leadtools.Internal.LtSystemExports.L_MemoryCopy(dest, src, count);
        }

        internal unsafe static void FillBitmapHandle(_BITMAPHANDLE* dest, int c, uint count)
        {
            // Same pattern as the other Fill helpers; the fill byte and count are forwarded
            // without any sizeof(_BITMAPHANDLE) adjustment.
            Leadtools.Internal.LtSystemExports.L_MemorySet(dest, c, count);
        }

        internal unsafe static void FillRegion(TH_REGION_T* dest, int c, uint count)
        {
            Leadtools.Internal.LtSystemExports.L_MemorySet(dest, c, count);
        }

        /// <summary>
        /// A CW2A is laid out here as a 4-byte buffer pointer followed by an inline buffer at offset
        /// 4. The pointer must be aimed at that inline buffer before converting, because
        /// AllocateConversionBuffer treats any other value as heap memory to reallocate or free.
        /// </summary>
        internal unsafe static ATL.CW2A* InitAnsiString(ATL.CW2A* c, char* psz)
        {
            *((int*)c) = (int)c + 4;
            // ConvertToAnsi may leave the slot on the inline buffer or move it to heap memory,
            // depending on how long the converted text is.
            ConvertToAnsi(c, psz, GetConversionCodePage());
            return c;
        }

        internal unsafe static void FreeAnsiString(ATL.CW2A* c)
        {
            // The first four bytes hold the buffer pointer; only a value other than the inline
            // buffer at offset 4 is freed, since that inline storage lives inside the CW2A itself.
            sbyte* buffer = (sbyte*)*((int*)c);
            if (buffer != (sbyte*)((int)c + 4))
            {
                free(buffer);
            }
        }

        internal unsafe static sbyte* GetAnsiString(ATL.CW2A* c)
        {
            // Returns whichever buffer the slot currently points at, inline or heap; once
            // FreeAnsiString has released a heap buffer the returned pointer is dangling.
            return (sbyte*)*((int*)c);
        }

        internal unsafe static void ConvertToAnsi(ATL.CW2A* c, char* psz, uint nConvertCodePage)
        {
            // A null source leaves a zero pointer in the slot, so GetAnsiString then yields null.
            if (psz == null)
            {
                *((int*)c) = 0;
            }
            else
            {
                int nLen;
                // nLength counts the terminating null, so the converted output carries its own
                // terminator.
                int nLength = lstrlenW(psz) + 1;
                // The first guess reserves four bytes per UTF-16 unit: "abc" gives nLength 4 and
                // nLen 16, which fits the 128-byte inline buffer, while 40 units give 160 and move
                // to the heap.
                nLen = nLength << 2;
                // 128 is the inline buffer length assumed to follow the pointer at offset 4, so
                // this call chooses between inline and heap storage.
                AllocateConversionBuffer((sbyte**)c, nLen, (sbyte*)((int)c + 4), 128);
                if (0 == WideCharToMultiByte(nConvertCodePage, 0, psz, nLength, (sbyte*)*((int*)c), nLen, null, null))
                {
                    bool converted = false;
                    // 122 is ERROR_INSUFFICIENT_BUFFER; only then is the exact size asked for, by
                    // passing a null output with length 0, and the buffer resized for a second
                    // attempt.
                    if ((int)GetLastError() == 122)
                    {
                        nLen = WideCharToMultiByte(nConvertCodePage, 0, psz, nLength, null, 0, null, null);
                        AllocateConversionBuffer((sbyte**)c, nLen, (sbyte*)((int)c + 4), 128);
                        converted = 0 != WideCharToMultiByte(nConvertCodePage, 0, psz, nLength, (sbyte*)*((int*)c), nLen, null, null);
                    }

                    // Any other error code, or a second attempt that also fails, ends in
                    // ThrowLastWin32Error, which reads the error left by the last failed call.
                    if (!converted)
                    {
                        ThrowLastWin32Error();
                    }
                }
            }
        }

        internal unsafe static void FreeConversionBuffer(sbyte* pBuff, sbyte* pszFixedBuffer, int nFixedBufferLength)
        {
            // Only heap memory is freed; a pBuff still equal to the fixed buffer is left alone
            // because that storage belongs to the enclosing object.
            if (pBuff != pszFixedBuffer)
            {
                free(pBuff);
            }
        }

        internal unsafe static void AllocateConversionBuffer(sbyte** ppBuff, int nLength, sbyte* pszFixedBuffer, int nFixedBufferLength)
        {
            // 0x80070057 is E_INVALIDARG; these three checks reject a null slot, a negative length
            // and a null fixed buffer before the slot is read.
            if (ppBuff == null)
            {
                ThrowHResult(unchecked((int)0x80070057));
            }

            if (nLength < 0)
            {
                ThrowHResult(unchecked((int)0x80070057));
            }

            if (pszFixedBuffer == null)
            {
                ThrowHResult(unchecked((int)0x80070057));
            }

            // ptr is the current buffer, and with nLength it picks one of four cases: heap
            // growing, heap fitting the fixed size, inline growing, inline fitting.
            uint ptr = (uint)*((int*)ppBuff);

            if ((int)ptr != (int)pszFixedBuffer)
            {
                if (nLength > nFixedBufferLength)
                {
                    // If _recalloc returns null the slot still holds the old block when
                    // E_OUTOFMEMORY (0x8007000E) is thrown, so that block can still be freed later
                    // through the slot.
                    sbyte* reallocated = (sbyte*)_recalloc((void*)ptr, (uint)nLength, 1);
                    if (reallocated == null)
                    {
                        ThrowHResult(unchecked((int)0x8007000E));
                    }

                    *((int*)ppBuff) = (int)reallocated;
                }
                else
                {
                    // A length that now fits frees the heap block and aims the slot back at the
                    // fixed buffer; for example nLength 16 with a 128-byte fixed buffer ends here.
                    free((void*)(int)ptr);

                    *((int*)ppBuff) = (int)pszFixedBuffer;
                }
            }
            else if (nLength > nFixedBufferLength)
            {
                // calloc's result is stored without a check; the null test after the branches
                // catches a failed allocation and throws E_OUTOFMEMORY.
                sbyte* allocated = (sbyte*)calloc((uint)nLength, 1);
                *((int*)ppBuff) = (int)allocated;
            }
            else
            {
                *((int*)ppBuff) = (int)pszFixedBuffer;
            }

            // This single test covers every branch; the fixed-buffer paths cannot reach it with
            // zero because pszFixedBuffer was checked above.
            if (*((int*)ppBuff) == 0)
            {
                ThrowHResult(unchecked((int)0x8007000E));
            }
        }

        internal unsafe static int IsEqualGUID(_GUID* rguid1, _GUID* rguid2)
        {
            byte* first = (byte*)rguid1;
            byte* second = (byte*)rguid2;
            // The 16 bytes of each _GUID are compared in order, returning 0 at the first
            // difference and 1 only when all match, in the Win32 BOOL style.
            for (uint index = 0; index < 16; index++)
            {
                if (first[index] != second[index])
                {
                    return 0;
                }
            }

            return 1;
        }

        internal unsafe static int GetFuncInfoFromId(ATL.IDispEventSimpleImpl* c, _GUID* e, int h, uint p, ATL._ATL_FUNC_INFO* s)
        {
            // 0x80004001 is E_NOTIMPL; no argument is read or written, so s keeps whatever the
            // caller put there.
            return unchecked((int)0x80004001);
        }

        internal unsafe static ATL.CComVariant* InitVariant(ATL.CComVariant* c)
        {
            // VariantInit marks the variant empty without freeing anything, so it belongs on raw
            // memory before any VariantClear.
            VariantInit((tagVARIANT*)c);
            return c;
        }

        internal unsafe static int ClearVariant(ATL.CComVariant* c)
        {
            // Returns VariantClear's HRESULT so a failed clear is visible; DestroyVariant below
            // makes the same call but drops the result.
            return VariantClear((tagVARIANT*)c);
        }

        internal unsafe static void DestroyVariant(ATL.CComVariant* c)
        {
            VariantClear((tagVARIANT*)c);
        }

        internal unsafe static int GetIDsOfNames(ATL.IDispEventSimpleImpl* c, _GUID* __unnamed000, char** __unnamed001, uint cNames, uint __unnamed003, int* __unnamed004)
        {
            // Returns E_NOTIMPL like GetFuncInfoFromId; __unnamed004 is never written, so callers
            // get no DISPIDs.
            return unchecked((int)0x80004001);
        }

        internal unsafe static int GetTypeInfo(ATL.IDispEventSimpleImpl* c, uint e, uint h, ITypeInfo** p)
        {
            // Returns E_NOTIMPL and leaves p unwritten, so the caller's ITypeInfo pointer keeps
            // its prior value.
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// Returns E_NOTIMPL without writing the count through e.
        /// </summary>
        internal unsafe static int GetTypeInfoCount(ATL.IDispEventSimpleImpl* c, uint* e)
        {
            return unchecked((int)0x80004001);
        }

        internal unsafe static uint AddRef(ATL.IDispEventSimpleImpl* c)
        {
            // The count is fixed at 1 and nothing is tracked, so neither AddRef nor Release ever
            // frees the object.
            return 1;
        }

        internal unsafe static uint Release(ATL.IDispEventSimpleImpl* c)
        {
            return 1;
        }

        internal unsafe static int HRESULT_FROM_WIN32(uint x)
        {
            uint result;
            // The int cast makes values of 0x80000000 and above negative, so zero and codes
            // already carrying the failure bit pass through unchanged.
            if ((int)x <= 0)
            {
                result = x;
            }
            else
            {
                // Positive codes keep their low 16 bits and gain the failure bit and facility 7;
                // for example 5 becomes 0x80070005 and 122 becomes 0x8007007A.
                result = (x & 0x0000FFFF) | 0x80070000u;
            }

            return (int)result;
        }

        internal unsafe static void ThrowLastWin32Error()
        {
            // GetLastError is read before any other call can overwrite it, then mapped exactly as
            // HRESULT_FROM_WIN32 does.
            uint dwErr = GetLastError();
            uint hr;
            if ((int)dwErr <= 0)
            {
                hr = dwErr;
            }
            else
            {
                hr = (dwErr & 0x0000FFFF) | 0x80070000u;
            }

            ThrowHResult((int)hr);
        }

        internal unsafe static uint GetConversionCodePage()
        {
            // 3 is the Win32 CP_THREAD_ACP value, so WideCharToMultiByte in ConvertToAnsi uses the
            // calling thread's ANSI code page.
            return 3;
        }

        /// <summary>
        /// The cookie is reset to the not-connected marker whatever Unadvise returns. This lets a
        /// later DispEventAdvise go ahead even after a failed unadvise.
        /// </summary>
        internal unsafe static int DispEventUnadvise(ATL._IDispEvent* c, IUnknown* pUnk, _GUID* piid)
        {
            // The cookie is read from offset 40 before the reset below, so Unadvise receives the
            // value DispEventAdvise stored there.
            int hr = Unadvise(pUnk, piid, *((uint*)((int)c + 40)));
            *((int*)((int)c + 40)) = -16843010;
            return hr;
        }

        internal unsafe static ATL.CComPtr<IConnectionPointContainer>* InitComPtr(ATL.CComPtr<IConnectionPointContainer>* c)
        {
            *((int*)c) = 0;
            // Only the first four bytes, the interface pointer slot, are zeroed; any earlier
            // pointer there is overwritten without a Release, so this suits fresh memory only.
            return c;
        }

        internal unsafe static ATL.ch* InitComPtr(ATL.ch* c)
        {
            *((int*)c) = 0;
            // Same as the overload above: the first four bytes at c are set to zero and c is
            // returned.
            return c;
        }

        internal unsafe static ATL.CComPtr<IConnectionPoint>* InitComPtr(ATL.CComPtr<IConnectionPoint>* c)
        {
            *((int*)c) = 0;
            return c;
        }

        internal unsafe static ATL.ci* InitComPtr(ATL.ci* c)
        {
            *((int*)c) = 0;
            return c;
        }

        internal unsafe static IConnectionPointContainer** GetComPtrAddress(ATL.CComPtr<IConnectionPointContainer>* c)
        {
            // Returns the slot itself, so an out-parameter call can store an interface pointer
            // straight into the CComPtr.
            return (IConnectionPointContainer**)c;
        }

        internal unsafe static ATL._NoAddRefReleaseOnCComPtr<IConnectionPointContainer>* GetComPtr(ATL.CComPtr<IConnectionPointContainer>* c)
        {
            // Reads the stored pointer and recasts it without an AddRef; the reference stays owned
            // by the CComPtr.
            return (ATL._NoAddRefReleaseOnCComPtr<IConnectionPointContainer>*)*((int*)c);
        }

        internal unsafe static IConnectionPoint** GetComPtrAddress(ATL.CComPtr<IConnectionPoint>* c)
        {
            return (IConnectionPoint**)c;
        }

        internal unsafe static ATL._NoAddRefReleaseOnCComPtr<IConnectionPoint>* GetComPtr(ATL.CComPtr<IConnectionPoint>* c)
        {
            // As with the container overload, the pointer is read without an AddRef and may be
            // null if nothing was stored.
            return (ATL._NoAddRefReleaseOnCComPtr<IConnectionPoint>*)*((int*)c);
        }

        /// <summary>
        /// Offset 40 of the event object holds the connection cookie, and 0xFEFEFEFE (-16843010)
        /// marks "not connected". A second advise fails with E_FAIL before any connection is
        /// attempted. Advise receives the cookie's address so the new cookie lands in place.
        /// </summary>
        internal unsafe static int DispEventAdvise(ATL._IDispEvent* c, IUnknown* pUnk, _GUID* piid)
        {
            uint* psCookie = (uint*)((int)c + 40);

            if (*((int*)psCookie) != -16843010)
            {
                ThrowHResult(unchecked((int)0x80004005));
            }

            // c itself, with no offset, is passed as the sink IUnknown, so the event object must
            // begin with its IUnknown layout.
            return Advise(pUnk, (IUnknown*)c, piid, psCookie);
        }

        internal unsafe static void DestroyVariantT(_variant_t* c)
        {
            // VariantClear's HRESULT is dropped, so a failed clear goes unreported.
            VariantClear((tagVARIANT*)c);
        }

        internal unsafe static _variant_t* InitVariantCopy(_variant_t* c, tagVARIANT* varSrc)
        {
            // VariantInit comes first because VariantCopy clears its destination before copying,
            // and that clear must not run on uninitialized memory.
            VariantInit((tagVARIANT*)c);
            int hr = VariantCopy((tagVARIANT*)c, varSrc);
            if (hr < 0)
            {
                // A negative HRESULT means failure and goes to _com_issue_error; zero and positive
                // success codes fall through to return c.
                _com_issue_error(hr);
            }

            return c;
        }

        internal unsafe static void* AllocateMemory(uint sz)
        {
            // sz goes straight to @new; the memory is neither zeroed nor null-checked here.
            return @new(sz);
        }
    }
