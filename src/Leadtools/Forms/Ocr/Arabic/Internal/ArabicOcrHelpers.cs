/*
 * Small shared helpers: a null-tolerant Dispose, rectangle normalization, conversion of a native
 * pixel rectangle into a LogicalRectangle, file deletion that tolerates I/O errors, and rounding
 * to int. String2Ansi owns an unmanaged ANSI copy of a managed string, hands it to native calls as
 * an sbyte pointer, and frees it on Dispose.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

using Leadtools;
using Leadtools.Codecs;
using Leadtools.Forms;
using Leadtools.Forms.Ocr;
using Leadtools.Forms.DocumentWriters;
using Leadtools.ImageProcessing.Core;
using System.IO;
using System.Security.Permissions;

namespace Leadtools.Forms.Ocr.Arabic.Internal
{
	internal static class Helper
	{
		public static void Dispose(IDisposable disposable)
		{
			if (disposable != null)
			{
				disposable.Dispose();
			}
		}

		/// <summary>
		/// This method makes sure that if the upper left is larger than the lower right bounds, they are fixed
		/// </summary>
		public static LeadRect FixRectangle(LeadRect rect)
		{
			if (rect.Left > rect.Right)
			{
				// Swaps the horizontal edges, e.g. Left 50 and Right 10 become Left 10 and Right
				// 50; the vertical edges are then checked the same way.
				rect = LeadRect.FromLTRB(rect.Right, rect.Top, rect.Left, rect.Bottom);
			}
			if (rect.Top > rect.Bottom)
			{
				rect = LeadRect.FromLTRB(rect.Left, rect.Bottom, rect.Right, rect.Top);
			}

			return rect;
		}

		public static unsafe LogicalRectangle Convert(tagRECT* rect, int dpiX, int dpiY, LogicalUnit unit)
		{
			// The native rectangle is taken as pixels and converted only when another unit is
			// asked for, using the same DPI as source and target.
			LogicalRectangle rectangle = LogicalRectangle.FromLTRB(rect->left, rect->top, rect->right, rect->bottom, LogicalUnit.Pixel);
			if (unit != LogicalUnit.Pixel)
			{
				rectangle.Convert(dpiX, dpiY, unit, dpiX, dpiY);
			}
			return rectangle;
		}

		public static void DeleteFile(string fileName)
		{
			if (fileName != null && File.Exists(fileName))
			{
				// Only IOException is ignored, so a locked file is left in place; other exceptions
				// reach the caller.
				try
				{
					File.Delete(fileName);
				}
				catch (IOException)
				{
				}
			}
		}

		/// <summary>
		/// Rounds on the fractional part: 2.5 has difference 0.5 and gives 3, 2.4 gives 2; for a
		/// negative value the difference is never positive, so Floor is taken, e.g. -2.3 gives -3.
		/// </summary>
		public static int TruncateValue(double value)
		{
			if ((value - (int)value) >= 0.5)
			{
				return (int)(Math.Ceiling(value));
			}
			else
			{
				return ((int) Math.Floor(value));
			}
		}
	}

	/// <summary>
	/// Helper class used to marshal Unicode strings to native library as Ansi using automatic memory management
	/// </summary>
	internal class String2Ansi : IDisposable
	{
		private IntPtr _handle;

		public String2Ansi(string value)
		{
			// The unmanaged copy belongs to this object until Dispose frees it;
			// Marshal.StringToHGlobalAnsi gives IntPtr.Zero for a null string.
			IntPtr handle = Marshal.StringToHGlobalAnsi(value);
			_handle = handle;
		}

		private void Free()
		{
			if (_handle != IntPtr.Zero)
			{
				Marshal.FreeHGlobal(_handle);
				_handle = IntPtr.Zero;
			}
		}

		/// <summary>
		/// The pointer is only valid until Dispose, which frees the buffer and zeroes the handle.
		/// </summary>
		public static unsafe implicit operator sbyte*(String2Ansi from)
		{
			return (sbyte*)from._handle.ToPointer();
		}

		#region IDisposable Members

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				Free();
			}
			else
			{
				System.GC.SuppressFinalize(this);
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion
	}
}
