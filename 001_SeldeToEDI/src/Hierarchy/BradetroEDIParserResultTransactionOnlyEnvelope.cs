/*
 * Flattens a parser result into one list of transactions and copies its file name, start time, log
 * and sender fields beside it, without the group layer. The constructor is private, so Create is
 * the only way to build one, and the setters are private, so the values are fixed once Create
 * returns.
 */
using SeldeTo.EDI.JSON;
using DevFsFunctions.Logging;
using System;
using System.Collections.Generic;

namespace SeldeTo.EDI.Hierarchy
{
    public class BradetroEDIParserResultTransactionOnlyEnvelope
    {
        [JsonShort("i")]
        public List<TransactionBase> Transactions { get; private set; }

        [JsonShort("fnm")]
        public string FileName { get; private set; }

        [JsonShort("str")]
        public DateTime Start { get; private set; }

        [JsonShort("log")]
        public Log Log { get; private set; }

        [JsonShort("stp")]
        public string SenderType { get; private set; }

        [JsonShort("sid")]
        public string SenderID { get; private set; }

        [JsonShort("snm")]
        public string SenderName { get; private set; }

        private BradetroEDIParserResultTransactionOnlyEnvelope() { }

        public static BradetroEDIParserResultTransactionOnlyEnvelope Create(BradetroEDIParserResult cwrParserResult)
        {
            // A null result gives null, not an empty envelope.
            if (cwrParserResult == null)
                return null;

            var env = new BradetroEDIParserResultTransactionOnlyEnvelope();
            env.Transactions = new List<TransactionBase>();

            // Without a hierarchy the list stays empty but not null. Otherwise transactions are
            // appended group by group in their stored order, and the envelope shares the same
            // transaction objects as the source.
            if (cwrParserResult.Hierarchy != null)
                foreach (var group in cwrParserResult.Hierarchy.Groups)
                    foreach (var t in group.Transactions)
                        env.Transactions.Add(t);
            
            env.FileName = cwrParserResult.FileName;
            env.Start = cwrParserResult.Start;
            env.Log = cwrParserResult.Log;
            // Without a header the three sender fields stay null.
            if (cwrParserResult.Hierarchy?.Header != null)
            {
                env.SenderType = cwrParserResult.Hierarchy.Header.SenderType;
                env.SenderID = cwrParserResult.Hierarchy.Header.SenderID;
                env.SenderName = cwrParserResult.Hierarchy.Header.SenderName;
            }
            
            return env;
        }
    }
}
