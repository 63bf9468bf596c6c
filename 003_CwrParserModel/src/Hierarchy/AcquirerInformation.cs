/*
 * Wraps an agreement-party record as an acquirer entry for the agreement hierarchy.
 */
using Newtonsoft.Json;
using SeldeTo.EDI.Records;
using CwrParser.Model.DetailRecords;
using JSON = SeldeTo.EDI.JSON;

namespace CwrParser.Model.Hierarchy
{
    [JSON.JsonShort("Acq")]
    public class AcquirerInformation : InterestedParty
    {
        public AcquirerInformation() { }

        /// <summary>
        /// Returns null when the record is null or its role code is anything other than "AC", so
        /// callers can try each role factory in turn and keep the first non-null result.
        /// </summary>
        public static AcquirerInformation Create(IPA_InterestedPartyOfAgreement ipa)
        {
            if (ipa != null)
            {
                if (ipa.AgreementRoleCode.Equals("AC"))
                {
                    AcquirerInformation result = new AcquirerInformation();
                    result.IPA_InterestedPartyOfAgreement = ipa;
                    return result;
                }
            }
            return null;
        }
    }
}
