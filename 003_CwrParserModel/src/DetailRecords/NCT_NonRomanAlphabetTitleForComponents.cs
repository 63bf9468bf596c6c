using SeldeTo.EDI;
using SeldeTo.EDI.JSON;
using SeldeTo.EDI.Meta;

namespace CwrParser.Model.DetailRecords
{
  /// <summary>
  /// The <b>NCT</b> record is used to specify the title related to the Version Type when a work is registered in CWR using the Seperate Component format.
  /// </summary>
  [BradetroEDIRecord("NCT")]
  public class NCT_NonRomanAlphabetTitleForComponents : NonRomanAlphabetTitle
  {
    #region Construction
    /// <summary>
    /// Initializes a new instance of the blank <b>NCT_NonRomanAlphabetTitleForComponents</b> class.<br />
    /// </summary>
    public NCT_NonRomanAlphabetTitleForComponents()
      : base("NCT")
    { }
    /// <summary>
    /// Initializes a new instance of the <b>NCT_NonRomanAlphabetTitleForComponents</b> class from a line in a CWR-file.<br />
    /// </summary>
    /// <param name="line"><b>NCT_NonRomanAlphabetTitleForComponents</b></param>
    /// <param name="lineNumber">line number in the parsed cwr-file</param>
    /// <param name="parserResultItem">reference to the BradetroEDIParserResult from which the constructor is called; the reference is used for exception handling purposes</param>
    /// <param name="cache">cache for the attributes of the properties</param>
    public NCT_NonRomanAlphabetTitleForComponents(string line,
                                                  int lineNumber,
                                                  BradetroEDIParserResult parserResultItem,
                                                  BradetroEDIRecordAttributeCache cache)
      : base("NCT", line, lineNumber, parserResultItem, cache)
    { }
    #endregion Construction
  }
}
