/*
 * Turns a native engine status into an OcrException that carries the numeric code and
 * ErrorHelper's text for it; success, user abort and file-exists return without throwing.
 */
using Leadtools.Forms.Internal;
using Leadtools.Internal;

namespace Leadtools.Forms.Ocr.Arabic.Internal
{
	internal static class ExceptionHelper
	{
		public static void Check(TH_ERRCODE_T code)
		{
			switch (code)
			{
				case TH_ERRCODE_T.TH_ERR_SUCCEEDED:
				case TH_ERRCODE_T.TH_ERR_USER_ABORT:
				case TH_ERRCODE_T.TH_ERR_FILE_EXIST:
					break;

				default:
					long code2 = (long)code;
					throw new OcrException(ErrorHelper.GetString(code2), code2);
			}
		}
	}
}
