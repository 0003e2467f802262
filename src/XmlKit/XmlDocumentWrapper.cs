/*
 * Loads an XmlDocument from the filesystem path of an IUrl location.
 */
using System.Xml;
using TELTATRO.CoreKit;

namespace TELTATRO.XmlKit
{
    public static class XmlDocumentWrapper
    {
        public static void Load(XmlDocument document, IUrl url)
        {
            document.Load(url.ToFileSystemPath());
        }
    }
}
