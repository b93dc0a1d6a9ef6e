/*
 * Turns a CSV file into a DataTable by pulling lines from CsvReader. Column names come either from
 * the first line or as generated col0, col1 and so on, and each field passes through
 * XmlHelper.EncodeString before it is stored.
 */
using System;
using System.Data;
using CaltaVan.Parser.Xml;

namespace CaltaVan.Parser.Csv
{
	public class Csv2DataTable
	{
		private string _csvFilePath;
		private bool _hasColumnHeadings;

		public Csv2DataTable(string csvFilePath)
		{
			_csvFilePath = csvFilePath;
			_hasColumnHeadings = true;
		}

		public Csv2DataTable(string csvFilePath, bool hasColumnHeadings)
		{
			_csvFilePath = csvFilePath;
			_hasColumnHeadings = hasColumnHeadings;
		}

		public DataTable CreateDataTable()
		{
			DataTable tble = new DataTable();

			CsvReader reader = new CsvReader(_csvFilePath);

			string[] csvLine = reader.GetCsvLine();
			if (_hasColumnHeadings)
			{
				// first row has fieldnames
				//  all other rows have values
				if (csvLine != null)
					foreach (string col in csvLine)
						tble.Columns.Add(col.Replace(" ", "_"));
				else
				{
					reader.Close();
					return null;
				}
				// Only the headings branch reads the next line here; without headings the first
				// line stays in csvLine and becomes the first data row.
				csvLine = reader.GetCsvLine();
			}
			else
			{
				// assign field numbers as fieldnames
				if (csvLine != null)
					for (int i = 0; i < csvLine.Length; i++)
						tble.Columns.Add(string.Format("col{0}", i.ToString()));
				else
				{
					reader.Close();
					return null;
				}
			}
			while (csvLine != null)
			{
				DataRow row = tble.NewRow();

				// Fields past the column count are dropped, and a shorter line leaves its trailing
				// columns DBNull.
				for (int i = 0; i < csvLine.Length && i < tble.Columns.Count; i++)
				{
					row[i] = XmlHelper.EncodeString(csvLine[i]);
				}

				tble.Rows.Add(row);
				csvLine = reader.GetCsvLine();
			}

			reader.Close();
			return tble;
		}
	}
}
