// Stand-in for the maker's utility library DevFsFunctions (not published): reads the summaries of
// properties from an assembly's XML documentation file. Written from its callers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using DevFsFunctions.Logging;

namespace DevFsFunctions.Documentation
{
    public class PropertyXMLDocumentation
    {
        private readonly Dictionary<string, string> _summaries = new Dictionary<string, string>();

        private PropertyXMLDocumentation() { }

        /// <summary>
        /// Reads the XML documentation file beside the assembly (same name, extension .xml). A null
        /// assembly or a missing file gives a documentation without summaries.
        /// </summary>
        public static PropertyXMLDocumentation Create(Assembly assembly, Log log)
        {
            var result = new PropertyXMLDocumentation();
            if (assembly == null || string.IsNullOrEmpty(assembly.Location))
                return result;

            var fileName = Path.ChangeExtension(assembly.Location, ".xml");
            if (!File.Exists(fileName))
            {
                log?.Add("No XML documentation [" + fileName + "] found for assembly [" + assembly.GetName().Name + "].", EnumLogLevel.Info);
                return result;
            }

            try
            {
                foreach (var member in XDocument.Load(fileName).Descendants("member"))
                {
                    var name = member.Attribute("name")?.Value;
                    var summary = member.Element("summary");
                    if (name != null && name.StartsWith("P:") && summary != null)
                        result._summaries[name.Substring(2)] = string.Concat(summary.Nodes().Select(NodeText)).Trim();
                }
            }
            catch (Exception ex)
            {
                log?.Add("The XML documentation [" + fileName + "] could not be read: " + ex.GetBaseException().Message, EnumLogLevel.Warning);
            }
            return result;
        }

        private static string NodeText(XNode node)
        {
            if (node is XElement element)
                return element.Attribute("cref")?.Value.Split('.').Last() ?? element.Value;
            return (node as XText)?.Value ?? string.Empty;
        }

        /// <summary>
        /// The summary of the property as written in the documentation, or null when it has none.
        /// Without keepLineBreaks the text comes back on one line.
        /// </summary>
        public string GetSummary(PropertyInfo property, bool keepLineBreaks)
        {
            if (property?.DeclaringType == null || !_summaries.TryGetValue(property.DeclaringType.FullName + "." + property.Name, out var summary))
                return null;
            var lines = summary.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0);
            return keepLineBreaks ? string.Join(Environment.NewLine, lines) : Regex.Replace(string.Join(" ", lines), @"\s+", " ");
        }
    }
}
