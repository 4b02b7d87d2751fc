/*
 * Connects OCR operations to a user OcrProgressCallback through one shared OcrProgressData. Start
 * stores the callback and sets up the data with the page range; BeginPage, the manual operation
 * methods and the native WaitBarFunc update it and call the callback; Stop clears both. With no
 * callback every report does nothing. Each constructed helper becomes the static instance and
 * resets the static abort status, which WaitBarFunc reads to tell native code whether to stop.
 */
using System.Collections.Generic;
using Leadtools.Forms.Ocr;

namespace Leadtools.Forms.Ocr.Arabic.Internal
{
	internal class ProgressCallbackHelper
	{
		private OcrProgressCallback _callback;
		private OcrProgressData _data;
		private int _manualMinimumValue;
		private int _manualMaximumValue;
		/// <summary>
		/// The most recently constructed helper; each new one, including one from Empty, replaces
		/// it.
		/// </summary>
		private static ProgressCallbackHelper _staticInstance = null;
		/// <summary>
		/// Shared abort flag: once Abort, WaitBarFunc on any instance returns 0 until a new helper
		/// is built or the setter changes it.
		/// </summary>
		private static OcrProgressStatus _staticInstanceStatus = OcrProgressStatus.Continue;
		// The operations that an open manual operation interrupted, with their ranges.
		private readonly Stack<int[]> _outerManualOperations = new Stack<int[]>();

		public ProgressCallbackHelper()
		{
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

			// Data is only created when none exists, so a second Start without Stop keeps the
			// first page range.
			if (callback != null && _data == null)
			{
				OcrProgressData data = new OcrProgressData();
				_data = data;

				data.SetPageIndices(firstPageIndex, lastPageIndex);
				// Set one before the first page so the first BeginPage lands on it, e.g. first
				// index 0 starts at -1 and becomes 0.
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
				// Cancellation is whatever Status the callback wrote on the shared data object.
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
					data.SetCurrentPageIndex(data.CurrentPageIndex + 1);
					data.SetPercentage(0);

					_callback(data);
				}
			}
		}

		public void EndPage()
		{
		}

		/// <summary>
		/// Reports an operation inside the current page whose progress runs from minimumValue to
		/// maximumValue. Manual operations nest; EndManualOperation returns to the outer one.
		/// </summary>
		public void BeginManualOperation(OcrProgressOperation operation, int minimumValue, int maximumValue)
		{
			if (_callback != null && _data != null)
			{
				// Saves the interrupted operation and its range as a triple of ints so
				// EndManualOperation can restore them.
				_outerManualOperations.Push(new int[] { (int)_data.Operation, _manualMinimumValue, _manualMaximumValue });
				_manualMinimumValue = minimumValue;
				_manualMaximumValue = maximumValue;
				_data.SetOperation(operation);
				AdvanceManualOperation(0);
			}
		}

		/// <summary>
		/// percent (0 to 100) of the current manual operation, reported within its range.
		/// </summary>
		public void AdvanceManualOperation(int percent)
		{
			if (_callback != null && _data != null)
			{
				// Maps percent into the range with integer division, e.g. range 20 to 60 at 50
				// percent gives 20 + 40 * 50 / 100 = 40.
				_data.SetPercentage(_manualMinimumValue + (_manualMaximumValue - _manualMinimumValue) * percent / 100);
				_callback(_data);
			}
		}

		public void EndManualOperation()
		{
			// An End without a matching Begin is ignored; otherwise the inner operation is
			// reported at 100 before the outer one is restored.
			if (_callback != null && _data != null && _outerManualOperations.Count > 0)
			{
				AdvanceManualOperation(100);
				int[] outer = _outerManualOperations.Pop();
				_data.SetOperation((OcrProgressOperation)outer[0]);
				_manualMinimumValue = outer[1];
				_manualMaximumValue = outer[2];
			}
		}

		/// <summary>
		/// The native engine's progress callback (through Module1.WaitBarCallback): reports the
		/// operation and its percentage, and answers 0 to make the native call stop when the
		/// callback asked to abort.
		/// </summary>
		public unsafe int WaitBarFunc(uint operateCode, int lParam, void* userParam)
		{
			if (_callback != null && _data != null)
			{
				// Layout maps to AutoZone, Recognize to Recognize and any other code to
				// PreprocessImage; lParam is reported as the percentage unchanged.
				switch (operateCode)
				{
					case TH_OPERATE.Layout:
						_data.SetOperation(OcrProgressOperation.AutoZone);
						break;
					case TH_OPERATE.Recognize:
						_data.SetOperation(OcrProgressOperation.Recognize);
						break;
					default:
						_data.SetOperation(OcrProgressOperation.PreprocessImage);
						break;
				}
				_data.SetPercentage(lParam);
				_callback(_data);
				if (_data.Status == OcrProgressStatus.Abort)
					SetStaticInstanceStatus(OcrProgressStatus.Abort);
			}
			// The answer follows the static status, so 0 is returned after an earlier abort even
			// when this instance has no callback.
			return StaticInstanceStatus == OcrProgressStatus.Abort ? 0 : 1;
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
