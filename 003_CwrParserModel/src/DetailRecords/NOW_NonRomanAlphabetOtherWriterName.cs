using SeldeTo.EDI;
using SeldeTo.EDI.Hierarchy;
using SeldeTo.EDI.JSON;
using SeldeTo.EDI.Meta;
using SeldeTo.EDI.Records;
using SeldeTo.EDI.Validation;

namespace CwrParser.Model.DetailRecords
{
  /// <summary>
  /// The <b>NOW</b> record is used to specify the Other Writer of the work(s) in a Publisher Share Agreement (AS). 
  /// State agreement registration is the norm.The <b>NOW</b> record specifies the Writers other than the Original Writer.That Writer will be the default Writer for the work(s) specified on the CWR Agreement.
  /// </summary>
  [BradetroEDIRecord("NOW")]
  public class NOW_NonRomanAlphabetOtherWriterName : TransactionRecordBase
  {
    #region Construction
    /// <summary>
    /// Initializes a new instance of the blank <b>NOW_NonRomanAlphabetOtherWriterName</b> class.<br />
    /// </summary>
    public NOW_NonRomanAlphabetOtherWriterName()
      : base("NOW")
    { }

    /// <summary>
    /// Initializes a new instance of the <b>NOW_NonRomanAlphabetOtherWriterName</b> class from a line in a CWR-file.
    /// </summary>
    /// <param name="line"><b>NOW_NonRomanAlphabetOtherWriterName</b></param>
    /// <param name="lineNumber">line number in the parsed cwr-file</param>
    /// <param name="parserResultItem">reference to the BradetroEDIParserResult from which the constructor is called; the reference is used for reporting purposes</param>
    /// <param name="cache">cache for the attributes of the properties</param>
    public NOW_NonRomanAlphabetOtherWriterName(string line,
                                               int lineNumber,
                                               BradetroEDIParserResult parserResultItem,
                                               BradetroEDIRecordAttributeCache cache)
      : base("NOW", line, lineNumber, parserResultItem, cache)
    { }
    #endregion Construction

    #region Methods
    /// <summary>
    /// The <b>FieldLevelValidation</b> validates a field not against another related field but from its formatting perspective.
    /// </summary>
    /// <remarks>
    /// The <b>NOW</b> record's rejection level is 4
    /// </remarks>
    /// <param name="validationManager">storage instance for the hierarchy of the lines of a CWR-file</param>
    public override void FieldLevelValidation(ValidationManagerBase validationManager)
    {
      // A blank or non-numeric position fails TryParse and produces no warning. Only parsed values
      // other than 1 or 2 are reported.
      int wp;
      if (int.TryParse(WriterPosition, out wp))
        if ((wp != 1) && (wp != 2))
          ValidationResult.Add(RecordType, ValidationLevel.Warning, 3, "Writer Position is [" + wp.ToString() + "].", LineNumber,
                               ValidatedFields.Create(this, nameof(WriterPosition)));
    }
    #endregion Methods

    #region properties
    /// <summary>
    /// gets or sets the Other Writer's surname, family name or last name
    /// </summary>
    [StringPosition(19, 160)]
    [Mandatory]
    [JsonShort("wrn")]
    public string WriterName { get; set; }
    /// <summary>
    /// gets or sets the included contribution Writer(s) 'other than the first name, given name, middle name, or other name related to the surname.
    /// </summary>
    [StringPosition(179, 160)]
    [Mandatory]
    [JsonShort("wfn")]
    public string WriterFirstName { get; set; }
    /// <summary>
    /// gets or sets the Language Code of the title given
    /// </summary>
    [StringPosition(339, 2)]
    [DataType(DataTypEnumeration.ListOrTableLookup, RejectionLevel.Field, "CIS Language Code")]
    [JsonShort("lng")]
    public string LanguageCode { get; set; }
    /// <summary>
    /// gets or sets the Position of the Writer in the contribution included with this work
    /// </summary>
    [StringPosition(341, 1)]
    [JsonShort("wrp")]
    public string WriterPosition { get; set; }
    #endregion properties
  }
}
