/*
 * Indexes file metadata by id and finds files by type plus attributes. The lookup is a linear scan
 * that applies FileMetadata.MatchAttributes to each entry, so its looser attribute rule applies
 * here too.
 */
using System.Collections;
using System.Collections.Generic;


namespace Nordalix.DataAccess
{
	public sealed class FileMetadataCollection : IEnumerable<FileMetadata>
	{
		private Dictionary<int, FileMetadata> _fileMetadata = new Dictionary<int, FileMetadata>();

		internal void Add(FileMetadata fileMetadata)
		{
			// Adding a second entry with an existing id throws ArgumentException.
			_fileMetadata.Add(fileMetadata.Id, fileMetadata);
		}

		public FileMetadata GetMetadataForFile(
			FileType fileType,
			Dictionary<string, string> attributes)
		{
			// When several files match, which one is returned depends on the dictionary's
			// enumeration order, not on id.
			foreach (var file in _fileMetadata.Values)
			{
				// Match file type, and the attributes
				if (file.FileType == fileType &&
					file.MatchAttributes(attributes))
				{
					// Return the first matching file
					return file;
				}
			}

			// File not found
			return null;
		}

		public bool FileExists(
			FileType fileType,
			Dictionary<string, string> attributes)
		{
			return (GetMetadataForFile(fileType, attributes) != null);
		}

		#region IEnumerable<FileMetadata> Members

		public IEnumerator<FileMetadata> GetEnumerator()
		{
			return _fileMetadata.Values.GetEnumerator();
		}

		System.Collections.IEnumerator
			System.Collections.IEnumerable.GetEnumerator()
		{
			return _fileMetadata.Values.GetEnumerator();
		}

		#endregion
	}
}
