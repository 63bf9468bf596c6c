using System;
using SeldeTo.EDI.Meta;

namespace CwrParser.Model
{
    /// <summary>
    /// The attribute used to attribute the format of a CWR-DF-2.1 string-based data part field.
    /// </summary>
    public class FormatAttribute : Attribute
    {
        /// <summary>
        /// The expected field format, fixed at construction because the setter is private.
        /// </summary>
        public DataTypEnumeration Format { get; private set; }

        public FormatAttribute(DataTypEnumeration format)
        {
            Format = format;
        }
    }
}
