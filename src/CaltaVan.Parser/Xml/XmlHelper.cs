/*
 * Holds the string helper that both CSV loaders apply to every field value.
 */
using System;

namespace CaltaVan.Parser.Xml
{
	public sealed class XmlHelper
	{
		public static string EncodeString(string s)
		{
			s.Replace("<", "&lt;");
			s.Replace(">", "&gt;");
			s.Replace("&", "&amp;");
			return s;
		}
	}
}
