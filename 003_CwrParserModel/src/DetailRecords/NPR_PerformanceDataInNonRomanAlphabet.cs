using SeldeTo;
using SeldeTo.EDI;
using SeldeTo.EDI.Hierarchy;
using SeldeTo.EDI.JSON;
using SeldeTo.EDI.Meta;
using SeldeTo.EDI.Records;
using SeldeTo.EDI.Validation;

namespace CwrParser.Model.DetailRecords
{
  /// <summary>
  /// The NPR Record is used to specify performance data.
  /// <para>Mandatory if the agreement type is OG or SE and "NonRomanAlphabetPerformerName"(PA) or "First Name (PA)" or "CAE/IPI Base Name Number (PA)" or "CAE/IPI Name Number (PA)" is not populated.</para>
  /// </summary>
  [BradetroEDIRecord("NPR")]
  public class NPR_PerformanceDataInNonRomanAlphabet : TransactionRecordBase
  {
    #region Construction
    /// <summary>
    /// Initializes a new instance of the blank <b>NPR_PerformanceDataInNonRomanAlphabet</b> class.
    /// </summary>
    public NPR_PerformanceDataInNonRomanAlphabet()
      : base("NPR")
    { }
    /// <summary>
    /// Initializes a new instance of the <b>NPR_PerformanceDataInNonRomanAlphabet</b> class from a line in a CWR-file.<br />
    /// </summary>
    /// <param name="line"><b>NPR_PerformanceDataInNonRomanAlphabet</b></param>
    /// <param name="lineNumber">line number in the parsed cwr-file</param>
    /// <param name="parserResultItem">reference to the BradetroEDIParserResult instance from which the constructor is called; the reference is used for exception handling purposes</param>
    /// <param name="cache">cache for the attributes of the properties</param>
    public NPR_PerformanceDataInNonRomanAlphabet(string line,
                                                 int lineNumber,
                                                 BradetroEDIParserResult parserResultItem,
                                                 BradetroEDIRecordAttributeCache cache)
      : base("NPR", line, lineNumber, parserResultItem, cache)
    { }
    #endregion Construction

    #region Methods
    /// <summary>
    /// The <b>FieldLevelValidation</b> validates a field not against another related field but from its formatting perspective.
    /// </summary>
    /// <remarks>
    /// The <b>NPR</b> record's rejection level is 3.
    /// </remarks>
    /// <param name="validationManager">storage instance for the hieararchy of the lines of a CWR-file</param>
    public override void FieldLevelValidation(ValidationManagerBase validationManager)
    {
      // This warns only when all three fields are empty. Any one of them being filled suppresses
      // it.
      if (string.IsNullOrWhiteSpace(PerformingArtistName) && string.IsNullOrWhiteSpace(PerformanceLanguage) && string.IsNullOrWhiteSpace(PerformanceDialect))
        ValidationResult.Add(RecordType, ValidationLevel.Warning, 5, "Performing Artist Name, Performance Language and Performance Dialect are empty.", LineNumber,
          ValidatedFields.Create(this, nameof(PerformanceDialect), this, nameof(PerformingArtistName), this, nameof(PerformanceLanguage)));
      // A dialect that is present must resolve through the ISO 639-2 lookup. A null result means
      // the code is unknown, and a blank dialect is not checked.
      if (!string.IsNullOrWhiteSpace(PerformanceDialect))
        if (BradetroCodes.Instance.CountryCodes.GetByISO639_2(PerformanceDialect) == null)
          ValidationResult.Add(RecordType, ValidationLevel.Warning, 7, "Performance Dialect [" + PerformanceDialect + "] is not a valid code from ISO 639-2(T).", LineNumber,
            ValidatedFields.Create(this, nameof(PerformanceDialect)));
    }
    #endregion Methods

    #region properties
    /// <summary>
    /// gets or sets the performer's last name or sole name in non-Roman alphabet.
    /// </summary>
    [StringPosition(19, 160)]
    [JsonShort("pan")]
    public string PerformingArtistName { get; set; }
    /// <summary>
    /// gets or sets the performer's first name in non-Roman alphabet.
    /// </summary>
    [StringPosition(179, 160)]
    [JsonShort("paf")]
    public string PerformingArtistFirstName { get; set; }
    /// <summary>
    /// gets or sets the IPI Name Number of the Interested Party
    /// <para>Leave blank if this IP is not in the worldwide IPI system.</para>
    /// <para>If this party does not have an official IP Name number, then this is the name as provided by the submitter</para>
    /// </summary>
    [StringPosition(339, 11)]
    [DefaultFormat(DefaultFormatEnumeration.IpiNameNr)]
    [JsonShort("pai")]
    public string PerformingArtistIpiNameNumber { get; set; }
    /// <summary>
    /// gets or sets the IPI Base Number
    /// <para>Leave blank if this IP is not in the worldwide IPI system</para>
    /// <para>If this party does not have an official IP Base number, then this is the name as provided by the submitter.</para>
    /// </summary>
    [StringPosition(350, 13)]
    [DefaultFormat(DefaultFormatEnumeration.IpiBaseNr)]
    [JsonShort("pab")]
    public string PerformingArtistIpiBaseNumber { get; set; }
    /// <summary>
    /// gets or sets the Language Code.
    /// </summary>
    [StringPosition(363, 2)]
    [DataType(DataTypEnumeration.ListOrTableLookup, RejectionLevel.Field, "CIS Language Code")]
    [JsonShort("lng")]
    public string LanguageCode { get; set; }
    /// <summary>
    /// gets or sets the Language of the Performance.
    /// </summary>
    [StringPosition(365, 2)]
    [DataType(DataTypEnumeration.ListOrTableLookup, RejectionLevel.Field, "CIS Language Code")]
    [JsonShort("pln")]
    public string PerformanceLanguage { get; set; }
    /// <summary>
    /// gets or sets the Performed dialect listed by the responsible society
    /// </summary>
    [StringPosition(367, 3)]
    [JsonShort("pdl")]
    public string PerformanceDialect { get; set; }
    #endregion properties
  }
}
