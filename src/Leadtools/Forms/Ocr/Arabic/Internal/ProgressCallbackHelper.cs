using Leadtools.Forms.Ocr;

namespace Leadtools.Forms.Ocr.Arabic.Internal
{
	/// <summary>
	/// Drives one progress callback across a page range. The current page index starts one before
	/// the first page, so the first BeginPage reports firstPageIndex.
	/// </summary>
	internal class ProgressCallbackHelper
	{
		private OcrProgressCallback _callback;
		private OcrProgressData _data;
		private int _manualMinimumValue;
		private int _manualMaximumValue;
		private static ProgressCallbackHelper _staticInstance = null;
		private static OcrProgressStatus _staticInstanceStatus = OcrProgressStatus.Continue;

		public ProgressCallbackHelper()
		{
			// Every new helper, including each read of Empty, replaces the static instance and
			// resets the static status to Continue.
			_staticInstance = this;
			_staticInstanceStatus = OcrProgressStatus.Continue;
		}

		public static ProgressCallbackHelper Empty
		{
			get
			{
				return new ProgressCallbackHelper();
			}
		}

		public bool IsUsed
		{
			get
			{
				return (_callback != null);
			}
		}

		public void Start(OcrEngine engine, OcrDocument document, OcrProgressCallback callback, int firstPageIndex, int lastPageIndex)
		{
			_callback = callback;

			// Data is created only once per Start/Stop cycle; calling Start again before Stop
			// keeps the old indices.
			if (callback != null && _data == null)
			{
				OcrProgressData data = new OcrProgressData();
				_data = data;

				data.SetPageIndices(firstPageIndex, lastPageIndex);
				_data.SetCurrentPageIndex(firstPageIndex - 1);
			}
		}

		public void Stop(OcrEngine engine, OcrDocument document)
		{
			if (_callback != null)
			{
				_callback = null;
				_data = null;
			}
		}

		public bool IsCanceled
		{
			get
			{
				// Cancellation is seen only while a callback is active and it has set the status
				// to Abort.
				return (_callback != null && _data != null && _data.Status == OcrProgressStatus.Abort);
			}
		}

		public void SetPageIndex(int pageIndex)
		{
			if (_callback != null)
			{
				OcrProgressData data = _data;
				if (data != null)
				{
					data.SetCurrentPageIndex(pageIndex);
				}
			}
		}

		public void BeginPage()
		{
			if (_callback != null)
			{
				OcrProgressData data = _data;
				if (data != null)
				{
					// Each BeginPage moves to the next page and resets the percentage to 0 before
					// calling back.
					data.SetCurrentPageIndex(data.CurrentPageIndex + 1);
					data.SetPercentage(0);

					_callback(data);
				}
			}
		}

		public void EndPage()
		{
		}

		public static ProgressCallbackHelper StaticInstance
		{
			get
			{
				return _staticInstance;
			}

		}

		private static void SetStaticInstance(ProgressCallbackHelper instance)
		{
			_staticInstance = instance;
		}

		public static OcrProgressStatus StaticInstanceStatus
		{
			get
			{
				return _staticInstanceStatus;
			}

			set
			{
				_staticInstanceStatus = value;
			}

		}

		private static void SetStaticInstanceStatus(OcrProgressStatus status)
		{
			_staticInstanceStatus = status;
		}

	}
}
