/*
 * Read-only list of per-zone character collections for one page, backed by the list passed to the
 * internal constructor. Lookups delegate to that list, while the IList mutators are implemented
 * explicitly and throw NotSupportedException. UpdateWord collects the document's fonts from the
 * document manager and passes them with the word to the engine's word updater. The enumerator
 * walks the collection through its indexer.
 */
using System;
using System.Collections.Generic;

using Leadtools.Forms.Ocr;

namespace Leadtools.Forms.Ocr.Arabic
{
	public class OcrPageCharacters : MarshalByRefObject, IOcrPageCharacters
	{
		private List<IOcrZoneCharacters> _list;
		private IOcrPage _page;

		void IList<IOcrZoneCharacters>.Insert(int index, IOcrZoneCharacters item)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// A null argument throws instead of being searched for.
		/// </summary>
		public virtual int IndexOf(IOcrZoneCharacters zoneCharacters)
		{
			if (zoneCharacters == null)
			{
				throw new ArgumentNullException("zoneCharacters");
			}

			return _list.IndexOf(zoneCharacters);
		}

		void IList<IOcrZoneCharacters>.RemoveAt(int index)
		{
			throw new NotSupportedException();
		}

		public virtual IOcrZoneCharacters this[int index]
		{
			get
			{
				return _list[index];
			}

			set
			{
				throw new NotSupportedException();
			}
		}

		void ICollection<IOcrZoneCharacters>.Add(IOcrZoneCharacters item)
		{
			throw new NotSupportedException();
		}

		public virtual void CopyTo(IOcrZoneCharacters[] array, int arrayIndex)
		{
			_list.CopyTo(array, arrayIndex);
		}

		void ICollection<IOcrZoneCharacters>.Clear()
		{
			throw new NotSupportedException();
		}

		public virtual bool Contains(IOcrZoneCharacters zoneCharacters)
		{
			if (zoneCharacters == null)
			{
				throw new ArgumentNullException("zoneCharacters");
			}

			return _list.Contains(zoneCharacters);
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
				// Cannot be edited
				return true;
			}
		}

		bool ICollection<IOcrZoneCharacters>.Remove(IOcrZoneCharacters item)
		{
			throw new NotSupportedException();
		}

		public virtual IEnumerator<IOcrZoneCharacters> GetEnumerator()
		{
			return new OcrPageCharactersEnumerator(this);
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return new OcrPageCharactersEnumerator(this);
		}

		public virtual IOcrPage Page
		{
			get
			{
				return _page;
			}
		}

		/// <summary>
		/// Matches on each entry's ZoneIndex rather than its list position and returns the first
		/// match, or null when none matches.
		/// </summary>
		public virtual IOcrZoneCharacters FindZoneCharacters(int zoneIndex)
		{
			foreach (IOcrZoneCharacters zoneCharacters in _list)
			{
				if (zoneCharacters.ZoneIndex == zoneIndex)
				{
					return zoneCharacters;
				}
			}

			return null;
		}

		public virtual void UpdateWord(IList<OcrWord> words, int zoneIndex, int wordIndex, string newValue)
		{
			// Requires the engine to be an OcrEngine and its DocumentManager an
			// OcrDocumentManager; the as-casts give null otherwise.
			IOcrDocument document = Page.Document;

			string[] fonts = ((document.Engine as OcrEngine).DocumentManager as OcrDocumentManager).GetFonts(document);
	
			(Page.Document.Engine as OcrEngine).GetWordUpdater().UpdateWord(this, words, zoneIndex, wordIndex, newValue, fonts);
		}

		internal OcrPageCharacters(IOcrPage page, List<IOcrZoneCharacters> zoneCharacters)
		{
			_page = page;
			_list = zoneCharacters;
		}

		private OcrPageCharacters()
		{
		}

		/// <summary>
		/// While _current holds the backing list itself it marks "not positioned", so Current
		/// throws; _index -1 marks the end.
		/// </summary>
		private class OcrPageCharactersEnumerator : IEnumerator<IOcrZoneCharacters>
		{
			private OcrPageCharacters _collection;
			private int _index;
			private object _current;
			private IOcrZoneCharacters _currentT;

			public OcrPageCharactersEnumerator(OcrPageCharacters collection)
			{
				_collection = collection;
				_current = collection._list;
				// ~0 is -1, so an empty collection starts already at its end.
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

			public virtual IOcrZoneCharacters Current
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
					// Both fields hold the same element; after the last one _index becomes -1, so
					// the next MoveNext returns false and restores the marker.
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
				// ~-1 is 0, so a non-empty collection restarts at its first entry.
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
