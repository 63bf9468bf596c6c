/*
 * Groups a writer record with the name, territory and publisher records that follow it. Create
 * builds the node from the writer record; the caller then fills the optional name and appends to
 * both lists.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using SeldeTo.EDI.Records;
using CwrParser.Model.DetailRecords;
using JSON = SeldeTo.EDI.JSON;

namespace CwrParser.Model.Hierarchy
{
    [JSON.JsonShort("Cow")]
    public class ControlledWriterInformation
    {
        /// <summary>
        /// Both lists start empty so callers can append to them directly.
        /// </summary>
        public ControlledWriterInformation()
        {
            SWT_WriterTerritoriesOfControl = new List<SWT_WriterTerritoryOfControl>();
            PWR_PublishersForWriter = new List<PWR_PublisherForWriter>();
        }

        [JSON.JsonShort("SWR")]
        public SWR_WriterControlledBySubmitter SWR_WriterControlledBySubmitter { get; set; }
        [JSON.JsonShort("NWN")]
        public NWN_NonRomanAlphabetWriterName NWN_NonRomanAlphabetWriterName { get; set; }
        [JSON.JsonShort("Swts")]
        public List<SWT_WriterTerritoryOfControl> SWT_WriterTerritoriesOfControl { get; set; }
        [JSON.JsonShort("Pwrs")]
        public List<PWR_PublisherForWriter> PWR_PublishersForWriter { get; private set; }

        /// <summary>
        /// Returns null for a null writer record; otherwise a new node whose name is unset and
        /// whose lists are empty, ready for the caller to attach the records that follow.
        /// </summary>
        public static ControlledWriterInformation Create(SWR_WriterControlledBySubmitter controlledWriter)
        {
            if (controlledWriter == null)
                return null;

            ControlledWriterInformation result = new ControlledWriterInformation();
            result.SWR_WriterControlledBySubmitter = controlledWriter;
            return result;
        }
    }
}
