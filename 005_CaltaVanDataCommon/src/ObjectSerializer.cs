using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using System.IO;


namespace CaltaVan.Data.Common
{
    /// <summary>
    /// Converts n Object to and from a Base64 string.
    /// </summary>
    /// <remarks>http://www.aspalliance.com/archive.aspx?a=357&amp;p=RSS&amp;num=24</remarks>
    public static class ObjectSerializer
    {
        /// <summary>
        /// Serializes an object into a Base 64 string.
        /// </summary>
        /// <remarks>Useful for storing an object within view state which significantly reduces the size of the hidden form field.</remarks>
        /// <param name="o">Object to be serialized.</param>
        /// <returns>Base 64 string representation of the object</returns>
        public static string ToBase64String(object o)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                // serialize the items into a memory stream
                BinaryFormatter bf = new BinaryFormatter();
                bf.Serialize(ms, o);

                // return the base 64 string
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        /// <summary>
        /// Deserializes an object from an Base 64 string.
        /// </summary>
        /// <param name="value">Base 64 string representation of the object.</param>
        /// <returns>Deserialized object.</returns>
        public static object FromBase64String(string value)
        {
            BinaryFormatter bf = new BinaryFormatter();
            using (MemoryStream ms = new MemoryStream(Convert.FromBase64String(value)))
            {
                return bf.Deserialize(ms);
            }
        }


        /// <summary>
        /// Deserializes an object from a Base 64 string
        /// </summary>
        /// <typeparam name="T">Base Type</typeparam>
        /// <param name="value">Base 64 string representation of the object.</param>
        /// <returns></returns>
        public static T FromBase64String<T>(string value)
        {
            return (T)FromBase64String(value);
        }

        /// <summary>
        /// Serializes the object into an XML string.
        /// </summary>
        /// <param name="o">The o.</param>
        /// <returns></returns>
        public static string ToXml(object o)
        {
            XmlSerializer xmlSerializer = new XmlSerializer(o.GetType());
            StringWriter textWriter = new StringWriter();
            xmlSerializer.Serialize(textWriter, o);
            return textWriter.ToString();
        }

        /// <summary>
        /// Deserializes an object from an XML string.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="xml">The object's XML string representation.</param>
        /// <returns></returns>
        public static T FromXml<T>(string xml)
        {
            return (T)FromXml(xml, typeof(T));
        }


        /// <summary>
        /// Deserializes an object from an XML string.
        /// </summary>
        /// <param name="xml">The XML string.</param>
        /// <param name="type">The type.</param>
        /// <returns></returns>
        public static object FromXml(string xml, Type type)
        {
            XmlSerializer ser = new XmlSerializer(type);
            StringReader sr = new StringReader(xml);



            return ser.Deserialize(sr);
        }


        /// <summary>
        /// Deep copy of an object.
        /// </summary>
        /// <param name="o">The o.</param>
        /// <param name="type">The type.</param>
        /// <returns></returns>
        public static object Clone(object o, Type type)
        {
            return FromXml(ToXml(o), type);
        }


        /// <summary>
        /// Deep copy of an object.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="o">The o.</param>
        /// <returns></returns>
        public static T Clone<T>(object o)
        {
            return (T)Clone(o, typeof(T));

        }





    }
}
