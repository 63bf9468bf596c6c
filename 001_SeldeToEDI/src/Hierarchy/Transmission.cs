/*
 * Holds a transmission as header, groups and trailer, and turns it into the flat record list to
 * write out. ToRecordList first stamps header fields, group IDs, transaction and record numbers
 * and all counts onto the existing objects. It then walks the same tree to list the records in
 * file order, so the counts match what is listed. The objects are changed in place, and a later
 * call renumbers them and stamps a new creation time.
 */
using SeldeTo.EDI.JSON;
using SeldeTo.EDI.Records;
using DevFsFunctions.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SeldeTo.EDI.Hierarchy
{
    public class Transmission
    {
        public Transmission()
        {
            Header = new HDR_TransmissionHeader();
            Trailer = new TRL_TransmissionTrailer();
            Groups = new List<Group>();
        }

        [JsonShort("HDR")]
        public HDR_TransmissionHeader Header { get; set; }

        [JsonShort("Grps")]
        public List<Group> Groups { get; private set; }

        [JsonShort("TRL")]
        public TRL_TransmissionTrailer Trailer { get; set; }

        public List<BradetroEDIRecordBase> ToRecordList(EnumSenderType senderType, int senderID, string senderName, Log log)
        {
            var retVal = new List<BradetroEDIRecordBase>();

            //update all BRADETRO-format related stuff
            Header.SenderType = SenderTypeString(senderType);
            // The ID is written without padding. A sender type with no mapping leaves SenderType
            // null.
            Header.SenderID = senderID.ToString();
            Header.SenderName = senderName;
            Header.EdiStandardVersionNumber = "01.10"; //static value
            // DateTime.Now is read once, so date and time come from the same moment.
            var now = DateTime.Now;
            Header.CreationDate = now.ToString("yyyyMMdd");
            Header.CreationTime = now.ToString("HHmmss");
            Header.TransmissionDate = Header.CreationDate;

            int groupNumber = 1;
            int transactionTotal = 0;
            // Example: one group holding transactions of 3 and 4 records and another holding one
            // transaction of 5 records give group record counts of 2 + 7 = 9 and 2 + 5 = 7, for a
            // total of 2 + 9 + 7 = 18.
            int recordTotal = 2; //the header and the trailer record

            foreach (var group in Groups)
            {
                // Group IDs count from 1 and are padded to five digits, so the first group is
                // 00001.
                group.Header.GroupID = groupNumber.ToString("00000");
                group.Trailer.GroupID = groupNumber.ToString("00000");
                group.Header.TransactionTypeVersionNumber = "02.10"; //static for transaction type
                group.Trailer.TransactionCount = group.Transactions.Count.ToString("00000000");

                transactionTotal += group.Transactions.Count;
                int recordCount = 2; //the group header and trailer record
                int transactionCounter = 0;
                // Transaction numbers restart at 0 in every group, and record numbers restart at 0
                // in every transaction. Both are eight-digit strings; a wider value is not cut,
                // because the format only pads.
                foreach (var t in group.Transactions)
                {
                    int recordCounter = 0;
                    foreach (var r in t.Records)
                    {
                        r.TransactionNumber = transactionCounter.ToString("00000000");
                        r.RecordNumber = recordCounter.ToString("00000000");
                        recordCounter++;
                    }

                    transactionCounter++;
                    recordCount += t.Records.Count();
                }

                group.Trailer.RecordCount = recordCount.ToString("00000000");
                recordTotal += recordCount;
                groupNumber++;
            }

            Trailer.GroupCount = Groups.Count.ToString("00000");
            Trailer.TransactionCount = transactionTotal.ToString("00000000");
            Trailer.RecordCount = recordTotal.ToString("00000000");

            // Order is the transmission header, then each group's header, records and trailer,
            // then the transmission trailer.
            retVal.Add(Header);

            foreach (var g in Groups)
            {
                retVal.Add(g.Header);

                foreach (var t in g.Transactions)
                    foreach (var r in t.Records)
                        retVal.Add(r);

                retVal.Add(g.Trailer);
            }
            retVal.Add(Trailer);

            return retVal;
        }

        private string SenderTypeString(EnumSenderType senderType)
        {
            switch (senderType)
            {
                case EnumSenderType.AdministrativeAgency: return "AA";
                case EnumSenderType.Publisher: return "PB";
                case EnumSenderType.Society: return "SO";
                case EnumSenderType.Writer: return "WR";
                default: return null;
            }
        }

        /// <summary>
        /// Sums the current group sizes on each read; JsonIgnore keeps it out of Newtonsoft output.
        /// </summary>
        [JsonIgnore]
        public int TotalTransactionCount
        {
            get
            {
                var retVal = 0;
                foreach (Group group in Groups)
                    retVal += group.Transactions.Count;
                return retVal;
            }
        }
    }
}
