/*
 * Holds one excerpt entry: the entire-work title record plus its optional title and
 * other-writer-name records. Create builds the node from the title record, and the caller attaches
 * the records that follow.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using SeldeTo.EDI.Records;
using CwrParser.Model.DetailRecords;
using JSON = SeldeTo.EDI.JSON;

namespace CwrParser.Model.Hierarchy
{
    [JSON.JsonShort("Ife")]
    public class InformationForExcerpts
    {
        /// <summary>
        /// The name list starts empty so records can be appended without a null check.
        /// </summary>
        public InformationForExcerpts()
        {
            NOW_NonRomanAlphabetOtherWriterNames = new List<NOW_NonRomanAlphabetOtherWriterName>();
        }

        [JSON.JsonShort("EWT")]
        public EWT_EntireWorkTitleForExcerpts EWT_EntireWorkTitleForExcerpts { get; set; }
        [JSON.JsonShort("NET")]
        public NET_NonRomanAlphabetEntireWorkTitleForExcerpts NET_NonRomanAlphabetEntireWorkTitleForExcerpts { get; set; }
        [JSON.JsonShort("NOWs")]
        public List<NOW_NonRomanAlphabetOtherWriterName> NOW_NonRomanAlphabetOtherWriterNames { get; private set; }

        /// <summary>
        /// Returns null when there is no entire-work title record; otherwise a node holding it with
        /// the second title unset and an empty name list.
        /// </summary>
        public static InformationForExcerpts Create(EWT_EntireWorkTitleForExcerpts currentRecord)
        {
            if (currentRecord == null)
                return null;

            InformationForExcerpts result = new InformationForExcerpts();
            result.EWT_EntireWorkTitleForExcerpts = currentRecord;
            return result;
        }
    }
}
