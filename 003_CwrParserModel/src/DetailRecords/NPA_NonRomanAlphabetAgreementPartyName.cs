using SeldeTo.EDI;
using SeldeTo.EDI.Hierarchy;
using SeldeTo.EDI.JSON;
using SeldeTo.EDI.Meta;
using SeldeTo.EDI.Records;
using SeldeTo.EDI.Validation;
using CwrParser.Model.Hierarchy;

namespace CwrParser.Model.DetailRecords
{
  /// <summary>
  /// The <b>NPA</b> record is used to specify a Publisher Share Agreement (PS) between a Submitter and another publishing party
  /// who is/are being assigned an Administration and/or royalty share for the registration of one or more musical works.
  /// </summary>
  [BradetroEDIRecord("NPA")]
  public class NPA_NonRomanAlphabetAgreementPartyName : TransactionRecordBase
  {
    #region Construction
    /// <summary>
    /// Initializes a new instance of the blank <b>NPA_NonRomanAlphabetAgreementPartyName</b> class.<br />
    /// </summary>
    public NPA_NonRomanAlphabetAgreementPartyName()
      : base("NPA")
    { }
    /// <summary>
    /// Initializes a new instance of the <b>NPA_NonRomanAlphabetAgreementPartyName</b> class from a line in a CWR-file.
    /// </summary>
    /// <param name="line"><b>NPA_NonRomanAlphabetAgreementPartyName</b></param>
    /// <param name="lineNumber">line number in the parsed cwr-file</param>
    /// <param name="parserResultItem">reference to the BradetroEDIParserResult from which the constructor is called; the reference is used for reporting purposes</param>
    /// <param name="cache">cache for the attributes of the properties</param>
    public NPA_NonRomanAlphabetAgreementPartyName(string line,
                                                  int lineNumber,
                                                  BradetroEDIParserResult parserResultItem,
                                                  BradetroEDIRecordAttributeCache cache)
      : base("NPA", line, lineNumber, parserResultItem, cache)
    { }
    #endregion Construction

    #region Methods
    /// <summary>
    /// The <b>FieldLevelValidation</b> validates a field not against another related field but from its formatting perspective.
    /// </summary>
    /// <remarks>
    /// The <b>NPA</b> record's rejection level is 3.
    /// </remarks>
    /// <param name="validationManager">storage instance for the hierarchy of the lines of a CWR-file</param>
    public override void FieldLevelValidation(ValidationManagerBase validationManager)
    {
      // An empty number gets its own warning, and the comparison with the preceding IPA is
      // skipped.
      if (string.IsNullOrWhiteSpace(SubmittersInterestedPartyNumber))
        ValidationResult.Add(RecordType, ValidationLevel.Warning, 1, "Submitters Interested Party Number is empty.", LineNumber, ValidatedFields.Create(this, nameof(SubmittersInterestedPartyNumber)));
      else
      {
        // An NPA sits in its assignor or acquirer under TerritoryInformation within an agreement
        // transaction, in the same way as its IPA.
        var t = validationManager.GetParent(validationManager.GetParent(this)) as TerritoryInformation;
        var a = validationManager.GetParent(t) as Transaction_AGR;
        // The record just before this NPA within the agreement transaction is treated as the IPA
        // whose party this NPA names; an NPA outside an agreement's party has none to compare with.
        var i = a?.GetPreviousRecord(this) as IPA_InterestedPartyOfAgreement;
        // The comparison is exact and ordinal, so padding or case differences count as a mismatch.
        // For example, "000123" and "123" differ.
        if (i != null && !i.SubmittersInterestedPartyNumber.Equals(SubmittersInterestedPartyNumber))
          ValidationResult.Add(RecordType, ValidationLevel.Warning, 1, "Submitters Interested Party Number of the preceding IPA record is [" + i.SubmittersInterestedPartyNumber + "], but the Submitters Interested Party Number of this record is [" + SubmittersInterestedPartyNumber + "].", LineNumber,
            ValidatedFields.Create(i, nameof(IPA_InterestedPartyOfAgreement.SubmittersInterestedPartyNumber), this, nameof(SubmittersInterestedPartyNumber)));
      }
    }
    #endregion Methods

    #region properties
    /// <summary>
    /// gets or sets the Submitters unique indentification the Administrator provides for a Publisher Share Agreement party.<br />
    /// If specified, this number will appear in all receivables transactions for the identified party.
    /// </summary>
    [StringPosition(19, 9)]
    [JsonShort("sip")]
    public string SubmittersInterestedPartyNumber { get; set; }
    /// <summary>
    /// gets or sets the Interested Party name.
    /// </summary>
    [StringPosition(28, 160)]
    [Mandatory]
    [JsonShort("ipn")]
    public string InterestedPartyName { get; set; }
    /// <summary>
    /// gets or sets the Interested Party first name.
    /// </summary>
    [StringPosition(188, 160)]
    [JsonShort("wfn")]
    public string InterestedPartyWriterFirstName { get; set; }
    /// <summary>
    /// gets or sets the Language Code.
    /// </summary>
    [StringPosition(348, 2)]
    [DataType(DataTypEnumeration.ListOrTableLookup, RejectionLevel.Field, "CIS Language Code")]
    [JsonShort("lng")]
    public string LanguageCode { get; set; }
    #endregion properties
  }
}
