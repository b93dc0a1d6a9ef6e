/*
 * xUnit tests for the CSV and XML conversion classes and the file helpers. Each instance creates
 * its own directory under the temp path and deletes it with its contents on Dispose. Write places
 * named files in that directory, so tests cannot see each other's files. The People sample covers
 * a quoted comma, doubled quotes, a row with an extra field and a short row.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Xml;
using CaltaVan.Parser.Csv;
using CaltaVan.Parser.IO;
using Xunit;

namespace CaltaVan.Tests
{
    public class ParserTests : IDisposable
    {
        /// <summary>
        /// A GUID in N form gives each instance its own directory name, and xUnit builds a new
        /// instance for every test.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public ParserTests() { Directory.CreateDirectory(_dir); }

        public void Dispose() { Directory.Delete(_dir, true); }

        private string Write(string name, string content)
        {
            var path = Path.Combine(_dir, name);
            File.WriteAllText(path, content);
            return path;
        }

        /// <summary>
        /// A two-column header, then a field holding a comma, a field with escaped quotes followed
        /// by a third value, and a row with a single value.
        /// </summary>
        private const string People = "First Name,Age\r\n\"Smith, Ann\",30\r\n\"Bo \"\"B\"\"\",41,extra\r\nCy\r\n";

        [Fact]
        public void ReaderSplitsQuotedFieldsAndSkipsBlankLines()
        {
            // Quoted fields may hold commas and doubled quotes, the blank line is skipped, and a
            // trailing comma gives an empty last field. Null marks the end of input.
            var reader = new CsvReader(new MemoryStream(Encoding.ASCII.GetBytes("a,\"b,c\",\"d\"\"e\"\r\n\r\nx,\r\n")));
            Assert.Equal(new[] { "a", "b,c", "d\"e" }, reader.GetCsvLine());
            Assert.Equal(new[] { "x", "" }, reader.GetCsvLine());
            Assert.Null(reader.GetCsvLine());

            var table = new CsvReader(new MemoryStream(Encoding.ASCII.GetBytes(People))).GetTable();
            Assert.Equal("First Name", table.Columns[0].ColumnName);
            // GetTable takes the first line as column names, which leaves three data rows.
            Assert.Equal(3, table.Rows.Count);
            Assert.Equal("Smith, Ann", table.Rows[0][0]);
        }

        [Fact]
        public void CsvToDataTableNamesColumnsAndFitsRows()
        {
            var path = Write("people.csv", People);
            var table = new Csv2DataTable(path).CreateDataTable();
            // The space in the header becomes an underscore. Only the header's two columns are
            // kept, so the extra value is dropped, and the short row's missing Age is DBNull.
            Assert.Equal(new[] { "First_Name", "Age" }, new[] { table.Columns[0].ColumnName, table.Columns[1].ColumnName });
            Assert.Equal(2, table.Columns.Count);
            Assert.Equal("Bo \"B\"", table.Rows[1][0]);
            Assert.Equal(DBNull.Value, table.Rows[2][1]);

            // With false the first line counts as data, columns get names such as col1 for the
            // second one, and all four lines become rows.
            var numbered = new Csv2DataTable(path, false).CreateDataTable();
            Assert.Equal("col1", numbered.Columns[1].ColumnName);
            Assert.Equal(4, numbered.Rows.Count);
            // An empty file gives null rather than an empty table.
            Assert.Null(new Csv2DataTable(Write("empty.csv", "")).CreateDataTable());
        }

        [Fact]
        public void CsvToXmlWritesSchemaAndAppliesTheFieldMap()
        {
            var csv = Write("people.csv", People);
            // The map renames column 0 to Name and names a third column Town while Age stays
            // second. The schema written with the XML lets ReadSchema restore these names and the
            // data set name.
            var map = Write("map.xml", "<map><field original=\"0\" name=\"Name\"/><field original=\"2\" name=\"Town\"/></map>");
            var xml = Path.Combine(_dir, "people.xml");
            new Csv2Xml(csv, xml, map, "people", "person").CreateXml();

            var set = new DataSet();
            set.ReadXml(xml, XmlReadMode.ReadSchema);
            var table = set.Tables["person"];
            Assert.Equal("people", set.DataSetName);
            Assert.Equal(new[] { "Name", "Age", "Town" }, new[] { table.Columns[0].ColumnName, table.Columns[1].ColumnName, table.Columns[2].ColumnName });
            Assert.Equal("Smith, Ann", table.Rows[0]["Name"]);

            // Even an empty CSV produces XML that reads back with the data set name.
            new Csv2Xml(Write("empty.csv", ""), xml, "people", "person").CreateXml();
            set = new DataSet();
            set.ReadXml(xml, XmlReadMode.ReadSchema);
            Assert.Equal("people", set.DataSetName);
        }

        [Fact]
        public void DataTableToCsvQuotesEveryValue()
        {
            var table = new DataTable();
            table.Columns.Add("Name");
            table.Columns.Add("Age", typeof(int));
            table.Rows.Add("a\"b", 5);
            // Every header and value is quoted and inner quotes are doubled, so a"b becomes "a""b"
            // and the int 5 becomes "5". Each line ends with CRLF.
            const string expected = "\"Name\",\"Age\"\r\n\"a\"\"b\",\"5\"\r\n";
            Assert.Equal(expected, new DataTable2Csv(table).Convert());

            var path = Path.Combine(_dir, "out.csv");
            new DataTable2Csv(table).WriteToFile(path);
            Assert.Equal(expected, File.ReadAllText(path));
        }

        [Fact]
        public void XmlToCsvGivesTheCsvValuesBack()
        {
            var xml = Path.Combine(_dir, "people.xml");
            var csv = Path.Combine(_dir, "back.csv");
            new Csv2Xml(Write("people.csv", People), xml, "people", "person").CreateXml();
            new Xml2Csv(csv, xml, "people", "person").CreateCsv();

            // The round trip keeps the underscore header, drops the extra field, and writes the
            // missing Age as an empty quoted value.
            Assert.Equal("\"First_Name\",\"Age\"\r\n\"Smith, Ann\",\"30\"\r\n\"Bo \"\"B\"\"\",\"41\"\r\n\"Cy\",\"\"\r\n", File.ReadAllText(csv));
        }

        [Fact]
        public void HelpersRoundTripTextAndXml()
        {
            var text = Path.Combine(_dir, "a.txt");
            // The text contains a bare \n and must come back unchanged, so neither helper may
            // rewrite line endings.
            IOHelper.WriteFile("line one\nline two", text);
            Assert.Equal("line one\nline two", IOHelper.ReadFile(text));

            var doc = new XmlDocument();
            doc.LoadXml("<root><item id=\"1\">x</item></root>");
            var path = Path.Combine(_dir, "a.xml");
            IOHelper.WriteXmlFile(doc, path);
            Assert.Equal("x", IOHelper.ReadXmlFile(path).SelectSingleNode("/root/item[@id='1']").InnerText);
        }
    }
}
