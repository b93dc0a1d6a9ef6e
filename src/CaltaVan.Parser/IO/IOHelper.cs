/*
 * Static helpers that read and write whole text and XML files; both writers use Encoding.Default
 * and replace any existing file.
 */
using System.IO;
using System.Text;
using System.Xml;

namespace CaltaVan.Parser.IO
{
	public sealed class IOHelper
	{
		public static void WriteXmlFile(XmlDocument xml, string filePath)
		{
			XmlTextWriter xmlWtr = new XmlTextWriter(filePath, Encoding.Default);

			xmlWtr.Formatting = Formatting.Indented;
			xml.WriteTo(xmlWtr);
			xmlWtr.Flush();
			xmlWtr.Close();
		}

		public static void WriteFile(string content, string fileName)
		{
			StreamWriter sw = new StreamWriter(fileName, false, Encoding.Default);
			sw.Write(content);
			sw.Flush();
			sw.Close();
		}

		public static string ReadFile(string filePath)
		{
			// StreamReader detects the encoding from a byte order mark and otherwise reads UTF-8.
			StreamReader sr = new StreamReader(filePath);
			string content = sr.ReadToEnd();
			sr.Close();
			return content;
		}

		public static XmlDocument ReadXmlFile(string filePath)
		{
			XmlTextReader reader = new XmlTextReader(filePath);
			// With no resolver, external entities and DTDs named in the file are not fetched.
			reader.XmlResolver = null;
			XmlDocument xml = new XmlDocument();
			xml.Load(reader);
			reader.Close();
			return xml;
		}
	}
}
