/*
 * Produces a semicolon-separated CSV of every public property marked with JsonShortAttribute on
 * the concrete classes of this assembly whose namespace starts with "CwrParser.Model", together
 * with its short name and XML summary. GetAllShortAttributes walks the types and
 * GetShortNameOfProperties the properties of each type. GetShortNameDocumentation flattens the
 * result, ordered by type name and then by Start. Before writing, it runs WriteShortNameCheck,
 * which prints consistency findings to the console without changing the output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using SeldeTo.EDI.JSON;
using CwrParser.Model.DetailRecords;
using DevFsFunctions.CSV;
using DevFsFunctions.Documentation;
using DevFsFunctions.Logging;
using CwrParser.Model.Dokumentation;
using CwrParser.Model.Hierarchy;

namespace CwrParser.Functions
{
    public class Documentation
    {
        public static MemoryStream GetShortNameDocumentation(PropertyXMLDocumentation xmlDocumentation, Log log)
        {
            var docu = GetAllShortAttributes(xmlDocumentation);
            
            var list = new List<PropertyDocumentItem>();
            foreach (var item in docu.Keys.OrderBy(x=> x.Name))
            {
                list.AddRange(docu[item].OrderBy(x => x.Start));
            }

            WriteShortNameCheck(docu);
            
            var stream = CsvParser.CreateCsv(list, ";", true, Encoding.Default, log);
            // The stream is rewound so the caller reads the CSV from its start rather than from
            // the end where writing stopped.
            stream.Seek(0, SeekOrigin.Begin);
            return stream;
        }

        private static void WriteShortNameCheck(Dictionary<Type, HashSet<PropertyDocumentItem>> docu)
        {
            // check for doubles
            foreach (var key in docu.Keys)
            {
                var doubleCheck = new HashSet<string>();
                foreach (var item in docu[key])
                {
                    // The set itself compares case-sensitively, so the case-insensitive test goes
                    // through the LINQ Contains overload, a linear scan; "Id" and "ID" in one type
                    // are reported as a double.
                    if (doubleCheck.Contains(item.ShortName, StringComparer.OrdinalIgnoreCase))
                        Console.WriteLine($"Double in {key.Name}: {item.ShortName}");
                    else
                        doubleCheck.Add(item.ShortName);
                }
            }

            // check for properties which are used in multiple classes.
            var propCheck = new Dictionary<string, string>();
            foreach (var key in docu.Keys)
            {
                foreach (var item in docu[key])
                {
                    // The first short name seen for a property name becomes the reference; later
                    // types are compared against it with a case-sensitive Equals, so "Id" against
                    // "ID" is reported here too.
                    if (propCheck.TryGetValue(item.PropertyName, out string shortName) == false)
                        propCheck.Add(item.PropertyName, item.ShortName);
                    else
                    {
                        if (shortName.Equals(item.ShortName) == false)
                            Console.WriteLine($"Inkosistenz: {item.PropertyName}: {shortName} | {item.ShortName}");

                    }
                }
            }


            Console.WriteLine("done.");
        }

        /// <summary>
        ///     returns a dictionary of all record types for which their property short name
        ///     attributes have been found (inluding one without any)
        /// </summary>
        private static Dictionary<Type, HashSet<PropertyDocumentItem>> GetAllShortAttributes(PropertyXMLDocumentation xmlDocu)
        {
            var dictionary = new Dictionary<Type, HashSet<PropertyDocumentItem>>();
            var assembly = Assembly.GetExecutingAssembly();
            var types = assembly.GetTypes();
            foreach (var type in types)
            {
                if (type.IsClass && type.IsAbstract == false)
                {
                    // The prefix test also matches sub-namespaces such as
                    // CwrParser.Model.DetailRecords; a type without a namespace gives null, which
                    // the ?? false excludes.
                    if (type.Namespace?.StartsWith("CwrParser.Model") ?? false)
                    {
                        // Every matching type gets an entry, even one whose set stays empty.
                        dictionary.Add(type, GetShortNameOfProperties(type, xmlDocu));
                    }
                }
            }

            return dictionary;
        }

        private static HashSet<PropertyDocumentItem> GetShortNameOfProperties(Type type, PropertyXMLDocumentation xmlDocu)
        {
            var list = new HashSet<PropertyDocumentItem>();
            // Without binding flags only public properties are returned, so a non-public property
            // carrying the attribute is not listed.
            var properties = type.GetProperties();
            foreach (var property in properties)
            {
                if (Attribute.GetCustomAttribute(property, typeof(JsonShortAttribute)) is JsonShortAttribute att)
                {
                    list.Add(PropertyDocumentItem.Create(type, property, att.ShortName, xmlDocu.GetSummary(property, false)));
                }
            }

            return list;
        }
    }
}
