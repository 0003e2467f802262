using System.Xml;

namespace TELTATRO.XmlKit
{
    public static class XmlNodeExtensions
    {
        /// <summary>
        /// The first descendant element of that name whose attribute has that value, or null.
        /// </summary>
        public static XmlNode LookupDescendantWithAttribute(this XmlNode node, string elementName, string attribute, string value)
        {
            foreach (XmlNode descendant in node.SelectNodes("descendant::*"))
            {
                if (descendant.LocalName == elementName && descendant.Attributes[attribute]?.Value == value)
                {
                    return descendant;
                }
            }
            return null;
        }
    }
}
