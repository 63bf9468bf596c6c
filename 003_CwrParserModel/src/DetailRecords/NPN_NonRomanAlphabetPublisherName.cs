using SeldeTo.EDI;
using SeldeTo.EDI.Hierarchy;
using SeldeTo.EDI.JSON;
using SeldeTo.EDI.Meta;
using SeldeTo.EDI.Records;
using SeldeTo.EDI.Validation;

namespace CwrParser.Model.DetailRecords
{
  /// <summary>
  /// The NPN Record is used to specify publisher information related to a work.
  /// <para>This record may repeat up to ten(10) times for joint publisher names.</para>
  /// <para>The Original Publisher Name is the Original Publisher who entered into an agreement with the writer.The Original Publisher Administration and Account numbers will be included</para>
  /// <para>in the publisher information.The detail for the Sub-Publisher information, if different than the default or original Publisher detail, will be included in the NPN record.</para>
  /// </summary>
  [BradetroEDIRecord("NPN")]
  public class NPN_NonRomanAlphabetPublisherName : TransactionRecordBase
  {
    #region Construction
    /// <summary>
    /// Initializes a new instance of the blank <b>NPN_NonRomanAlphabetPublisherName</b> class.
    /// </summary>
    public NPN_NonRomanAlphabetPublisherName()
      : base("NPN")
    { }
    /// <summary>
    /// Initializes a new instance of the <b>NPN_NonRomanAlphabetPublisherName</b> class from a line in a CWR-file.
    /// </summary>
    /// <param name="line"><b>NPN_NonRomanAlphabetPublisherName</b></param>
    /// <param name="lineNumber">line number in the parsed cwr-file</param>
    /// <param name="parserResultItem">reference to the BradetroEDIParserResult from which the constructor is called; the reference is used for reporting purposes</param>
    /// <param name="cache">cache for the attributes of the properties</param>
    public NPN_NonRomanAlphabetPublisherName(string line,
                                             int lineNumber,
                                             BradetroEDIParserResult parserResultItem,
                                             BradetroEDIRecordAttributeCache cache)
      : base("NPN", line, lineNumber, parserResultItem, cache)
    { }
    #endregion Construction

    #region Methods
    /// <summary>
    /// The <b>FieldLevelValidation</b> validates a field not against another related field but from its formatting perspective.
    /// </summary>
    /// <remarks>
    /// The <b>NPN</b> record's rejection level is 3.
    /// </remarks>
    /// <param name="validationManager">storage instance for the hierarchy of the lines of a CWR-file</param>
    public override void FieldLevelValidation(ValidationManagerBase validationManager)
    {
      // The number of hierarchy levels between an NPN and its transaction is not fixed. The loop
      // climbs parents until it reaches a TransactionBase.
      var p = validationManager.GetParent(this);
      while (!(p is TransactionBase))
        p = validationManager.GetParent(p);
      var t = p as TransactionBase;
      // An NPN must directly follow the publisher record it describes, so only the immediately
      // preceding record is examined.
      var r = t.GetPreviousRecord(this);
      // SPU_OPU_RecordBase covers both SPU and OPU, so a single branch handles either predecessor.
      if (r is SPU_OPU_RecordBase spu)
      {
        // The sequence numbers are compared as strings. For example, "01" and "1" are reported as
        // different.
        if (!PublisherSequenceNumber.Equals(spu.PublisherSequenceNumber))
          ValidationResult.Add(RecordType, ValidationLevel.Warning, 1, "The previous record has the Publisher Seqence Number [" + spu.PublisherSequenceNumber + "], but this record [" + PublisherSequenceNumber + "].", LineNumber,
            ValidatedFields.Create(this, nameof(PublisherSequenceNumber), spu, nameof(spu.PublisherSequenceNumber)));
        // The NPN's submitter party number must match the publisher's InterestedPartyNumber
        // exactly, with no normalisation.
        if (!SubmittersInterestedPartyNumber.Equals(spu.InterestedPartyNumber))
          ValidationResult.Add(RecordType, ValidationLevel.Warning, 2, "The previous record has the Submitters Interested Party Number [" + spu.InterestedPartyNumber + "], but this record [" + SubmittersInterestedPartyNumber + "].", LineNumber,
            ValidatedFields.Create(this, nameof(SubmittersInterestedPartyNumber), spu, nameof(spu.InterestedPartyNumber)));
      }
      else
        ValidationResult.Add(RecordType, ValidationLevel.Error, 1, "The previous record is not an [SPU] or [OPU], but a [" + r.RecordType + "].", LineNumber,
          ValidatedFields.Create(r, nameof(RecordType)));
    }
    #endregion Methods

    #region properties
    /// <summary>
    /// gets or sets the Original publisher sequence number
    /// </summary>
    /// <remarks>
    /// This is joint publisher's sequence number
    /// </remarks>
    [StringPosition(19, 2)]
    [Mandatory]
    [JsonShort("psn")]
    public string PublisherSequenceNumber { get; set; }
    /// <summary>
    /// gets or sets the Submitters Interested Party Number (IP Number)
    /// </summary>
    [StringPosition(21, 9)]
    [Mandatory]
    [JsonShort("sip")]
    public string SubmittersInterestedPartyNumber { get; set; }
    /// <summary>
    /// gets or sets the Original Publisher name
    /// </summary>
    /// <remarks>
    /// This is the Original publisher's name which entered into the contract with the publisher.
    /// </remarks>
    [StringPosition(30, 480)]
    [Mandatory]
    [JsonShort("pbl")]
    public string PublisherName { get; set; }
    /// <summary>
    /// gets or sets the Language Code of the title given
    /// </summary>
    [StringPosition(510, 2)]
    [DataType(DataTypEnumeration.ListOrTableLookup, RejectionLevel.Field, "CIS Language Code")]
    [JsonShort("lng")]
    public string LanguageCode { get; set; }
    #endregion properties
  }
}
