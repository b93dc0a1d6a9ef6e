/*
 * Reads comma-separated records from a byte stream one byte at a time, keeping the last byte read
 * in _current so each parsing step can see where the previous one stopped. GetCsvLine collects
 * fields from GetField until the stop byte is not a comma. GetField hands quoted sections to
 * GetQuotedField, and GetTable builds a DataTable from all remaining lines.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Text;

namespace CaltaVan.Parser.Csv
{
	public class CsvReader: IDisposable
	{
		private System.IO.Stream _stream;
		private int _current;

		public CsvReader(Stream stream, Encoding encoding): this(stream)
		{
		}

		public CsvReader(Stream stream)
		{
			_stream = stream;
		}

		public CsvReader(string filename, Encoding encoding): this(filename)
		{
		}

		public CsvReader(string filename)
		{
			// FileShare.None makes other opens of the file fail until Close is called.
			_stream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.None);
		}

		public void Close()
		{
			if (_stream != null)
			{
				_stream.Close();
				_stream = null;
			}
		}

		public void Dispose()
		{
			Close();
		}

		public DataTable GetTable()
		{
			DataTable tble = new DataTable();

			string[] csvLine = GetCsvLine();
			if (csvLine == null) return tble;

			foreach (string col in csvLine)
				tble.Columns.Add(col);

			csvLine = GetCsvLine();
			while (csvLine != null)
			{
				DataRow row = tble.NewRow();

				for (int i = 0; i < csvLine.Length && i < tble.Columns.Count; i++)
					row[tble.Columns[i]] = csvLine[i];

				tble.Rows.Add(row);
				csvLine = GetCsvLine();
			}

			tble.AcceptChanges();

			return tble;
		}

		public string[] GetCsvLine()
		{
			if (_current == -1)
				return null;

			ArrayList fields = new ArrayList();
			string f = GetField();

			fields.Add(f);
			while (_current == ',')
			{
				f = GetField();
				fields.Add(f);
			}

			if (fields.Count < 1)
				return null;

			// A lone empty field means a blank line and is skipped by recursing. With CRLF
			// endings, the \n after each \r reads as such a line, and the recursion also returns
			// null once the stream ends.
			if (fields.Count == 1 && fields[0].ToString().Length == 0)
				return GetCsvLine();

			return (string[]) fields.ToArray(typeof (string));
		}

		private string GetField()
		{
			if (_current == -1)
				return "";

			_current = _stream.ReadByte();
			StringBuilder builder = new StringBuilder();
			while (_current != '\r' && _current != '\n' && _current != ',' && _current != -1)
			{
				if (_current == '"')
				{
					GetQuotedField(builder);

					if (_current == '\r' || _current == '\n' || _current == ',' ||
						_current == -1)
					{
						break;
					}
				}

				builder.Append((char) _current);
				_current = _stream.ReadByte();
			}

			return builder.ToString();
		}

		private void GetQuotedField(StringBuilder builder)
		{
			_current = _stream.ReadByte();
			while (_current != '"' && _current != -1)
			{
				builder.Append((char) _current);
				_current = _stream.ReadByte();
			}

			// After a closing quote the next byte is read; a second quote means an escaped quote,
			// so "a""b" yields a"b and quoted reading resumes.
			if (_current != '\r' && _current != '\n' && _current != ',' && _current != -1)
			{
				_current = _stream.ReadByte();
				if (_current == '"')
				{
					builder.Append("\"");
					GetQuotedField(builder);
				}
			}
		}
	}
}
