/*
 * Zone list owned by an OcrPage. Every public member first calls CheckIfOk, which throws once
 * ResetOwner has detached the collection and otherwise defers to the page's own check. Each public
 * change renumbers every zone's Id to its list position, while the internal add and update methods
 * skip both the check and the renumbering.
 */
using System;
using System.Collections.Generic;

using Leadtools.Forms.Ocr;
using Leadtools.ImageProcessing.Core;

namespace Leadtools.Forms.Ocr.Arabic
{
	public class OcrZoneCollection : MarshalByRefObject, IOcrZoneCollection
	{
		private List<OcrZone> _list;
		private OcrPage _owner;

		#region public methods

		public virtual void Insert(int index, OcrZone zone)
		{
			CheckIfOk();

			int count = this.Count;

			// -1 means append, e.g. with 3 zones it inserts at 3; other negatives or values above
			// Count throw.
			if (index == -1)
			{
				index = count;
			}

			if (index < 0)
			{
				throw new ArgumentOutOfRangeException("index", index, String.Format("Must be a value between 0 and {0}", count));
			}
			if (index > count)
			{
				throw new ArgumentOutOfRangeException("index", index, String.Format("Must be a value between 0 and {0}", count));
			}

			_list.Insert(index, zone);
			UpdateZoneIndicies();
		}

		public virtual int IndexOf(OcrZone zone)
		{
			CheckIfOk();
			return _list.IndexOf(zone);
		}

		public virtual void RemoveAt(int index)
		{
			CheckIfOk();
			_list.RemoveAt(index);
			UpdateZoneIndicies();
		}

		public virtual OcrZone this[int index]
		{
			get
			{
				CheckIfOk();
				return _list[index];
			}

			set
			{
				CheckIfOk();

				// Valid indices are 0 to Count minus 1, which is the upper bound named in the
				// message.
				int count = _list.Count;
				count--;

				if (index < 0)
				{
					throw new ArgumentOutOfRangeException("index", index, String.Format("Must be a value between 0 and {0}", count));
				}
				if (index > count)
				{
					throw new ArgumentOutOfRangeException("index", index, String.Format("Must be a value between 0 and {0}", count));
				}

				_list[index] = value;
				UpdateZoneIndicies();
			}
		}

		public virtual void Add(OcrZone zone)
		{
			CheckIfOk();
			_list.Add(zone);
			UpdateZoneIndicies();
		}

		public virtual void CopyTo(OcrZone[] array, int arrayIndex)
		{
			if (array == null)
				throw new ArgumentNullException("array");

			CheckIfOk();

			// The array needs room for Count entries from arrayIndex on; otherwise the array
			// indexer throws after some zones are copied.
			foreach (OcrZone zone in _list)
				array[arrayIndex++] = zone;
		}

		public virtual void Clear()
		{
			CheckIfOk();
			_list.Clear();
			UpdateZoneIndicies();
		}

		public virtual bool Contains(OcrZone zone)
		{
			CheckIfOk();
			return _list.Contains(zone);
		}

		public virtual int Count
		{
			get
			{
				CheckIfOk();
				return _list.Count;
			}
		}

		public virtual bool IsReadOnly
		{
			get
			{
				CheckIfOk();
				return false;
			}
		}

		public virtual bool Remove(OcrZone zone)
		{
			CheckIfOk();
			// Ids are renumbered only when the zone was found.
			if (_list.IndexOf(zone) != -1)
			{
				bool success = _list.Remove(zone);
				UpdateZoneIndicies();
				return success;
			}

			return false;
		}

		public virtual IEnumerator<OcrZone> GetEnumerator()
		{
			return new OcrZoneCollectionEnumerator(this);
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return new OcrZoneCollectionEnumerator(this);
		}

		#endregion

		internal OcrZoneCollection(OcrPage owner)
		{
			_owner = owner;
			_list = new List<OcrZone>();
		}

		private OcrZoneCollection()
		{
		}

		/// <summary>
		/// After this every public member throws InvalidOperationException because the collection
		/// no longer belongs to a page.
		/// </summary>
		internal void ResetOwner()
		{
			_owner = null;
		}

		/// <exclude/>
		internal void CheckIfOk()
		{
			OcrPage page = _owner;
			if (page == null)
			{
				throw new InvalidOperationException("Zone collection is not part of a valid page");
			}

			page.CheckIfOk();
		}

		/// <summary>
		/// Bypasses the page check and Id renumbering, so the caller keeps Ids consistent.
		/// </summary>
		internal void AddZoneInternal(OcrZone zone)
		{
			_list.Add(zone);
		}

		internal void UpdateZoneInternal(int index, OcrZone zone)
		{
			_list[index] = zone;
		}

		/// <summary>
		/// Ids follow list order, e.g. removing the zone at 1 from three zones leaves Ids 0 and 1.
		/// </summary>
		internal void UpdateZoneIndicies()
		{
			for (int i = 0; i < _list.Count; i++)
			{
				OcrZone zone = _list[i];

				zone.Id = i;
				// The zone is written back so the new Id is stored even when OcrZone is a value
				// type.
				_list[i] = zone;
			}
		}

		private class OcrZoneCollectionEnumerator : IEnumerator<OcrZone>
		{
			private OcrZoneCollection _collection;
			private int _index;
			private object _current;
			private OcrZone _currentT;

			public OcrZoneCollectionEnumerator(OcrZoneCollection collection)
			{
				// The page is checked once here; MoveNext goes through the indexer, which checks
				// it again for each zone.
				collection._owner.CheckIfOk();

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

			public virtual OcrZone Current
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
				// ~-1 is 0, so a non-empty collection restarts at its first zone.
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
