/*
 * Shared base for the assignor and acquirer wrappers, holding the agreement-party record and its
 * optional name record.
 */
using Newtonsoft.Json;
using SeldeTo.EDI.Records;
using CwrParser.Model.DetailRecords;
using JSON = SeldeTo.EDI.JSON;

namespace CwrParser.Model.Hierarchy
{
    public abstract class InterestedParty
    {
        public InterestedParty() { }

        [JSON.JsonShort("IPA")]
        public IPA_InterestedPartyOfAgreement IPA_InterestedPartyOfAgreement { get; set; }
        [JSON.JsonShort("NPA")]
        public NPA_NonRomanAlphabetAgreementPartyName NPA_NonRomanAlphabetAgreementPartyName { get; set; }
    }
}
