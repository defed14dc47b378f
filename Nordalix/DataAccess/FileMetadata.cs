/*
 * Holds one file's metadata parsed from an XML element. The id and file type come from the
 * "idfile" and "filetype" attributes. Every attribute, including those two, is copied as text into
 * a name-value dictionary, which MatchAttributes compares against a requested set.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;


namespace Nordalix.DataAccess
{
    public sealed class FileMetadata
    {
        private Dictionary<string, string> _attributes = new Dictionary<string, string>();

        internal FileMetadata(XElement fileMetadata)
        {
            if (fileMetadata == null)
            {
                throw new ArgumentNullException("fileMetadata");
            }

            // A missing attribute throws NullReferenceException, and a non-integer value throws
            // FormatException.
            this.Id = Int32.Parse(fileMetadata.Attribute("idfile").Value);
            this.FileType = (FileType)Int32.Parse(fileMetadata.Attribute("filetype").Value);

            foreach (var att in fileMetadata.Attributes())
            {
                _attributes.Add(att.Name.ToString(), att.Value);
            }
        }

        public int Id { get; private set; }
        public FileType FileType { get; private set; }
        public Dictionary<string, string> Attributes { get { return _attributes; } }

        /// <summary>
        /// Returns true when every requested key the file has carries an equal value; requested
        /// keys the file lacks are ignored. For a file with {a:1}: a request of {a:1, b:2} gives
        /// true, {a:2} gives false, and an empty request gives true. Values are compared as
        /// ordinal, case-sensitive strings.
        /// </summary>
        public bool MatchAttributes(Dictionary<string, string> attributes)
        {
            bool AttributesMatch = true;

            foreach (var att in attributes)
            {
                if (_attributes.ContainsKey(att.Key))
                {
                    // Attribute exists for this file
                    // Check if values match
                    if (_attributes[att.Key] != attributes[att.Key])
                    {
                        AttributesMatch = false;
                        break;
                    }
                }
            }

            return AttributesMatch;
        }
    }
}
