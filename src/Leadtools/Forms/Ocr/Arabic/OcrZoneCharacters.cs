/*
 * Editable list of recognized characters for one zone, whose ZoneIndex is fixed at construction.
 * GetWords splits the characters into words at EndOfWord flags, giving each word its text,
 * bounding box and first and last character indices. The enumerator uses the same not-positioned
 * marker as the other collections here.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Leadtools.Forms.Ocr;

namespace Leadtools.Forms.Ocr.Arabic
{
	public class OcrZoneCharacters : MarshalByRefObject, IOcrZoneCharacters
	{
		private List<OcrCharacter> _list;
		private int _zoneIndex;

		public virtual void Insert(int index, OcrCharacter character)
		{
			_list.Insert(index, character);
		}

		public virtual int IndexOf(OcrCharacter character)
		{
			return _list.IndexOf(character);
		}

		public virtual void RemoveAt(int index)
		{
			_list.RemoveAt(index);
		}

		public virtual OcrCharacter this[int index]
		{
			get
			{
				return _list[index];
			}

			set
			{
				_list[index] = value;
			}
		}

		public virtual void Add(OcrCharacter character)
		{
			_list.Add(character);
		}

		public virtual void CopyTo(OcrCharacter[] array, int arrayIndex)
		{
			_list.CopyTo(array, arrayIndex);
		}

		public virtual void Clear()
		{
			_list.Clear();
		}

		public virtual bool Contains(OcrCharacter character)
		{
			return _list.Contains(character);
		}

		public virtual int Count
		{
			get
			{
				return _list.Count;
			}
		}

		public virtual bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		public virtual bool Remove(OcrCharacter character)
		{
			return _list.Remove(character);
		}

		public virtual IEnumerator<OcrCharacter> GetEnumerator()
		{
			return new OcrZoneCharactersEnumerator(this);
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return new OcrZoneCharactersEnumerator(this);
		}

		public virtual int ZoneIndex
		{
			get
			{
				return _zoneIndex;
			}
		}

		/// <summary>
		/// Each word runs from wordStart through the first character flagged EndOfWord, or to the
		/// list end; e.g. a, b(EndOfWord), c gives "ab" with indices 0 to 1 and "c" with 2 to 2. An
		/// empty list gives no words.
		/// </summary>
		public virtual IList<OcrWord> GetWords(int dpiX, int dpiY, LogicalUnit unit)
		{
			List<OcrWord> words = new List<OcrWord>();

			int wordStart = 0, wordEnd;
			int count = _list.Count;
			while (wordStart < count)
			{
				LeadRect wordRect = LeadRect.Empty;
				double xDpi = dpiX;
				double yDpi = dpiY;

				wordEnd = wordStart;
				OcrCharacter character;
				while (wordEnd < count)
				{
					character = _list[wordEnd];

					// Bounds are turned into pixels at the given DPI so the union is done in one
					// unit.
					LeadRect wordChar = character.Bounds.ToRectangle(xDpi, yDpi);
					// The first character with non-empty bounds seeds the word rectangle instead
					// of being united with Empty.
					if (wordRect.IsEmpty)
					{
						wordRect = wordChar;
					}
					else
					{
						wordRect = LeadRect.Union(wordRect, wordChar);
					}

					wordEnd++;

					if ((character.Position & OcrCharacterPosition.EndOfWord) == OcrCharacterPosition.EndOfWord)
					{
						break;
					}
				}

				StringBuilder wordValue = new StringBuilder();
				int w = wordStart;

				if (wordStart < wordEnd)
				{
					do
					{
						character = _list[w];
						wordValue.Append(character.Code);
 						w++;
					} while (w < wordEnd);
				}

				string word = wordValue.ToString();
				// The pixel union is converted to the requested unit with the same DPI on both
				// sides.
				LogicalRectangle rectangle = new LogicalRectangle(wordRect.X, wordRect.Y, wordRect.Width, wordRect.Height, LogicalUnit.Pixel);
				rectangle.Convert(xDpi, yDpi, unit, xDpi, yDpi);
				OcrWord item = new OcrWord();
				item.Value = word;
				item.Bounds = rectangle;
				item.FirstCharacterIndex = wordStart;
				item.LastCharacterIndex = wordEnd - 1;
				words.Add(item);

				wordStart = wordEnd;
			}

			return words;
		}

		/// <summary>
		/// Pixels at 96 DPI.
		/// </summary>
		public virtual IList<OcrWord> GetWords()
		{
			return GetWords(96, 96, LogicalUnit.Pixel);
		}

		internal OcrZoneCharacters(int zoneIndex)
		{
			_list = new List<OcrCharacter>();
			_zoneIndex = zoneIndex;
		}

		private OcrZoneCharacters()
		{
		}

		private class OcrZoneCharactersEnumerator : IEnumerator<OcrCharacter>
		{
			private OcrZoneCharacters _collection;
			private int _index;
			private object _current;
			private OcrCharacter _currentT;

			public OcrZoneCharactersEnumerator(OcrZoneCharacters collection)
			{
				_collection = collection;
				_current = collection._list;
				// ~0 is -1, so an empty zone starts already at its end.
				_index = (collection.Count > 0) ? 0 : ~0;
			}

			object System.Collections.IEnumerator.Current
			{
				get
				{
					object currentT = _current;
					if (currentT == _collection._list)
					{
						if (_index == 0)
						{
							throw new InvalidOperationException();
						}
						else
						{
							throw new InvalidOperationException();
						}
					}
					return currentT;
				}
			}

			public virtual OcrCharacter Current
			{
				get
				{
					if (_current == _collection._list)
					{
						if (_index == 0)
						{
							throw new InvalidOperationException();
						}
						else
						{
							throw new InvalidOperationException();
						}
					}
					return _currentT;
				}
			}

			public virtual bool MoveNext()
			{
				bool result;
				int i = _index;
				if (i < 0)
				{
					// reset or end of enumeration
					_current = _collection._list;
					result = false;
				}
				else
				{
					_current = _collection[i];
					_currentT = _collection[_index];
					_index++;
					if (_index == _collection.Count)
					{
						_index = -1;
					}
					result = true;
				}
				return result;
			}

			public virtual void Reset()
			{
				// ~-1 is 0, so a non-empty zone restarts at its first character.
				_index = (_collection.Count == 0) ? -1 : ~-1;
				_current = _collection._list;
			}

			#region IDisposable Members
			protected virtual void Dispose(bool disposing)
			{
				if (!disposing)
				{
					GC.SuppressFinalize(this);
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
}
