/*
 * Holds one version entry: the original-work title record plus its optional title and
 * other-writer-name records. Create builds the node from the title record, and the caller attaches
 * the records that follow.
 */
using Newtonsoft.Json;
using SeldeTo.EDI.Records;
using CwrParser.Model.DetailRecords;
using System.Collections.Generic;
using JSON = SeldeTo.EDI.JSON;

namespace CwrParser.Model.Hierarchy
{
    [JSON.JsonShort("Ifv")]
    public class InformationForVersions
    {
        /// <summary>
        /// The name list starts empty so records can be appended without a null check.
        /// </summary>
        public InformationForVersions()
        {
            NOW_NonRomanAlphabetOtherWriterNames = new List<NOW_NonRomanAlphabetOtherWriterName>();
        }

        [JSON.JsonShort("VER")]
        public VER_OriginalWorkTitleForVersions VER_OriginalWorkTitleForVersions { get; set; }
        [JSON.JsonShort("NVT")]
        public NVT_NonRomanAlphabetOriginalTitelForVersion NVT_NonRomanAlphabetOriginalTitelForVersion { get; set; }
        [JSON.JsonShort("NOWs")]
        public List<NOW_NonRomanAlphabetOtherWriterName> NOW_NonRomanAlphabetOtherWriterNames { get; private set; }

        /// <summary>
        /// Returns null when there is no original-work title record; otherwise a node holding it
        /// with the second title unset and an empty name list.
        /// </summary>
        public static InformationForVersions Create(VER_OriginalWorkTitleForVersions currentRecord)
        {
            if (currentRecord == null)
                return null;

            InformationForVersions result = new InformationForVersions();
            result.VER_OriginalWorkTitleForVersions = currentRecord;
            return result;
        }
    }
}
