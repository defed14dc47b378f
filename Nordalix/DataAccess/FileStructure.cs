/*
 * Parses an XML string into Files, adding one FileMetadata for each direct "file" child of the
 * root, in document order.
 */
using System.Xml.Linq;

namespace Nordalix.DataAccess
{
	internal class FileStructure
	{
		internal FileMetadataCollection Files { get; private set; }

		internal FileStructure(string xml)
		{
			FileMetadataCollection f = new FileMetadataCollection();

			foreach (XElement element in XElement.Parse(xml).Elements("file"))
			{
				f.Add(new FileMetadata(element));
			}

			Files = f;
		}
	}

}
