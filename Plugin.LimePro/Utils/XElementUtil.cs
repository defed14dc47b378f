using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;

namespace Plugin.LimePro.Utils {
    /// <summary>
    /// Wrapper class for Linq to XML
    /// </summary>
    internal class XElementUtil {

        readonly XElement element;

        public XElementUtil(string xml) {
            // Throws if the xml string is not well-formed.
            this.element = XElement.Parse(xml);
        }

        public XElementUtil(XElement element) {
            this.element = element;
        }

        /// <summary>
        /// Get all XElements
        /// </summary>
        /// <param name="node">param for, XPathSelectElement for selected node in the xml</param>
        /// <returns></returns>
        public List<XElement> GetElements(string node) {
            // Returns an empty list, not null, when nothing matches.
            return element.XPathSelectElements(node).ToList();
        }

        public List<XElement> GetElements(string node, string signature, string uri) {
            // Reparses a copy of the element, so elements returned by this overload belong to that
            // copy. Changing them does not affect this instance or what Save writes.
            XmlReader xmlReader = XmlReader.Create(new System.IO.StringReader(element.ToString()));
            XElement xResults = XElement.Load(xmlReader);
            XmlNameTable nameTable = xmlReader.NameTable;
            if (nameTable != null) {
                XmlNamespaceManager namespaceManager = new XmlNamespaceManager(nameTable);
                // The prefix given as signature must be the one used in the XPath expression node.
                namespaceManager.AddNamespace(signature, uri);

                return xResults.XPathSelectElements(node, namespaceManager).ToList();
            }
            else {
                // Used only if the reader has no name table, and then the namespace prefix is not
                // registered.
                return GetElements(node);
            }
        }

        /// <summary>
        /// Saves and rewrites the XElement
        /// </summary>
        /// <param name="filename">Filepath of the file</param>
        public void Save(string filename) {
            // Writes the current in-memory tree, including any changes made to elements returned
            // by GetElements(string).
            element.Save(filename);
        }

        /// <summary>
        /// Returns the attribute of a rootelement
        /// </summary>
        /// <param name="attributeName">Name of the attribute</param>
        /// <returns>string containing the value of the attribute</returns>
        public string SafeGetAttribute(string attributeName) {
            string result = string.Empty;
            try {
            var attribute = element.Attribute(attributeName);
            var attributeDefaultValue = element.Attribute(attributeName);
                if (attributeDefaultValue != null) {
                    // Returns "" when the attribute is missing or empty, and its value otherwise.
                    result = attribute == null ? "" : attribute.Value == string.Empty ? "" : attributeDefaultValue.Value;
                }
            }
            catch {
                //do nothing, return string.Empty
            }
            return result;
        }

        /// <summary>
        /// Returns the attribute of a node
        /// </summary>
        /// <param name="node">XPath to the node</param>
        /// <param name="attributeName">Name of the attribute</param>
        /// <returns>string containing the value of the attribute</returns>
        public string SafeGetAttribute(string node, string attributeName)
        {
            string result = string.Empty;
            try
            {
                // If the XPath finds no node, dereferencing it throws and the catch turns that
                // into an empty string.
                var attribute = element.XPathSelectElement(node).Attribute(attributeName);
                if (attribute != null)
                {
                    result = attribute.Value;
                }
            }
            catch
            {
                //do nothing, return string.Empty
            }
            return result;
        }

        /// <summary>
        /// Similar to SafeGetAttribute
        /// </summary>
        /// <param name="elementName">Name of the element</param>
        /// <returns>string containing the value of the element</returns>
        public string SafeGetElement(string elementName) {
            string result = string.Empty;
            try {
                result = element.XPathSelectElement(elementName).Value;
            }
            catch {
                //do nothing, return string.Empty
            }
            return result;
        }

        /// <summary>
        /// Sets the value of an arbitrary node
        /// </summary>
        /// <param name="parentNode"> XPath to the parent node </param>
        /// <param name="elementToSet"> Node to set </param>
        /// <param name="value"> Value to set element with </param>
        public void SetElementValue(string parentNode, string elementToSet, string value) {
            // Throws when parentNode matches nothing. Unlike the Safe getters, the setters do not
            // catch.
            var xElement = element.XPathSelectElement(parentNode);
            // SetElementValue with a null value removes the child element instead of setting it.
            xElement.SetElementValue(elementToSet, value);
        }

        /// <summary>
        /// Sets the value of an arbitrary nodes attribute
        /// </summary>
        /// <param name="node">Node to get</param>
        /// <param name="attribute">attrubute to set</param>
        /// <param name="value">value of the attribute</param>
        public void SetAttributeValue(string node, string attribute, string value) {
            var xElement = element.XPathSelectElement(node);
            // A null value removes the attribute.
            xElement.SetAttributeValue(attribute, value);
        }

        /// <summary>
        /// simply calls the ToString() function of the element
        /// </summary>
        /// <returns>XML string</returns>
        public string GetValue() {
            return element.ToString();
        }
    }
}
