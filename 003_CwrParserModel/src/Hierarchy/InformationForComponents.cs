/*
 * Holds one component entry: the component record plus its optional title and other-writer-name
 * records. Create builds the node from the component record, and the caller attaches the records
 * that follow.
 */
using Newtonsoft.Json;
using SeldeTo.EDI.Records;
using CwrParser.Model.DetailRecords;
using System.Collections.Generic;
using JSON = SeldeTo.EDI.JSON;

namespace CwrParser.Model.Hierarchy
{
    [JSON.JsonShort("Ifc")]
    public class InformationForComponents
    {
        /// <summary>
        /// The name list starts empty so records can be appended without a null check.
        /// </summary>
        public InformationForComponents()
        {
            NOW_NonRomanAlphabetOtherWriterNames = new List<NOW_NonRomanAlphabetOtherWriterName>();
        }

        [JSON.JsonShort("COM")]
        public COM_CompositeComponent COM_CompositeComponent { get; set; }
        [JSON.JsonShort("NCT")]
        public NCT_NonRomanAlphabetTitleForComponents NCT_NonRomanAlphabetTitleForComponents { get; set; }
        [JSON.JsonShort("NOWs")]
        public List<NOW_NonRomanAlphabetOtherWriterName> NOW_NonRomanAlphabetOtherWriterNames { get; private set; }

        /// <summary>
        /// Returns null when there is no component record; otherwise a node holding it with the
        /// title unset and an empty name list.
        /// </summary>
        public static InformationForComponents Create(COM_CompositeComponent currentRecord)
        {
            if (currentRecord == null)
                return null;

            InformationForComponents result = new InformationForComponents();
            result.COM_CompositeComponent = currentRecord;
            return result;
        }
    }
}
