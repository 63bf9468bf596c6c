/*
 * Wraps an agreement-party record as an assignor entry for the agreement hierarchy.
 */
using Newtonsoft.Json;
using SeldeTo.EDI.Records;
using CwrParser.Model.DetailRecords;
using JSON = SeldeTo.EDI.JSON;

namespace CwrParser.Model.Hierarchy
{
    [JSON.JsonShort("Ass")]
    public class AssignorInformation : InterestedParty
    {
        public AssignorInformation() { }

        /// <summary>
        /// Returns null for a null record or any role code other than "AS", so a record with "AC"
        /// falls through to the acquirer factory instead.
        /// </summary>
        public static AssignorInformation Create(IPA_InterestedPartyOfAgreement ipa)
        {
            if (ipa != null)
            {
                if (ipa.AgreementRoleCode.Equals("AS"))
                {
                    AssignorInformation result = new AssignorInformation();
                    result.IPA_InterestedPartyOfAgreement = ipa;
                    return result;
                }
            }
            return null;
        }
    }
}
