using System;
using System.Data;
using System.Xml;

namespace CaltaVan.Parser.Csv
{
	/// <summary>
	/// Reads an XML file and tracks the root and row elements, keeping a DataTable for the columns.
	/// </summary>
	public class Xml2Csv
	{
		private string _csvFilePath;
		private string _xmlFilePath;
		private string _xmlFieldMapFilePath;
		private string _rootNode;
		private string _elementNode;

		public Xml2Csv(string csvFilePath, string xmlFilePath, string rootNode, string elementNode)
			: this(csvFilePath, xmlFilePath, null, rootNode, elementNode)
		{
		}

		public Xml2Csv(string csvFilePath, string xmlFilePath, string xmlMapFilePath, string rootNode, string elementNode)
		{
			_csvFilePath = csvFilePath;
			_xmlFilePath = xmlFilePath;
			_xmlFieldMapFilePath = xmlMapFilePath;
			_rootNode = rootNode;
			_elementNode = elementNode;
		}

		public void CreateCsv()
		{
			DataTable tble = new DataTable();

			// load XML file
			XmlTextReader nav = new XmlTextReader(_xmlFilePath);
			// With no resolver, external entities and DTDs are not fetched while reading.
			nav.XmlResolver = null;

			// The row element counts only between the start and end of the root element, and the
			// two flags follow those tags.
			bool insideRootNode = false;
			bool insideNode = false;
			while (nav.Read())
				if (nav.NodeType == XmlNodeType.Element)
				{
					if (nav.LocalName.Equals(_rootNode))
						insideRootNode = true;

					if (nav.LocalName.Equals(_elementNode))
						if (insideRootNode)
						{
							if (insideRootNode)
							{
								string colName = nav.LocalName;
								string value = nav.Value;

								bool foundColumn = false;
								for (int i = 0; i < tble.Columns.Count; i++)
									if (tble.Columns[i].ColumnName == colName)
										foundColumn = true;
							}
							insideNode = true;
						}
				}
				else if (nav.NodeType == XmlNodeType.EndElement)
					if (nav.LocalName.Equals(_rootNode))
						insideRootNode = false;
					else if (nav.LocalName.Equals(_elementNode))
						insideNode = false;
		}
	}
}
