using System;
using System.Data;
using System.Xml;

namespace CaltaVan.Parser.Csv
{
	/// <summary>
	/// Converts an XML file into a CSV file: each row element inside the root element is one record,
	/// and each of its child elements one column.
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
			DataRow row = null;
			string colName = null;
			while (nav.Read())
				if (nav.NodeType == XmlNodeType.Element)
				{
					if (nav.LocalName.Equals(_rootNode))
						insideRootNode = true;

					if (insideNode)
					{
						// Each child of a row element is a column, named by its local name in
						// first-seen order.
						colName = nav.LocalName;

						bool foundColumn = false;
						for (int i = 0; i < tble.Columns.Count; i++)
							if (tble.Columns[i].ColumnName == colName)
								foundColumn = true;
						if (!foundColumn)
							tble.Columns.Add(colName);
					}
					else if (nav.LocalName.Equals(_elementNode))
						if (insideRootNode)
						{
							row = tble.NewRow();
							tble.Rows.Add(row);
							insideNode = true;
						}
				}
				else if (nav.NodeType == XmlNodeType.Text && insideNode && colName != null)
					row[colName] = nav.Value;
				else if (nav.NodeType == XmlNodeType.EndElement)
					if (nav.LocalName.Equals(_rootNode))
						insideRootNode = false;
					else if (nav.LocalName.Equals(_elementNode))
						insideNode = false;
					else colName = null;

			nav.Close();
			new DataTable2Csv(tble).WriteToFile(_csvFilePath);
		}
	}
}
