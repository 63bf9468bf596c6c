/*
 * Sender kinds; Transmission.ToRecordList turns each into a two-letter header code.
 */
namespace SeldeTo.EDI.Hierarchy
{
    public enum EnumSenderType
    {
        Publisher,
        Society,
        AdministrativeAgency,
        Writer
    }
}
