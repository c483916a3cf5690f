#region Using Statements
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Diagnostics;
using System.Xml.Linq;

#endregion

namespace Object2d
{
    /// <summary>
    /// Reads/writes/creates XML files using LINQ to XML in .NET.
    /// </summary>
    public class XmlFileManagerPhone : FileManagerPhone
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlFileManagerPhone"/> class.
        /// </summary>
        public XmlFileManagerPhone()
        {
        }
        #endregion

        #region Xml Stuff
        /// <summary> 
        /// Opens an existing XML file for read/write 
        /// </summary> 
        /// <param name="xmlFileName">file name of the xml file</param> 
        /// <returns>XDocument class that is the XML document</returns> 
        public XDocument OpenXMLFile(string xmlFileName)
        {
            XDocument xDocument = null;
            if (OpenFile(xmlFileName))
            {
                try
                {
                    xDocument = XDocument.Load(filestream);
                }
                // log any error 
                catch (XmlException exc)
                {
                    Debug.WriteLine(String.Format("#### Error! #### - [ XmlFileManagerPhone->OpenXMLFile(string xmlFileName) ] XML File Open Error: {0}", exc.Message));
                }
            }
            return xDocument;
        }

        /// <summary> 
        /// Creates new XML document (does not overwrite existing) with string 
        /// </summary> 
        /// <param name="xmlFileName">xml file name</param> 
        /// <param name="xmlString">string that is the xml</param> 
        /// <returns>XDocument that is the XML document</returns>
        public XDocument CreateXMLFile(string xmlFileName, string xmlString)
        {
            return CreateXMLFile(xmlFileName, xmlString, false);
        }

        /// <summary> 
        /// Creates new XML document 
        /// </summary> 
        /// <param name="xmlFileName">xml file name</param> 
        /// <param name="xmlString">string that is the xml</param>
        /// <param name="overwrite">to overwrite file if it already exists</param>
        /// <returns>XDocument that is the XML document</returns>
        public XDocument CreateXMLFile(string xmlFileName, string xmlString, bool overwrite)
        {
            StreamWriter writer = null;
            if (CreateFile(xmlFileName, overwrite))
            {
                if (xmlString != string.Empty)
                {
                    writer = new StreamWriter(filestream);
                    if (writer != null)
                    {
                        writer.Write(xmlString);
                        writer.Close();
                    }
                }
            }
            return OpenXMLFile(xmlFileName);
        }

        /// <summary> 
        /// Creates new XML document (does not overwrite existing) with XElement 
        /// </summary> 
        /// <param name="xmlFileName">xml file name</param> 
        /// <param name="xmlElement">xml element</param> 
        /// <returns>XDocument that is the XML document</returns>
        public XDocument CreateXMLFile(string xmlFileName, XElement xmlElement)
        {
            return CreateXMLFile(xmlFileName, new XDocument(xmlElement), false);
        }

        /// <summary> 
        /// Creates new XML document 
        /// </summary> 
        /// <param name="xmlFileName">xml file name</param> 
        /// <param name="xmlElement">xml element</param>
        /// <param name="overwrite">to overwrite file if it already exists</param>
        /// <returns>XDocument that is the XML document</returns>
        public XDocument CreateXMLFile(string xmlFileName, XElement xmlElement, bool overwrite)
        {
            return CreateXMLFile(xmlFileName, new XDocument(xmlElement), overwrite);
        }

        /// <summary> 
        /// Creates new XML document (does not overwrite existing) with XDocument 
        /// </summary> 
        /// <param name="xmlFileName">xml file name</param> 
        /// <param name="xmlDocument">xml document</param> 
        /// <returns>XDocument that is the XML document</returns>
        public XDocument CreateXMLFile(string xmlFileName, XDocument xmlDocument)
        {
            return CreateXMLFile(xmlFileName, xmlDocument, false);
        }

        /// <summary> 
        /// Creates new XML document 
        /// </summary> 
        /// <param name="xmlFileName">xml file name</param> 
        /// <param name="xmlDocument">xml document</param>
        /// <param name="overwrite">to overwrite file if it already exists</param>
        /// <returns>XDocument that is the XML document</returns>
        public XDocument CreateXMLFile(string xmlFileName, XDocument xmlDocument, bool overwrite)
        {
            if (CreateFile(xmlFileName, overwrite))
            {
                if (xmlDocument != null)
                {
                    xmlDocument.Save(filestream);
                }
            }
            return xmlDocument;
        }

        /// <summary> 
        /// Writes XML document 
        /// </summary> 
        /// <param name="xmlFileName">xml file name</param> 
        /// <param name="xmlDocument">xml document</param> 
        /// <returns>bool if the file was saved</returns>
        public bool WriteXMLFile(string xmlFileName, XDocument xmlDocument)
        {
            bool saved = false;
            if (OpenFile(xmlFileName))
            {
                if (xmlDocument != null)
                {
                    xmlDocument.Save(filestream);
                    saved = true;
                }
            }
            return saved;
        }
        #endregion
    }
}
