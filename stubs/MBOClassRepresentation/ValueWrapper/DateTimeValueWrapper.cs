// Stand-in for the host program's business-object model (not published), written from its callers
// (003_CwrParserModel, 004_CwrParserPlugin).

using System;

namespace MBOClassRepresentation.ValueWrapper
{
    /// <summary>
    /// Reference-type holder for a date, so "no date" is a null wrapper.
    /// </summary>
    public class DateTimeValueWrapper
    {
        public DateTimeValueWrapper(DateTime value)
            : this(value, null)
        {
        }

        /// <summary>The second argument is an optional source/context object (callers pass null).</summary>
        public DateTimeValueWrapper(DateTime value, object source)
        {
            Value = value;
            Source = source;
        }

        public DateTime Value { get; set; }

        public object Source { get; }

        public override string ToString()
        {
            return Value.ToString("yyyy-MM-dd");
        }
    }
}
