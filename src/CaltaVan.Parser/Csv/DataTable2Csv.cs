/*
 * Writes a DataTable as CSV, either into one string or to a file. It produces a heading line of
 * column names and then one line per row, with every value wrapped in double quotes, separated by
 * commas and ended with CRLF.
 */
using System;
using System.Data;
using System.IO;

namespace CaltaVan.Parser.Csv
{
	public class DataTable2Csv
	{
		private DataTable _data;

		public DataTable2Csv(DataTable data)
		{
			_data = data;
		}

		public string Convert()
		{
			string csvString = MakeHeadings();
			for (int i = 0; i < _data.Rows.Count; i++)
				csvString += MakeRow(i);

			return csvString;
		}

		public void WriteToFile(string filePath)
		{
			using (StreamWriter sw = new StreamWriter(filePath))
			{
				sw.Write(MakeHeadings());
				for (int i = 0; i < _data.Rows.Count; i++)
					sw.Write(MakeRow(i));
				sw.Close();
			}
		}

		private string MakeCsvCompatableString(string s)
		{
			// Inner quotes are doubled, so He said "hi" becomes "He said ""hi""", which CsvReader
			// reads back as the original text.
			s = s.Replace("\"", "\"\"");
			s = string.Format("\"{0}\"", s);
			return s;
		}

		private string MakeHeadings()
		{
			string row = "";
			int i;
			for (i = 0; i < _data.Columns.Count; i++)
			{
				row += MakeCsvCompatableString(_data.Columns[i].ColumnName);
				row += ",";
			}
			row = row.TrimEnd(new char[1] {','});
			row += "\r\n";
			return row;
		}

		private string MakeRow(int rowNum)
		{
			string row = "";
			int i;
			for (i = 0; i < _data.Columns.Count; i++)
				row = row + MakeCsvCompatableString(_data.Rows[rowNum][i].ToString()) + ",";
			row = row.TrimEnd(new char[1] {','});
			row += "\r\n";
			return row;
		}
	}
}
