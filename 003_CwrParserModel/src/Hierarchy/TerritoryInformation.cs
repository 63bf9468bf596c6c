/*
 * Holds one territory block of an agreement: its territory records and the assignor and acquirer
 * entries linked to it.
 */
using Newtonsoft.Json;
using SeldeTo.EDI.Records;
using CwrParser.Model.DetailRecords;
using System.Collections.Generic;
using JSON = SeldeTo.EDI.JSON;

namespace CwrParser.Model.Hierarchy
{
    [JSON.JsonShort("Tri")]
    public class TerritoryInformation
    {
        /// <summary>
        /// All three lists are created here and have private setters, so they are never null and
        /// are filled by appending.
        /// </summary>
        public TerritoryInformation()
        {
            TER_TerritoryInAgreement = new List<TER_TerritoryInAgreement>();
            AssignorInformations = new List<AssignorInformation>();
            AcquirerInformations = new List<AcquirerInformation>();
        }

        [JSON.JsonShort("TERs")]
        public List<TER_TerritoryInAgreement> TER_TerritoryInAgreement { get; private set; }
        [JSON.JsonShort("Ass")]
        public List<AssignorInformation> AssignorInformations { get; private set; }
        [JSON.JsonShort("Acq")]
        public List<AcquirerInformation> AcquirerInformations { get; private set; }
    }
}
