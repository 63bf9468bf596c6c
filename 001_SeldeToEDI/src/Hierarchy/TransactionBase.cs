using SeldeTo.EDI.JSON;
using SeldeTo.EDI.Meta;
using SeldeTo.EDI.Records;
using SeldeTo.EDI.Validation;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SeldeTo.EDI.Hierarchy
{

    /// <summary>
    /// A transaction is a header record plus its following records; subclasses read their content
    /// in Parse.
    /// </summary>
    public abstract class TransactionBase
    {
        protected TransactionHeaderRecordBase _transactionHeaderRecord;
        private List<TransactionRecordBase> _transactionRecords;

        public abstract void Parse();
        public TransactionBase(TransactionHeaderRecordBase headerRecord, List<TransactionRecordBase> transactionRecords)
        {
            _transactionHeaderRecord = headerRecord;
            ValidationResult = new ValidationResult();
            SkippedEntries = new List<TransactionRecordBase>();
            // The record list is copied, so later changes to the caller's list do not reach this
            // transaction.
            _transactionRecords = new List<TransactionRecordBase>(transactionRecords);
        }

        //The factory method uses a cache to map the transaction RecordType string on a list of types.
        //For this list of types it creates an instance of each type and takes the first one that
        //inherits from TransactionBase and reports FittingTransaction. This instance is parsed and returned.
        public static TransactionBase Create(TransactionHeaderRecordBase transactionHeader, List<TransactionRecordBase> transactionRecords, BradetroEDITransactionTypeCache transactionTypeCache)
        {
            // Returns null when the header is missing or there are no records, and throws when no
            // type fits.
            if (transactionHeader == null || transactionRecords == null || transactionRecords.Count == 0)
                return null;

            var typesForThisRecord = transactionTypeCache.GetTypes(transactionHeader.RecordType);
            foreach (var type in typesForThisRecord)
            {
                // Each candidate type needs a public constructor taking the header and the record
                // list; otherwise Activator throws.
                var instance = Activator.CreateInstance(type, new object[] { transactionHeader, transactionRecords });
                if (instance is TransactionBase transaction)
                {
                    if (transaction.FittingTransaction) //record matches all filters defined for the class
                    {
                        // Parse runs only on the first fitting type; types that do not fit are
                        // created and then dropped.
                        transaction.Parse();
                        return transaction;
                    }
                }
                else
                    throw new Exception("BradetroEDI-Recordfactory: The class [" + instance.GetType().Name + "] doesn't inherit from CwrRecordBase.");
            }
            // Reached also when the cache returns no types for the record type.
            throw new Exception("No [TransactionBase] found for RecordType [" + transactionHeader.RecordType + "].");

        }

        /// <summary>
        /// By default every type fits, so a subclass that does not override this wins over any type
        /// listed after it.
        /// </summary>
        public virtual bool FittingTransaction { get => true; }

        [SkipOnRecursion]
        [JsonShort("val")]
        public ValidationResult ValidationResult { get; }

        [JsonIgnore]
        public string TransactionNumber { get { return _transactionHeaderRecord != null ? _transactionHeaderRecord.TransactionNumber : null; } }

        [JsonIgnore]
        [SkipOnRecursion]
        public List<TransactionRecordBase> Records { get { return _transactionRecords; } }

        /// <summary>
        /// A two-alphabetic char reference of the transaction type related to its content, taken from the record type of the transaction header.
        /// </summary>
        [JsonIgnore]
        public string TransactionType
        {
            get
            {
                return _transactionHeaderRecord.RecordType;
            }
        }

        [JsonIgnore]
        public int OverallValidationCount //counts the validation results of the transaction itself and all records contained
        {
            get
            {
                int retval = ValidationResult.Count;
                foreach (var record in Records)
                    retval += record.ValidationResult.Count;
                return retval;
            }
        }


        [JsonIgnore]
        [SkipOnRecursion]
        public ValidationResult OverallValidationResult //combines the results of the transaction itself and all records contained as one combined validation result.
        {
            get
            {
                ValidationResult retval = new ValidationResult();
                // Builds a new result on every call, so changes to the returned object do not
                // affect the stored results.
                retval.Merge(this.ValidationResult);

                foreach (var record in Records)
                    retval.Merge(record.ValidationResult);
                return retval;
            }
        }


        [SkipOnRecursion]
        [JsonShort("skp")]
        public List<TransactionRecordBase> SkippedEntries { get; }

        [JsonIgnore]
        public int FirstLineNumber
        {
            get
            {
                // With no records this stays Int32.MaxValue, and LastLineNumber stays
                // Int32.MinValue; callers need to check for these values.
                int retval = Int32.MaxValue;
                foreach (var record in Records)
                {
                    if (retval > record.LineNumber)
                        retval = record.LineNumber;
                }
                return retval;
            }
        }

        [JsonIgnore]
        public int LastLineNumber
        {
            get
            {
                int retval = System.Int32.MinValue;
                foreach (var record in Records)
                {
                    if (retval < record.LineNumber)
                        retval = record.LineNumber;
                }
                return retval;
            }
        }


        [JsonIgnore]
        public TransactionHeaderRecordBase HeaderRecordBase { get { return _transactionHeaderRecord; } }

        /// <summary>
        /// For the first record the header comes back as its predecessor; a record that is not in
        /// the list gives null.
        /// </summary>
        public TransactionRecordBase GetPreviousRecord(TransactionRecordBase lookupRecord)
        {
            var indexof = _transactionRecords.IndexOf(lookupRecord);
            if (indexof == 0)
                return _transactionHeaderRecord;

            if (indexof < 0)
                return null;

            return _transactionRecords.ElementAtOrDefault(indexof - 1);
        }
    }
}
