/*
 * Writes a CSV file out as XML through a DataSet. The CSV is loaded with its first line as column
 * names, and an optional map file of field elements can then rename columns. The DataSet is named
 * by the root node and holds one table named by the element node, so each CSV data line becomes
 * one element-node element under the root.
 */
using System;
using System.Data;
using System.Globalization;
using System.Xml;
using CaltaVan.Parser.IO;
using CaltaVan.Parser.Xml;

namespace CaltaVan.Parser.Csv
{
	public class Csv2Xml
	{
		private string _csvFilePath;
		private string _xmlFilePath;
		private string _xmlFieldMapFilePath;
		private string _rootNode;
		private string _elementNode;

		public Csv2Xml(string csvFilePath, string xmlFilePath, string rootNode, string elementNode)
			: this(csvFilePath, xmlFilePath, null, rootNode, elementNode)
		{
		}

		public Csv2Xml(string csvFilePath, string xmlFilePath, string xmlMapFilePath, string rootNode, string elementNode)
		{
			_csvFilePath = csvFilePath;
			_xmlFilePath = xmlFilePath;
			_xmlFieldMapFilePath = xmlMapFilePath;
			_rootNode = rootNode;
			_elementNode = elementNode;
		}

		public void CreateXml()
		{
			XmlDocument mapDoc;

			// The map is fully parsed first, so a malformed map file throws before any output is
			// written.
			if (_xmlFieldMapFilePath != null)
				mapDoc = IOHelper.ReadXmlFile(_xmlFieldMapFilePath);
			else mapDoc = null;

			// An empty CSV file gives a table with no columns and no rows.
			DataTable tble = LoadCsvFile() ?? new DataTable();
			tble.TableName = _elementNode;

			if (mapDoc != null)
			{
				XmlTextReader nav = new XmlTextReader(_xmlFieldMapFilePath);
				nav.XmlResolver = null;
				while (nav.Read())
					if (nav.NodeType == XmlNodeType.Element && nav.LocalName.Equals("field"))
					{
						string name = "", ordinal = "";
						while (nav.MoveToNextAttribute())
						{
							ordinal = nav.GetAttribute("original");
							name = nav.GetAttribute("name");

							double ordinalNumber = -1;
							// The original attribute is a zero-based column index: with three
							// columns, original="3" adds a fourth column and names it, while
							// original="5" adds one column but renames nothing.
							if (double.TryParse(ordinal, NumberStyles.Integer, new NumberFormatInfo(), out ordinalNumber))
							{
								int columnNumber = Convert.ToInt32(ordinalNumber);
								if (tble.Columns.Count <= columnNumber)
									tble.Columns.Add(new DataColumn());

								if (tble.Columns.Count > columnNumber && !string.IsNullOrEmpty(name))
									tble.Columns[columnNumber].ColumnName = name;
							}
						}
					}
				nav.Close();
			}

			DataSet ds = new DataSet(_rootNode);
			ds.Tables.Add(tble);
			// WriteSchema writes the inline XSD ahead of the row elements.
			ds.WriteXml(_xmlFilePath, XmlWriteMode.WriteSchema);
		}

		/// <summary>
		/// Returns null when the CSV yields no lines; spaces in headings become underscores, so
		/// "First Name" becomes First_Name.
		/// </summary>
		private DataTable LoadCsvFile()
		{
			DataTable tble = new DataTable();

			CsvReader reader = new CsvReader(_csvFilePath);

			string[] csvLine = reader.GetCsvLine();
			if (csvLine != null)
				foreach (string col in csvLine)
					tble.Columns.Add(col.Replace(" ", "_"));
			else
			{
				reader.Close();
				return null;
			}

			csvLine = reader.GetCsvLine();
			while (csvLine != null)
			{
				DataRow row = tble.NewRow();

				for (int i = 0; i < csvLine.Length && i < tble.Columns.Count; i++)
					row[i] = XmlHelper.EncodeString(csvLine[i]);

				tble.Rows.Add(row);
				csvLine = reader.GetCsvLine();
			}

			reader.Close();
			return tble;
		}
	}
}
