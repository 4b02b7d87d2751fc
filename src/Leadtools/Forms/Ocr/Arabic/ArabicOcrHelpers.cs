using Leadtools;
using Leadtools.Forms;
using Leadtools.Forms.Ocr;
using Leadtools.ImageProcessing.Core;

namespace Leadtools.Forms.Ocr.Arabic
{
	/// <summary>
	/// A word's placement data used when rebuilding text lines.
	/// </summary>
	internal class MyWord
	{
		/// <summary>
		/// The word's text
		/// </summary>
		public string Text;

		/// <summary>
		/// The word's bounding rectangle in DocumentCoordinate
		/// </summary>
		public LeadRect WordBounds;

		/// <summary>
		/// The index for the line to which the word belongs
		/// </summary>
		public int LineIndex;

		public int FontSize;

		/// <summary>
		/// The base line of the word in Document Coordinate
		/// </summary>
		public int Baseline;

		/// <summary>
		/// The upper location of the insertion point for the word in Document Coordinate
		/// </summary>
		public int InsertionPointTop;

		public MyWord()
		{
			Text = null;
			LeadRect empty = LeadRect.Empty;
			WordBounds = empty;
			LineIndex = 0;
			Baseline = 0;
			FontSize = 0;
			InsertionPointTop = 0;
		}
	}

	/// <summary>
	/// Pairs a word with its index and a number.
	/// </summary>
	internal struct LineWords
	{
		public string Word;
		public int WordIndex;
		public int Value;

		public LineWords(string word, int wordIndex, int value)
		{
			this.Word = word;
			this.WordIndex = wordIndex;
			this.Value = value;
		}
	}
}
