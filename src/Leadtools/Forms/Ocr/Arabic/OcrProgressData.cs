/*
 * Progress snapshot handed to the OCR progress callback: page range, current page, operation and
 * percentage are read-only to callers and set through internal methods by the progress helper.
 * Status is the one value the callback may write, and setting it to Abort is how it stops the
 * work.
 */
using System;

using Leadtools.Forms.Ocr;

namespace Leadtools.Forms.Ocr.Arabic
{
	public class OcrProgressData : MarshalByRefObject, IOcrProgressData
	{
		private int _firstPageIndex;
		private int _lastPageIndex;
		private int _currentPageIndex;
		private OcrProgressOperation _operation;
		private int _percentage;
		private OcrProgressStatus _status;

		#region IOcrProgressData Members

		public virtual int FirstPageIndex
		{
			get
			{
				return _firstPageIndex;
			}
		}

		public virtual int LastPageIndex
		{
			get
			{
				return _lastPageIndex;
			}
		}

		public virtual int CurrentPageIndex
		{
			get
			{
				return _currentPageIndex;
			}
		}

		public virtual OcrProgressOperation Operation
		{
			get
			{
				return _operation;
			}
		}

		public virtual int Percentage
		{
			get
			{
				return _percentage;
			}
		}

		/// <summary>
		/// Read back by ProgressCallbackHelper.IsCanceled and WaitBarFunc after each callback, so
		/// Abort takes effect at the next check.
		/// </summary>
		public virtual OcrProgressStatus Status
		{
			get
			{
				return _status;
			}

			set
			{
				_status = value;
			}
		}

		#endregion

		public OcrProgressData()
		{
		}

		/// <summary>
		/// Set once per Start; the current index is tracked separately.
		/// </summary>
		internal void SetPageIndices(int firstPageIndex, int lastPageIndex)
		{
			_firstPageIndex = firstPageIndex;
			_lastPageIndex = lastPageIndex;
		}

		internal void SetCurrentPageIndex(int currentPageIndex)
		{
			_currentPageIndex = currentPageIndex;
		}

		internal void SetOperation(OcrProgressOperation operation)
		{
			_operation = operation;
		}

		internal void SetPercentage(int percentage)
		{
			_percentage = percentage;
		}
	}
}
