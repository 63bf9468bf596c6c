using SeldeTo.EDI;
using SeldeTo.EDI.JSON;
using SeldeTo.EDI.Meta;

namespace CwrParser.Model.DetailRecords
{
  /// <summary>
  /// The NVT record is used to specify the non-Roman alphabet version of the original title of the work
  /// when the work (file) is registered utilizing the CWR Version format with a previously registered AA/Society assign Work Identifier.
  /// </summary>
  [BradetroEDIRecord("NVT")]
  public class NVT_NonRomanAlphabetOriginalTitelForVersion : NonRomanAlphabetTitle
  {
    #region Construction
    /// <summary>
    /// Initializes a new instance of the blank <b>NVT_NonRomanAlphabetOriginalTitelForVersion</b> class.
    /// </summary>
    public NVT_NonRomanAlphabetOriginalTitelForVersion()
      : base("NVT")
    { }
    /// <summary>
    /// Initializes a new instance of the <b>NVT_NonRomanAlphabetOriginalTitelForVersion</b> class from a line in a CWR-file.
    /// </summary>
    /// <param name="line"><b>NVT_NonRomanAlphabetOriginalTitelForVersion</b></param>
    /// <param name="lineNumber">line number in the parsed cwr-file</param>
    /// <param name="parserResultItem">reference to the BradetroEDIParserResult from which the constructor is called; the reference is used for reporting purposes</param>
    /// <param name="cache">cache for the attributes of the properties</param>
    public NVT_NonRomanAlphabetOriginalTitelForVersion(string line,
                                                       int lineNumber,
                                                       BradetroEDIParserResult parserResultItem,
                                                       BradetroEDIRecordAttributeCache cache)
    : base("NVT", line, lineNumber, parserResultItem, cache)
    { }
    #endregion Construction
  }
}
