using System;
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
  /// The <b>IPA</b> record is used to identify an Interested Party associated with an Original Agreement.
  /// </summary>
  [BradetroEDIRecord("IPA")]
  public class IPA_InterestedPartyOfAgreement : TransactionRecordBase
  {
    #region Construction
    /// <summary>
    /// Initializes a new instance of the blank <b>IPA_InterestedPartyOfAgreement</b> class.
    /// </summary>
    public IPA_InterestedPartyOfAgreement()
      : base("IPA")
    { }

    /// <summary>
    /// Initializes a new instance of the <b>IPA_InterestedPartyOfAgreement</b> class from a line in a CWR-file.<br />
    /// </summary>
    /// <param name="line"><b>IPA_InterestedPartyOfAgreement</b></param>
    /// <param name="lineNumber">line number in the parsed cwr-file</param>
    /// <param name="parserResultItem">reference to the BradetroEDIParserResult instance from which the constructor is called; the reference is used for exception handling purposes</param>
    /// <param name="cache">cache for the attributes of the properties</param>
    public IPA_InterestedPartyOfAgreement(string line,
                                          int lineNumber,
                                          BradetroEDIParserResult parserResultItem,
                                          BradetroEDIRecordAttributeCache cache)
      : base("IPA", line, lineNumber, parserResultItem, cache)
    { }
    #endregion Construction

    #region Methods
    /// <summary>
    /// The <b>FieldLevelValidation</b> validates a field not against another related field but from its formatting perspective.
    /// </summary>
    /// <remarks>
    /// The <b>IPA</b> record's rejection level is 3.
    /// </remarks>
    /// <param name="validationManager">storage instance for the hieararchy of the lines of a CWR-file</param>
    public override void FieldLevelValidation(ValidationManagerBase validationManager)
    {
      // Each share field holds a percentage in hundredths with an implied decimal point. For
      // example, "05000" parses to 5000, which means 50.00%.
      int performingRightsShare, mechanicalRightsShare, synchronizationRightsShare;
      // If TryParse fails, the out value is left at 0. A blank or non-numeric share therefore
      // counts as zero in every check below.
      int.TryParse(PerformingRightsShare, out performingRightsShare);
      int.TryParse(MechanicalRightsShare, out mechanicalRightsShare);
      int.TryParse(SynchronizationRightsShare, out synchronizationRightsShare);

      // This is an Error rather than a Warning. It fires when all three shares parse to zero,
      // which includes fields that are blank or unparsable.
      if (performingRightsShare == 0 && mechanicalRightsShare == 0 & synchronizationRightsShare == 0)
        ValidationResult.Add(RecordType, ValidationLevel.Error, 3, "All shares are zero.", LineNumber, ValidatedFields.Create(this, nameof(PerformingRightsShare), this, nameof(MechanicalRightsShare), this, nameof(SynchronizationRightsShare)));

      // The agreement-type and role checks run only when a first name is present on this party.
      if (!String.IsNullOrWhiteSpace(InterestedPartyWriterFirstName))
      {
        // The IPA sits in its assignor or acquirer, under TerritoryInformation, which sits under
        // Transaction_AGR. The agreement record supplies the agreement type.
        var t = validationManager.GetParent(validationManager.GetParent(this)) as TerritoryInformation;
        var a = validationManager.GetParent(t) as Transaction_AGR;
        // The agreement type counts as original-publisher when it is neither "OS" nor "OG".
        var isOriginalPublisher = !a.AGR_Transaction_Record.AgreementType.Equals("OS") && !a.AGR_Transaction_Record.AgreementType.Equals("OG");
        // Any role code other than "AS" sets this flag.
        var isSubPublisher = !AgreementRoleCode.Equals("AS");
        // The combined case is tested first so that a record gets at most one warning 4. Each
        // message names only the fields that triggered it.
        if (isOriginalPublisher && isSubPublisher)
          ValidationResult.Add(RecordType, ValidationLevel.Warning, 4, "The Agreement type is [" + a.AGR_Transaction_Record.AgreementType + "] and the Agreement Role Code is [" + AgreementRoleCode + "].", LineNumber,
            ValidatedFields.Create(a.AGR_Transaction_Record, "AgreementType", this, nameof(AgreementRoleCode), this, nameof(InterestedPartyWriterFirstName)));
        else
        if (isOriginalPublisher)
          ValidationResult.Add(RecordType, ValidationLevel.Warning, 4, "The Agreement type is [" + a.AGR_Transaction_Record.AgreementType + "].", LineNumber,
            ValidatedFields.Create(a.AGR_Transaction_Record, "AgreementType", this, nameof(InterestedPartyWriterFirstName)));
        else
        if (isSubPublisher)
          ValidationResult.Add(RecordType, ValidationLevel.Warning, 4, "The Agreement Role Code is [" + AgreementRoleCode + "].", LineNumber,
            ValidatedFields.Create(this, nameof(InterestedPartyWriterFirstName), this, nameof(AgreementRoleCode)));
      }

      // A share of 10000 is 100.00%. Anything above it is warned about, so 10050 reports
      // "100.50%".
      if (performingRightsShare > 0)
        if (performingRightsShare > 10000)
          ValidationResult.Add(RecordType, ValidationLevel.Warning, 6, "The Performance share is [" + (Convert.ToDouble(performingRightsShare) / 100).ToString("0.00") + "%].", LineNumber,
            ValidatedFields.Create(this, nameof(PerformingRightsShare)));
      // The mechanical share follows the same hundredths rule and the same 10000 ceiling as the
      // performing share.
      if (mechanicalRightsShare > 0)
        if (mechanicalRightsShare > 10000)
          ValidationResult.Add(RecordType, ValidationLevel.Warning, 8, "The Mechanicals share is [" + (Convert.ToDouble(mechanicalRightsShare) / 100).ToString("0.00") + "%].", LineNumber,
            ValidatedFields.Create(this, nameof(MechanicalRightsShare)));
      // The synchronization share follows the same hundredths rule and the same 10000 ceiling.
      if (synchronizationRightsShare > 0)
        if (synchronizationRightsShare > 10000)
          ValidationResult.Add(RecordType, ValidationLevel.Warning, 10, "The Synchronization share is [" + (Convert.ToDouble(synchronizationRightsShare) / 100).ToString("0.00") + "%].", LineNumber,
            ValidatedFields.Create(this, nameof(SynchronizationRightsShare)));

      // This warning ignores the share values, and the synchronization society plays no part in
      // it. One of the PR or MR societies is enough to suppress it.
      if (String.IsNullOrWhiteSpace(PerformingRightsAffiliationSociety) && String.IsNullOrWhiteSpace(MechanicalRightsAffiliationSociety))
        ValidationResult.Add(RecordType, ValidationLevel.Warning, 11, "Neither PR Affiliation Society nor MR Affiliation Society has been entered.", LineNumber,
          ValidatedFields.Create(this, nameof(PerformingRightsAffiliationSociety), this, nameof(MechanicalRightsAffiliationSociety)));

      // A positive PR share needs a PR society. For example, a share of 2500 with a blank society
      // reports "25.00" in the message.
      if (performingRightsShare > 0)
        if (String.IsNullOrWhiteSpace(PerformingRightsAffiliationSociety))
          ValidationResult.Add(RecordType, ValidationLevel.Warning, 12, "PR Share is [" + (Convert.ToDouble(performingRightsShare) / 100).ToString("0.00") + "], but no PR Affiliation has been entered.", LineNumber,
            ValidatedFields.Create(this, nameof(PerformingRightsAffiliationSociety), this, nameof(PerformingRightsShare)));
      // A positive MR share needs an MR society, using the same hundredths formatting as the PR
      // case.
      if (mechanicalRightsShare > 0)
        if (String.IsNullOrWhiteSpace(MechanicalRightsAffiliationSociety))
          ValidationResult.Add(RecordType, ValidationLevel.Warning, 13, "MR Share is [" + (Convert.ToDouble(mechanicalRightsShare) / 100).ToString("0.00") + "], but no MR Affiliation has been entered.", LineNumber,
            ValidatedFields.Create(this, nameof(MechanicalRightsAffiliationSociety), this, nameof(MechanicalRightsShare)));
      // A positive SR share needs an SR society. This warning can fire alongside warning 11, since
      // the two checks are independent.
      if (synchronizationRightsShare > 0)
        if (String.IsNullOrWhiteSpace(SynchronizationRightsAffiliationSociety))
          ValidationResult.Add(RecordType, ValidationLevel.Warning, 14, "SR Share is [" + (Convert.ToDouble(synchronizationRightsShare) / 100).ToString("0.00") + "], but no SR Affiliation has been entered.", LineNumber,
            ValidatedFields.Create(this, nameof(SynchronizationRightsAffiliationSociety), this, nameof(SynchronizationRightsShare)));
    }
    #endregion Methods

    #region properties
    /// <summary>
    /// gets or sets the Role played by the Interested Party in the original Agreement
    /// </summary>
    [StringPosition(19, 2)]
    [DataType(DataTypEnumeration.ListOrTableLookup, RejectionLevel.Transaction, "Agreement Role Code")]
    [Mandatory]
    [JsonShort("arc")]
    public string AgreementRoleCode { get; set; }
    /// <summary>
    /// gets or sets the Interested Party Number of one of the parties in the Agreement<br />
    /// or<br />
    /// the CAE/IPI Name Number of one of the parties in the Agreement.<br />
    /// (The IP_ROLE and AGR_TYPE code determine whether it is the IP Name number or the Society Assigned Agreement Number)
    /// </summary>
    [StringPosition(21, 11)]
    [DefaultFormat(DefaultFormatEnumeration.IpiNameNr)]
    [JsonShort("ipn")]
    public string InterestedPartyIpiNameNumber { get; set; }
    /// <summary>
    /// gets or sets the unique IP Base Number assigned by the CAE/DDEX to the named Interested Party.
    /// </summary>
    [StringPosition(32, 13)]
    [DefaultFormat(DefaultFormatEnumeration.IpiBaseNr)]
    [JsonShort("ipb")]
    public string InterestedPartyIpiBaseNumber { get; set; }
    /// <summary>
    /// gets or sets the Submitter's unique identification for a Party in this Agreement.<br />
    /// If specified, this number will appear in all receivables transactions for the identified Party.
    /// </summary>
    [StringPosition(45, 9)]
    [Mandatory]
    [JsonShort("sip")]
    public string SubmittersInterestedPartyNumber { get; set; }
    /// <summary>
    /// gets or sets the name of the Interested Party<br />
    /// or<br />
    /// the last or only name of the Interested Party
    /// </summary>
    /// <remarks>
    /// Optional only if it BOTH 'Agreement Role Code' is AS AND 'Agreement Type' is SE or OG<br />
    /// AND<br />
    /// Either the CAE/IPI Name Number OR the Interested Parry Number entered
    /// </remarks>
    [StringPosition(54, 45)]
    [Mandatory]
    [JsonShort("ipl")]
    public string InterestedPartyLastName { get; set; }
    /// <summary>
    /// gets or sets an additional name of the Interested Party, often a first name.
    /// </summary>
    [StringPosition(99, 30)]
    [JsonShort("wfn")]
    public string InterestedPartyWriterFirstName { get; set; }
    /// <summary>
    /// gets or sets the Society assigned code for the Society to whom the Performing Right share (see "PR Share" below) of the Interested Party<br />
    /// is currently provided, or with whom the Submitter for the Agreement has agreed will be affiliated. *
    /// </summary>
    /// <remarks>
    /// If <b>PerformingRightsShare</b> is entered this field is required*.
    /// </remarks>
    [StringPosition(129, 3)]
    [DataType(DataTypEnumeration.ListOrTableLookup, RejectionLevel.Field, "Society Code")]
    [JsonShort("pra")]
    public string PerformingRightsAffiliationSociety { get; set; }
    /// <summary>
    /// gets or sets the Performance Rights Ownership Share ("PR Share").
    /// </summary>
    /// <remarks>
    /// It is expressed as a percentage containing 2 decimal places, and is right justified with leading zeros implied.<br />
    /// It is required if the Interested Party is a Publisher, and the Agreement is an Original Publisher<br />
    /// Agreement type.
    /// </remarks>
    [StringPosition(132, 5)]
    [JsonShort("prs")]
    public string PerformingRightsShare { get; set; }
    /// <summary>
    /// gets or sets the Society assigned code for the Society to whom the Mechanical Rights Society share<br />
    /// (see "MR Share" below) of the Interested Party is currently provided, or with whom the Submitter for the Agreement<br />
    /// has agreed will be affiliated.
    /// </summary>
    /// <remarks>
    /// If <b>MechanicalRightsShare</b> is entered this field is required*.
    /// </remarks>
    [StringPosition(137, 3)]
    [DataType(DataTypEnumeration.ListOrTableLookup, RejectionLevel.Field, "Society Code")]
    [JsonShort("mra")]
    public string MechanicalRightsAffiliationSociety { get; set; }
    /// <summary>
    /// gets or sets the Mechanical Rights Society Ownership Share ("MR Share").
    /// </summary>
    /// <remarks>
    /// It is expressed as a percentage containing 2 decimal places, and is right justified with leading zeros implied.
    /// </remarks>
    [StringPosition(140, 5)]
    [JsonShort("mrs")]
    public string MechanicalRightsShare { get; set; }
    /// <summary>
    /// gets or sets the Society assigned code for the Society to whom the Synchronization Rights share (see "SR Share" below)<br />
    /// of the Interested Party is currently provided, or with whom the Submitter for the Agreement has agreed will be affiliated.
    /// </summary>
    /// <remarks>
    /// If <b>SynchronizationRightsShare</b> is entered this field is required*.
    /// </remarks>
    [StringPosition(145, 3)]
    [DataType(DataTypEnumeration.ListOrTableLookup, RejectionLevel.Field, "Society Code")]
    [JsonShort("sra")]
    public string SynchronizationRightsAffiliationSociety { get; set; }
    /// <summary>
    /// gets or sets the Synchronization Rights Ownership Share (SR Share).
    /// </summary>
    /// <remarks>
    /// It is expressed as a percentage containing 2 decimal places, and is right justified with leading zeros implied.
    /// </remarks>
    [StringPosition(148, 5)]
    [JsonShort("srs")]
    public string SynchronizationRightsShare { get; set; }
    #endregion properties
  }
}
