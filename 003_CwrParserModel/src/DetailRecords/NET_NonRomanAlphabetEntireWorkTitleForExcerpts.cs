using SeldeTo.EDI;
using SeldeTo.EDI.JSON;
using SeldeTo.EDI.Meta;

namespace CwrParser.Model.DetailRecords
{
  /// <summary>
  /// The <b>NET</b> record is used to specify the non-Roman alphabet version of the title of the Entire Work when a work is registered in CWR using the Excerpt Version format.
  /// </summary>
  [BradetroEDIRecord("NET")]
  public class NET_NonRomanAlphabetEntireWorkTitleForExcerpts : NonRomanAlphabetTitle
  {
    #region Construction
    /// <summary>
    /// Initializes a new instance of the blank <b>NET_NonRomanAlphabetEntireWorkTitleForExcerpts</b> class.<br />
    /// </summary>
    public NET_NonRomanAlphabetEntireWorkTitleForExcerpts()
      : base("NET")
    { }
    /// <summary>
    /// Initializes a new instance of the <b>NET_NonRomanAlphabetEntireWorkTitleForExcerpts</b> class from a line in a CWR-file.<br />
    /// </summary>
    /// <param name="line"><b>NET_NonRomanAlphabetEntireWorkTitleForExcerpts</b></param>
    /// <param name="lineNumber">line number in the parsed cwr-file</param>
    /// <param name="parserResultItem">reference to the BradetroEDIParserResult from which the constructor is called; the reference is used for exception handling purposes</param>
    /// <param name="cache">cache for the attributes of the properties</param>
    public NET_NonRomanAlphabetEntireWorkTitleForExcerpts(string line,
                                                          int lineNumber,
                                                          BradetroEDIParserResult parserResultItem,
                                                          BradetroEDIRecordAttributeCache cache)
      : base("NET", line, lineNumber, parserResultItem, cache)
    { }
    #endregion Construction
  }
}
