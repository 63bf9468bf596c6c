using System.Collections.Generic;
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
  /// The <b>NAT</b> record is used to specify the non-Roman alphabet version of the title of the musical work in the internationally agreed character set.
  /// It is mandatory that a work that originates in a country using a non-Roman alphabet should be registered in accordance with these standards.
  /// </summary>
  [BradetroEDIRecord("NAT")]
  public class NAT_NonRomanAlphabetTitle : TransactionRecordBase
  {
    #region Construction
    /// <summary>
    /// Initializes a new instance of the blank <b>NAT_NonRomanAlphabetTitle</b> class.<br />
    /// </summary>
    public NAT_NonRomanAlphabetTitle()
      : base("NAT")
    { }

    /// <summary>
    /// Initializes a new instance of the <b>NAT_NonRomanAlphabetTitle</b> class from a line in a CWR-file.<br />
    /// </summary>
    /// <param name="line"><b>NAT_NonRomanAlphabetTitle</b></param>
    /// <param name="lineNumber">line number in the parsed cwr-file</param>
    /// <param name="parserResultItem">reference to the <b>BradetroEDIParserResult</b> instance from which the constructor is called; the reference is used for exception handling purposes</param>
    /// <param name="cache">cache for the attributes of the properties</param>
    public NAT_NonRomanAlphabetTitle(string line,
                                     int lineNumber,
                                     BradetroEDIParserResult parserResultItem,
                                     BradetroEDIRecordAttributeCache cache)
      : base("NAT", line, lineNumber, parserResultItem, cache)
    { }
    #endregion Construction

    #region Methods
    /// <summary>
    /// The <b>FieldLevelValidation</b> validates a field not against another related field but from its formatting perspective.
    /// </summary>
    /// <remarks>
    /// The <b>NAT</b> record's rejection level is 3.
    /// </remarks>
    /// <param name="validationManager">storage instance for the hierarchy of the lines of a CWR-file</param>
    public override void FieldLevelValidation(ValidationManagerBase validationManager)
    {
      // Only records with Title Type "OT" are checked. At most one NAT per work may carry the
      // original title.
      if (TitleType.Equals("OT"))
      {
        // A NAT record's parent is expected to be the work transaction, which holds all of that
        // work's NAT records.
        var t = validationManager.GetParent(this) as Transaction_Work;
        NAT_NonRomanAlphabetTitle n = null;
        // Equals(this) skips the current record. The loop stops at the first other "OT" record
        // found, so the message names only that one line.
        foreach (var nat in t.NAT_NonRomanAlphabetTitles)
          if (!nat.Equals(this) && nat.TitleType.Equals("OT"))
          {
            n = nat;
            break;
          }
        // Each duplicate "OT" record runs this same check. A pair of them therefore produces two
        // errors, each naming the other's line.
        if (n != null)
          ValidationResult.Add(RecordType, ValidationLevel.Error, 1, "There is another NAT record with Title Type of Original Title [OT] in line [" + n.LineNumber.ToString() + "].", LineNumber,
                               ValidatedFields.Create(n, nameof(TitleType), this, nameof(TitleType)));
      }
    }
    #endregion Methods

    #region properties
    /// <summary>
    /// gets or sets the title of the musical work in the non-Roman alphabet.
    /// </summary>
    [StringPosition(19, 640)]
    [Mandatory]
    [JsonShort("ttl")]
    public string Title { get; set; }
    /// <summary>
    /// gets or sets the type of the title record.
    /// </summary>
    [StringPosition(659, 2)]
    [DataType(DataTypEnumeration.ListOrTableLookup, RejectionLevel.Record, "Title Type")]
    [Mandatory]
    [JsonShort("tlt")]
    public string TitleType { get; set; }
    /// <summary>
    /// gets or sets the Language Code of the title given.
    /// </summary>
    [StringPosition(661, 2)]
    [DataType(DataTypEnumeration.ListOrTableLookup, RejectionLevel.Field, "CIS Language Code")]
    [JsonShort("lng")]
    public string LanguageCode { get; set; }
    #endregion properties
  }
}
