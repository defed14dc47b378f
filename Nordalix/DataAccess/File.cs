using System;
using System.IO;

namespace Nordalix.DataAccess
{
	/// <summary>
	/// Represents a file fetched from a data store.
	/// </summary>
	/// <seealso cref="Database.GetFile" />
	public class File
	{
		byte[] _data;

		/// <summary>
		/// Gets the unique identifier of the file.
		/// </summary>
		public int Id { get; private set; }

		/// <summary>
		/// Gets the typical extension of the data, e.g. <c>bmp</c>, <c>jpeg</c>, <c>gif</c>.
		/// </summary>
		public string Extension { get; private set; }

		/// <summary>
		/// Writes the file data to an output <see cref="Byte" /> array.
		/// </summary>
		/// <param name="data">
		/// The file data.
		/// </param>
		public void GetData(out byte[] data)
		{
			// Hands out a copy so callers cannot change the stored bytes.
			data = (byte[])_data.Clone();
		}

		/// <summary>
		/// Keeps the array itself, not a copy, so the caller must not change it afterwards.
		/// </summary>
		internal void PutData(byte[] data)
		{
			_data = data;
		}

		/// <summary>
		/// Gets a <see cref="Stream" /> containing the raw data of the file. Note that the stream is read-only.
		/// </summary>
		public Stream DataStream {
			// Wraps the stored array without copying. Because writable is false, writes through
			// the stream throw NotSupportedException.
			get { return new MemoryStream(_data, false); }
		}

		internal File(int id, string extension)
		{
			Id = id;
			Extension = extension;
		}
	}
}
