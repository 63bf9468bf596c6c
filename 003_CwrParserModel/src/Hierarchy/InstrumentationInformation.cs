/*
 * Pairs an instrumentation summary record with the detail records that follow it.
 */
using Newtonsoft.Json;
using SeldeTo.EDI.Records;
using CwrParser.Model.DetailRecords;
using System.Collections.Generic;
using JSON = SeldeTo.EDI.JSON;

namespace CwrParser.Model.Hierarchy
{
    [JSON.JsonShort("Ini")]
    public class InstrumentationInformation
    {
        /// <summary>
        /// The detail list starts empty so records can be appended without a null check.
        /// </summary>
        public InstrumentationInformation()
        {
            IND_InstrumentationDetails = new List<IND_InstrumentationDetail>();
        }

        [JSON.JsonShort("INS")]
        public INS_InstrumentationSummary INS_InstrumentationSummary { get; set; }
        [JSON.JsonShort("INDs")]
        public List<IND_InstrumentationDetail> IND_InstrumentationDetails { get; private set; }

        /// <summary>
        /// Returns null for a null summary record; otherwise a node holding it whose detail list
        /// the caller then fills.
        /// </summary>
        public static InstrumentationInformation Create(INS_InstrumentationSummary currentRecord)
        {
            if (currentRecord == null)
                return null;

            InstrumentationInformation result = new InstrumentationInformation();
            result.INS_InstrumentationSummary = currentRecord;
            return result;
        }
    }
}
