using SeldeTo.EDI;
using SeldeTo.EDI.Meta;
using SeldeTo.EDI.Records;
using SeldeTo.EDI.Validation;
using SeldeTo.EDI.JSON;

namespace CwrParser.Model.DetailRecords
{
  /// <summary>
  /// The base class for the NCT record, the NET record and the NVT record.
  /// </summary>
  public abstract class NonRomanAlphabetTitle : TransactionRecordBase
  {
    /// <summary>
    /// Initializes a new instance of the blank <b>NonRomanAlphabetTitle</b> class.<br />
    /// </summary>
    /// <param name="recordType">record type</param>
    public NonRomanAlphabetTitle(string recordType)
    : base(recordType)
    { }

    /// <summary>
    /// Initializes a new instance of the <b>NonRomanAlphabetTitle</b> class from a line in a CWR-file.<br />
    /// </summary>
    /// <param name="recordType">record type</param>
    /// <param name="line"><b>NonRomanAlphabetTitle</b></param>
    /// <param name="lineNumber">line number in the parsed cwr-file</param>
    /// <param name="parserResultItem">reference to the BradetroEDIParserResult instance from which the constructor is called; the reference is used for exception handling purposes</param>
    /// <param name="cache">cache for the attributes of the properties</param>
    public NonRomanAlphabetTitle(string recordType,
                                 string line,
                                 int lineNumber,
                                 BradetroEDIParserResult parserResultItem,
                                 BradetroEDIRecordAttributeCache cache)
      : base(recordType, line, lineNumber, parserResultItem, cache)
    { }

    /// <summary>
    /// The <b>FieldLevelValidation</b> validates a field not against another related field but from its formatting perspective.
    /// </summary>
    /// <param name="validationManager">storage instance for the hieararchy of the lines of a CWR-file</param>
    public override void FieldLevelValidation(ValidationManagerBase validationManager)
    { }

    /// <summary>
    /// gets or sets the title of the musical work in the non-Roman alphabet.
    /// </summary>
    [StringPosition(19, 640)]
    [Mandatory]
    [JsonShort("ttl")]
    public string Title { get; set; }
    /// <summary>
    /// gets or sets the Language Code of the title given.
    /// </summary>
    [StringPosition(659, 2)]
    [DataType(DataTypEnumeration.ListOrTableLookup, RejectionLevel.Field, "CIS Language Code")]
    [JsonShort("lng")]
    public string LanguageCode { get; set; }
  }
}
