/*
 * Holds one group's header, transactions and trailer, all created empty by the constructor so
 * callers can fill them without null checks; TransactionType reads through Header, so it throws if
 * Header is set to null.
 */
using SeldeTo.EDI.JSON;
using SeldeTo.EDI.Records;
using System.Collections.Generic;

namespace SeldeTo.EDI.Hierarchy
{
    [JsonShort("Grp")]
    public class Group
    {
        public Group()
        {
            Transactions = new List<TransactionBase>();
            Header = new GRH_GroupHeader();
            Trailer = new GRT_GroupTrailer();
        }

        [JsonShort("GRH")]
        public GRH_GroupHeader Header { get; set; }


        [JsonShort("i")]
        public List<TransactionBase> Transactions { get; private set; }

        [JsonShort("GRT")]
        public GRT_GroupTrailer Trailer { get; set; }

        [JsonShort("ttp")]
        public string TransactionType { get { return Header.TransactionType; } }
    }
}
