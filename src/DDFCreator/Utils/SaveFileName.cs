/*
 * Reads the name and vendor children of the document's information node once, when constructed,
 * and offers them as a file name. If either child appears more than once, the last one wins.
 */
using System;
using System.Xml;

namespace DDFCreator.Utils
{
    public class SaveFileName
    {
        private XmlNode node;
        private XMLUtil ddf;

        private String name = "";
        private String vendor = "";

        public SaveFileName(XMLUtil newDDF)
        {
            ddf = newDDF;
            getData();
        }

        private void getData()
        {
            node = ddf.getNode("information");
            if (node != null)
            {
                foreach (XmlNode n in node.ChildNodes)
                {
                    if (n.Name == "name")
                    {
                        name = n.InnerText;
                    }
                    else if (n.Name == "vendor")
                    {
                        vendor = n.InnerText;
                    }
                }
            }
        }

        public string newFileName
        {
            get
            {
                if (name == "" && vendor == "")
                {
                    return "";
                }
                else
                {
                    // Vendor "X" and name "Y" give "X Y"; with only the vendor set, the result is
                    // "X " with a trailing space.
                    return vendor + " " + name;
                }
            }
        }
    }
}
