/*
 * Holds one row of property documentation for CSV output: class name, property name, short name
 * and description in columns 0 to 3, plus the property's start position from its StringPosition
 * attribute. Instances come only from Create, which forwards to the private constructor.
 */
using SeldeTo.EDI.Meta;
using DevFsFunctions.CSV;
using System;
using System.Reflection;

namespace CwrParser.Model.Dokumentation
{
    public class PropertyDocumentItem : CsvItem
    {
        [CsvFieldDescription(0, CsvFieldType.String, 0)]
        public string ClassName { get; private set; }
        [CsvFieldDescription(1, CsvFieldType.String, 0)]
        public string PropertyName { get; private set; }
        [CsvFieldDescription(2, CsvFieldType.String, 0)]
        public string ShortName { get; private set; }
        [CsvFieldDescription(3, CsvFieldType.String, 0)]
        public string Description { get; private set; }
        /// <summary>
        /// Not a CSV column; int.MaxValue when the property has no StringPosition, so such rows
        /// come after positioned ones when ordered by Start.
        /// </summary>
        public int Start { get; private set; }

        private PropertyDocumentItem(Type type, System.Reflection.PropertyInfo property, string shortName, string summary) : base()
        {
            StringPositionAttribute positionAttribute = property.GetCustomAttribute<StringPositionAttribute>();
            if (positionAttribute != null)
            {
                this.Start = positionAttribute.Start;
            }
            else
            {
                Start = int.MaxValue;
            }
            ClassName= type.Name;
            PropertyName = property.Name;
            ShortName = shortName;
            Description = summary;
        }

        public static PropertyDocumentItem Create(Type type, System.Reflection.PropertyInfo property, string shortName, string summary)
        {
            return new PropertyDocumentItem(type, property, shortName, summary);
        }
    }
}
