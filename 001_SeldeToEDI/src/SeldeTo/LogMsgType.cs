/*
 * Names the kinds of log message, each explained by its Description attribute. The values number
 * from 0 in declaration order, so adding a member in the middle shifts every later value.
 */
using System.ComponentModel;

namespace SeldeTo
{
    public enum LogMsgType
    {
        [Description("The value in the data was not found in the Bradetro table.")]
        EntryNotFound,

        [Description("An internal program error that have to be fixed by the developer.")]
        Internal,

        [Description("The requested BRADETRO lookup category was not found in the provided lookup table")]
        CategoryNotFound,

        [Description("A BRADETRO data file was not found. Information can not be loaded.")]
        FileNotFound,

        /// <summary>
        /// Ok is the only member without a Description attribute, so reading that attribute for it
        /// finds nothing.
        /// </summary>
        Ok,

        [Description("An unexpected error occured during the load of the BRADETRO data files. See specific message for more details.")]
        Unexpected,

        [Description("There is an error in the structure of the Bradetro EDI file. This will usually prevent the correct interpretation of (at least) the regarding transaction. This is probably caused by a different format from the provider of the EDI file.")]
        Structural,

        [Description("Information about the progression of the parser.")]
        ParsingProgress,

        [Description("The data content did not follow certain restrictions (f.e. must be a Number).")]
        DataOutOfRange,

        [Description("The original data has too many characters to fit in the CWR field.")]
        OriginalStringTooLong
    }
}
