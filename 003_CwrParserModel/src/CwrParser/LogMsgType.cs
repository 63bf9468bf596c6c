/*
 * Lists the categories attached to log entries, each member except the last carrying a
 * DescriptionAttribute with a readable explanation. Converter uses DateFormat for rejected date
 * strings and NumberTooLong for values that do not fit their field.
 */
using System;
using System.ComponentModel;
using System.Linq;


namespace CwrParser
{
	/// <summary>
	/// Values are implicit and count from zero in declaration order, so SenderTypeError is 0,
	/// DateFormat 5, NumberTooLong 6 and NotYetImplemented 32; inserting a member anywhere but the
	/// end shifts the number of every later member.
	/// </summary>
	public enum LogMsgType
	{
		[Description("A dependency regarding the sender type of an HDR is violated")]
		SenderTypeError,
		[Description("An error when trying to access a file has occured")]
        FileError,
        [Description("The original data has too many characters to fit in the CWR field.")]
		OriginalStringTooLong,
        [Description("Data required to create a valid CWR file is missing.")]
		DataNotSet,
		[Description("Error in the program logic. Need to be fixed by the dev.")]
		Internal,
		/// <summary>
		/// Logged by CwrDateString2PropertyDateTime for every non-blank string it rejects, whether
		/// for length, a non-numeric part or an impossible date; a blank string is returned as null
		/// without this entry.
		/// </summary>
		[Description("The format of the cwr-string representing a date was wrong")]
		DateFormat,
		/// <summary>
		/// Logged by Double2Cwr when the digit string is longer than the requested field length,
		/// just before it returns null.
		/// </summary>
		[Description("Can't convert the number to its cwr representation because the reulting string would be too long")]
		NumberTooLong,
		[Description("A [SWR] (Author controlled by publisher) has to have at least one subsequent [PWR] (publisher-author-relation) record, but none was found. If there is only one publisher entry [SPU], we can asume that this is the representing publisher. If there is none publisher entry, the writer is probably falsly threatened as 'publisher controlled', so we just assume it is a 'free' writer.  Otherwise, it must be manually assigned.")]
		PwrMissing,
		[Description("The issues with the part of the CWR data are so severe, that we can't process the whole transaction of a work.")]
		NotImported,
		[Description("The type (3 letters at the start of the line) of the transaction is not valid. Valid Transaction types are [AGR], [NWR], [REV], [ISW], [EXC], [ACK] and [SOC]")]
		UnknownTransactionType,
		[Description("There is an error in the structure of the CWR file. This will usually prevent the correct interpretation of (at least) the regarding transaction. This is probably caused by the provider of the CWR file.")]
		Structural,
		[Description("Non-roman records are currently not supported by the program.")]
		NonRoman,
		[Description("Excerpt records [EWT] not implemented in the program yet. Excerpt information will be ignored")]
		NoExcerpts,
		[Description("(First) Recording records [REC] not implemented in the program yet. Recording information will be ignored")]
		NoRecordings,
		[Description("Work origin records [ORN] not implemented in the program yet. Work origin information will be ignored")]
		NoWorkOrigins,
		[Description("Instrumentation records [INS] not implemented in the program yet. Instrumentation information will be ignored")]
		NoInstrumentation,
		[Description("Component information [COM] not implemented in the program yet. Component information will be ignored")]
		NoComponent,
		[Description("Additional information [ARI] not implemented in the program yet. Additional information will be ignored")]
		NoAdditional,
		[Description("Conflicting Work information [EXC] not implemented in the program yet. Conflicting Work information will be ignored")]
		NoConflictingWork,
		[Description("Some fields have only some valid entries, like [Y] or [N] for bolean fields. The found entry is out of this set range.")]
		WrongValue,
		[Description("Some information appear more than once in the CWR file (due to the CWR format structure), but have different values.")]
		ConflictingData,
		[Description("Some Societies have a format for their worknumbers. For example, GEMA uses the last 3 numbers as version number. If we don't know about such a rule, we simply use the number as provided.")]
		WorkNumberConversionUnknown,
		[Description("The CWR specification provides for an exact definition of the structure of the file name that was not met.")]
		FileNameConvention,
		[Description("We don't support the CWR Version your file(s).")]
		VersionNotSupported,
		[Description("The data content did not follow certain restrictions (f.e. must be a Number).")]
		DataOutOfRange,
		[Description("Invalid character set used.")]
		CharacterSetError,
		[Description("Information about the progression of the parser.")]
		ParsingProgress,
		[Description("This error is known to be produced from a society creating a CWR-file")]
		KnownSocietyError,
		/// <summary>
		/// Double2Cwr keeps to this rule on output by writing a run of zeros of the field length
		/// for a null value.
		/// </summary>
		[Description("Numeric fields have to contain all zeros, if the value is not set. Instead, spaces were used.")]
		NumericFieldsZeroForEmpty,
		[Description("An error regarding the transmission or group envelope.")]
		Envelope,
		[Description("Shares doesn't add up to 100% as expected")]
		SharesNot100,
        [Description("A CWR validation rule was not met.")]
        ValidationError,
        /// <summary>
        /// The only member without a DescriptionAttribute, so a lookup of that attribute on it
        /// finds none.
        /// </summary>
        NotYetImplemented
    }
}
