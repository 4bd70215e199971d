/*
 * Keeps upload entries in insertion order, with a lookup from each RawVerb to its list position,
 * so entries can be read by index or by verb. Add rejects a duplicate verb. When a new entry
 * shares a non-empty buffer id with earlier entries, Add clears their ReleaseBuffer flag. Clear
 * empties both collections together.
 */
using System;
using System.Collections.Generic;

using Ixdario.Business;

namespace Ixdario.Windows.Forms {
	public class UploadInfoList : IEnumerable<UploadInfo> {
		#region Fields
		private object syncObject;
		/// <summary>
		/// Maps each RawVerb to its index in list. The indexes stay valid because entries are only
		/// appended or cleared together, never removed one by one.
		/// </summary>
		private Dictionary<RawVerb, int> keys;

		private List<UploadInfo> list;

		#endregion //Fields

		#region Properties
		public UploadInfo this[int index] { 
			get {
				return list[index];
			}
		}

		public UploadInfo this[RawVerb verb] {
			get {
				if (keys.ContainsKey(verb)) {
					int index = keys[verb];
					return list[index];
				}
				else {
					// An unknown verb gives null rather than throwing, and Duplicate relies on
					// this.
					return null;
				}
			}
		}

		public int Count {
			get { return list.Count; }
		}
		#endregion //Properties

		#region Constructor
		public UploadInfoList() {
			syncObject = new object();

			keys = new Dictionary<RawVerb, int>();
			list = new List<UploadInfo>();
		}
		#endregion //Constructor

		#region Methods
		public long TotalLength {
			get {
				long totalLength = 0;
				foreach(UploadInfo info in this) {
					totalLength+= info.FileLength;
				}
				return totalLength;
			}
		}
		public UploadInfo Duplicate(RawVerb verb) {
			UploadInfo info = this[verb];
			if (info != null) {
				return info.Clone();
			}
			return null;
		}

		public void Add(UploadInfo info) {
			if (info == null)
				throw new ArgumentNullException( "info" );

			if (keys.ContainsKey(info.RawVerb))
				throw new ArgumentException("The list already contains an UploadInfo with this RawVerb");

			lock(syncObject) {
				for(int i=0;i<Count;++i) {
					// Earlier entries that share the new entry's buffer stop releasing it.
					if (info.BufferUid != Guid.Empty && this[i].BufferUid == info.BufferUid) {
						this[i].ReleaseBuffer = false;
					}
				}
				
				list.Add(info);
				// The new entry takes the last slot, so the third entry added maps to 2.
				int index = list.Count-1;
				keys.Add(info.RawVerb, index);
			}
		}

		public void Clear() {
			lock(syncObject) {
				keys.Clear();
				list.Clear();
			}
		}

		public IEnumerator<UploadInfo> GetEnumerator() {
			return list.GetEnumerator();
		}
		#endregion //Methods

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			return this.GetEnumerator();
		}

		public void DeleteFiles() {
			foreach(UploadInfo info in this) {
				info.DeleteFile();
			}
		}
	}
}
