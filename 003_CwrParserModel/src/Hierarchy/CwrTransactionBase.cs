/*
 * Gives every transaction read-only summary values taken from its flat record list, such as title,
 * ISWC, work number, creation number, writers and performers. Each getter scans Records in order
 * on every call and stops at the first match, so its result depends on record order and nothing is
 * cached. All of these properties carry JsonIgnore, so they stay out of serialized output and are
 * rebuilt from the records after loading.
 */
using SeldeTo.EDI.Hierarchy;
using SeldeTo.EDI.Records;
using DevFsFunctions.Extensions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using CwrParser.Model.TransactionHeaderRecords;
using CwrParser.Model.DetailRecords;

namespace CwrParser.Model.Hierarchy
{
    public abstract class CwrTransactionBase : TransactionBase
    {
        public CwrTransactionBase(TransactionHeaderRecordBase headerRecord, List<TransactionRecordBase> transactionBodyRecords) : base(headerRecord, transactionBodyRecords) { }

        [JsonIgnore]
        public string ExtendedTransactionType
        {
            get
            {
                if (TransactionType?.Equals("ACK") ?? false)
                {
                    foreach (var item in Records)
                    {
                        if (item.RecordType.Equals("AGR") || item.RecordType.Equals("NWR") || item.RecordType.Equals("REV"))
                        {
                            return this.TransactionType + " | " + item.RecordType;
                        }
                    }
                }
                return this.TransactionType;
            }
        }

        [JsonIgnore]
        public string WorkTitle
        {
            get
            {
                foreach (var item in Records)
                {
                    NwrRevIswExcRecord rt = item as NwrRevIswExcRecord;
                    if (rt != null)
                        return rt.WorkTitle;
                }
                return String.Empty;
            }
        }

        [JsonIgnore]
        public string ISWC
        {
            get
            {
                foreach (var item in Records)
                {
                    NwrRevIswExcRecord rt = item as NwrRevIswExcRecord;
                    if (rt != null)
                        return rt.Iswc;
                }
                return String.Empty;
            }
        }

        [JsonIgnore]
        public string SubmitterWorkNumber
        {
            get
            {
                foreach (var item in Records)
                {
                    NwrRevIswExcRecord rt = item as NwrRevIswExcRecord;
                    if (rt != null)
                        return rt.SubmitterWorkNumber;
                }
                return String.Empty;
            }
        }

        [JsonIgnore]
        public string RecipientCreationNumber
        {
            get
            {
                foreach (var item in Records)
                {
                    ACK_AcknowledgementOfTransaction ack = item as ACK_AcknowledgementOfTransaction;
                    if (ack != null)
                    {
                        return ack.RecipientCreationNumber;
                    }
                    else
                    {
                        SOC_Transaction_Record soc = item as SOC_Transaction_Record;
                        if (soc != null)
                        {
                            return soc.RecipientCreationNumber;
                        }
                    }
                }
                return String.Empty;
            }
        }

        [JsonIgnore]
        public string Authors
        {
            get
            {
                string result = String.Empty;
                HashSet<string> authors = new HashSet<string>();
                foreach (var item in Records)
                {
                    SWR_OWR_RecordBase record = item as SWR_OWR_RecordBase;
                    if (record != null)
                        authors.Add(record.WriterFirstName + " " + record.WriterLastName);
                }

                // Each name is followed by "; " before the string is passed to Shorten(2).
                foreach (var item in authors)
                    result += item + "; ";
                return result.Shorten(2);
            }
        }

        [JsonIgnore]
        public string PerformingArtists
        {
            get
            {
                string result = String.Empty;
                foreach (var item in Records)
                {
                    PER_PerformingArtist record = item as PER_PerformingArtist;
                    if (record != null)
                    {
                        if (String.IsNullOrWhiteSpace(record.PerformingArtistFirstName))
                            result += record.PerformingArtistLastName + ", ";
                        else
                            result += record.PerformingArtistFirstName + " " + record.PerformingArtistLastName + ", ";
                    }
                }

                // Removes the trailing ", " added after the last name; with no performers the
                // string is empty and returned as is.
                if (result.Length > 1)
                    result = result.Substring(0, result.Length - 2);
                return result;
            }
        }
    }
}
