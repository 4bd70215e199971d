/*
 * Builds an ImageMap from XML that names an image resource and lists rows and columns, turning
 * them into a grid of rectangles. The string overload wraps the text in a StringReader and passes
 * it to the reader overload. Each rectangle is stored under the row key, two dollar signs, then
 * the column key, and its position is the sum of the widths and heights that come before it.
 */
using System;
using System.Drawing;
using System.Xml;
using System.Reflection;
using System.IO;
using System.Resources;

namespace Ixdario.Windows
{
    class ImageMapSerializer
    {
        public static ImageMap Deserialize(string xml, Assembly assembly)
        {
            // Convert string content in XML format to TextReader object

            StringReader xmlStream = new StringReader(xml);

            return Deserialize(xmlStream, assembly);
        }

        public static ImageMap Deserialize(TextReader reader, Assembly assembly)
        {
            ImageMap result = new ImageMap();

            // 讀取 XML
            XmlDocument xmlDoc = new XmlDocument();
            // With a null resolver the loader does not fetch external DTDs or entities.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(reader);

            int x = 0;
            int y = 0;

            // 讀取 Image
            XmlNode imageNode = xmlDoc.SelectSingleNode("/ImageMap/Image");
            if (imageNode != null)
            {
                string typeName = imageNode.Attributes["Type"].Value;
                string key = imageNode.Attributes["Name"].Value;

                // Type serves as the resource base name looked up in the given assembly and Name
                // as the resource key; a resource that is not an Image leaves Image null.
                ResourceManager resourceManager = new ResourceManager(typeName, assembly);
                result.Image = resourceManager.GetObject(key) as Image;
            }


            // 執行每一個 Row
            foreach (XmlNode row in xmlDoc.SelectNodes("ImageMap/Rows/Row"))
            {
                string rowKey = string.Empty;
                int height = 0;
                XmlAttribute XA;

                XA = row.Attributes["Key"];
                if (XA != null)
                    rowKey = XA.Value;

                // A missing Key or Height leaves an empty key or a zero height, and a non-numeric
                // value makes int.Parse throw.
                XA = row.Attributes["Height"];
                if (XA != null)
                    height = int.Parse(XA.Value);

                // 執行每一個 Column
                foreach (XmlNode column in xmlDoc.SelectNodes("ImageMap/Columns/Column"))
                {
                    string columnKey = string.Empty;
                    int width = 0;
                    XA = column.Attributes["Key"];
                    if (XA != null)
                        columnKey = XA.Value;

                    XA = column.Attributes["Width"];
                    if (XA != null)
                        width = int.Parse(XA.Value);

                    // Example: rows of height 20 and 30 with columns of width 10 and 15 put the
                    // second row's second cell at x 10, y 20, sized 15 by 30.
                    result.Add(
                        string.Format("{0}$${1}", rowKey, columnKey),
                        new Rectangle(x, y, width, height));

                    x = x + width;
                }

                // x returns to the left edge for each row while y grows by the row's height.
                x = 0;
                y = y + height;
            }

            return result;
        }
    }
}
