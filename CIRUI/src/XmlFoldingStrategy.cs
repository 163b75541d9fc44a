/*
 * Builds fold markers by reading the document text with an XmlReader. The position of each
 * non-empty start element goes onto a stack; at its end tag, a marker is added when the end lies
 * on a later line. A parse error ends the scan quietly and returns the markers found so far.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using ICSharpCode.TextEditor.Document;

namespace CIRUI
{
    /// <summary>
    /// XML 折叠：每个跨行的元素一个折叠块（文本不是合法 XML 时，只保留出错之前找到的折叠块）
    /// </summary>
    public class XmlFoldingStrategy : IFoldingStrategy
    {
        public List<FoldMarker> GenerateFoldMarkers(IDocument document, string fileName, object parseInformation)
        {
            List<FoldMarker> markers = new List<FoldMarker>();
            Stack<Tuple<int, int, string>> starts = new Stack<Tuple<int, int, string>>();
            // DTDs are ignored and no external resources are resolved while parsing.
            XmlReaderSettings settings = new XmlReaderSettings() { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
            try
            {
                using (XmlReader reader = XmlReader.Create(new StringReader(document.TextContent), settings))
                {
                    IXmlLineInfo line = (IXmlLineInfo)reader;
                    while (reader.Read())
                    {
                        // LinePosition 指向名称的首字符（从 1 起）
                        if (reader.NodeType == XmlNodeType.Element && !reader.IsEmptyElement)
                            starts.Push(Tuple.Create(line.LineNumber - 1, line.LinePosition - 2, reader.Name));
                        else if (reader.NodeType == XmlNodeType.EndElement && starts.Count > 0)
                        {
                            Tuple<int, int, string> start = starts.Pop();
                            // Elements that open and close on the same line get no marker.
                            if (line.LineNumber - 1 > start.Item1)
                                markers.Add(new FoldMarker(document, start.Item1, start.Item2, line.LineNumber - 1,
                                    line.LinePosition + reader.Name.Length, FoldType.Unspecified, "<" + start.Item3 + ">"));
                        }
                    }
                }
            }
            catch (XmlException)
            {
            }
            return markers;
        }
    }
}
