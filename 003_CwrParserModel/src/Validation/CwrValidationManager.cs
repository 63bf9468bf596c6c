/*
 * Adds CWR-specific checks on top of the shared validation manager. InitImplementationSpecific
 * first indexes work transaction headers by submitter work number, and
 * GetTransactionsWithSubmitterWorkNumber reads that index, so it needs the init call to have run
 * first. ImplementationSpecificRules copies each CWR transaction's work title and submitter work
 * number onto the validation messages its records already hold. It then adds structural messages
 * about the file name and runs a format check on each record in the flat record list. That format
 * check goes through a per-manager cache of FormatAttribute-marked properties.
 */
using SeldeTo.EDI;
using SeldeTo.EDI.Hierarchy;
using SeldeTo.EDI.Records;
using SeldeTo.EDI.Validation;
using CwrParser.Model.Hierarchy;
using CwrParser.Model.TransactionHeaderRecords;
using DevFsFunctions.Extensions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace CwrParser.Model.Validation
{
    public class CwrValidationManager : ValidationManagerBase
    {
        #region Fields: Private
        /// <summary>
        /// Maps each non-blank submitter work number to the set of transaction headers that carry
        /// it. It stays null until InitImplementationSpecific runs.
        /// </summary>
        private Dictionary<string, HashSet<NwrRevIswExcRecord>> _submitterWorkNumberCache;
        /// <summary>
        /// One instance per manager, so the reflection scan of a record type happens once no matter
        /// how many records of that type are validated.
        /// </summary>
        private CwrRecordAttributeCache _cwrRecordAttributeCache;
        #endregion

        #region Constructors: Public

        public CwrValidationManager()
        {
            _cwrRecordAttributeCache = new CwrRecordAttributeCache();
        }
        #endregion

        #region Methods: Protected
        /// <summary>
        /// Order matters: the work title is copied only onto messages that exist at this point, so
        /// messages added afterwards by CheckFileName or ValidateFormat are not given a title by
        /// this method.
        /// </summary>
        protected override void ImplementationSpecificRules(BradetroEDIParserResult resultItem)
        {
            AddWorkTitle2ValidationMessage(resultItem.Hierarchy);

            CheckFileName(resultItem);

            foreach (var rec in resultItem.Flat)
                ValidateFormat(rec);          
        }

        protected override void InitImplementationSpecific(BradetroEDIParserResult resultItem)
        {
            _submitterWorkNumberCache = CreateSubmitterWorkNumberCache(resultItem.Hierarchy);
        }
        #endregion

        #region Methods: Internal
        /// <summary>
        /// A blank number gives a new empty set. A known number gives the cached set itself, so
        /// changing the returned set changes the index. An unknown number is logged as an internal
        /// error and also gives a new empty set, so callers never receive null.
        /// </summary>
        internal HashSet<NwrRevIswExcRecord> GetTransactionsWithSubmitterWorkNumber(string submitterWorkNumber)
        {
            if (String.IsNullOrWhiteSpace(submitterWorkNumber))
                return new HashSet<NwrRevIswExcRecord>();

            HashSet<NwrRevIswExcRecord> transactionsHeadersWithSubmitterWorkNumber;

            if (_submitterWorkNumberCache.TryGetValue(submitterWorkNumber, out transactionsHeadersWithSubmitterWorkNumber))
                return transactionsHeadersWithSubmitterWorkNumber;

            Log.Add("Error in ValidationManager.GetTransactionsWithSubmitterWorkNumber: Trying to get record for Submitter work number [" + submitterWorkNumber + "] which doesn't exist", DevFsFunctions.Logging.EnumLogLevel.Error, LogMsgType.Internal);
            return new HashSet<NwrRevIswExcRecord>();
        }
        #endregion

        #region Private CWR Functions

        /// <summary>
        /// Walks every group and transaction, but only CwrTransactionBase transactions are handled.
        /// Every message on each of their records gets that transaction's work title and submitter
        /// work number, so a message can be traced back to its work.
        /// </summary>
        private void AddWorkTitle2ValidationMessage(SeldeTo.EDI.Hierarchy.Transmission root)
        {
            foreach (var group in root.Groups)
                foreach (var transaction in group.Transactions)
                {
                    if (transaction is CwrTransactionBase cwrTransaction)
                    {
                        foreach (var record in cwrTransaction.Records)
                            foreach (var item in record.ValidationResult.Items)
                            {
                                item.WorkTitle = cwrTransaction.WorkTitle;
                                item.SubmitterWorkNumber = cwrTransaction.SubmitterWorkNumber;
                            }
                    }
                }
        }
        #endregion

        #region Private EDI Functions

        /// <summary>
        /// Example: two work transactions whose headers both carry "A" end up as one key "A" with a
        /// set of two headers. The ACK4NWR and ACK4REV transactions contribute the header of the
        /// NWR or REV transaction they wrap. Transactions of any other type and blank numbers are
        /// skipped.
        /// </summary>
        private Dictionary<string, HashSet<NwrRevIswExcRecord>> CreateSubmitterWorkNumberCache(Transmission transmission)
        {
            var submitterWorkNumberCache = new Dictionary<string, HashSet<NwrRevIswExcRecord>>();

            foreach (var group in transmission.Groups)
            {
                foreach (var item in group.Transactions)
                {
                    if (item is Transaction_Work workTransaction)
                    {
                        if (!String.IsNullOrWhiteSpace(workTransaction.TransactionHeader.SubmitterWorkNumber))
                        {
                            if (submitterWorkNumberCache.TryGetValue(workTransaction.TransactionHeader.SubmitterWorkNumber, out HashSet<NwrRevIswExcRecord> cachedTransactions))
                                cachedTransactions.Add(workTransaction.TransactionHeader);
                            else
                                submitterWorkNumberCache.Add(workTransaction.SubmitterWorkNumber, new HashSet<NwrRevIswExcRecord> { workTransaction.TransactionHeader });
                        }
                    }
                    else if (item is Transaction_ACK4NWR acknowledgedNWRTransaction)
                    {
                        // The null-conditional chain yields null when the wrapped transaction or
                        // its header is missing. IsNullOrWhiteSpace then returns true, so the
                        // entry is skipped instead of throwing.
                        if (!String.IsNullOrWhiteSpace(acknowledgedNWRTransaction.Transaction_WorkNWR?.TransactionHeader?.SubmitterWorkNumber))
                        {
                            if (submitterWorkNumberCache.TryGetValue(acknowledgedNWRTransaction.Transaction_WorkNWR.TransactionHeader.SubmitterWorkNumber, out HashSet<NwrRevIswExcRecord> cachedTransactions))
                                cachedTransactions.Add(acknowledgedNWRTransaction.Transaction_WorkNWR.TransactionHeader);
                            else
                                submitterWorkNumberCache.Add(acknowledgedNWRTransaction.SubmitterWorkNumber, new HashSet<NwrRevIswExcRecord> { acknowledgedNWRTransaction.Transaction_WorkNWR.TransactionHeader });
                        }
                    }
                    else if (item is Transaction_ACK4REV acknowledgedREVTransaction)
                    {
                        if (!String.IsNullOrWhiteSpace(acknowledgedREVTransaction.Transaction_WorkREV?.TransactionHeader?.SubmitterWorkNumber))
                        {
                            if (submitterWorkNumberCache.TryGetValue(acknowledgedREVTransaction.Transaction_WorkREV.TransactionHeader.SubmitterWorkNumber, out HashSet<NwrRevIswExcRecord> cachedTransactions))
                                cachedTransactions.Add(acknowledgedREVTransaction.Transaction_WorkREV.TransactionHeader);
                            else
                                submitterWorkNumberCache.Add(acknowledgedREVTransaction.SubmitterWorkNumber, new HashSet<NwrRevIswExcRecord> { acknowledgedREVTransaction.Transaction_WorkREV.TransactionHeader });
                        }
                    }
                }
            }

            return submitterWorkNumberCache;
        }

        /// <summary>
        /// Checks the file name without its extension. Each test adds its own structural message
        /// (codes 1 to 5) and does not stop the later tests, except at the final underscore check.
        /// The length tests come before each Substring so that short names get a message rather
        /// than an ArgumentOutOfRangeException.
        /// </summary>
        private void CheckFileName(BradetroEDIParserResult cwrParserResult)
        {
            var fileName = Path.GetFileNameWithoutExtension(cwrParserResult.FileName); //CWr1234_Label.extension

            // The version is compared ignoring case, so "v21" also passes. Any other version adds
            // code 1, but the name checks still run.
            if (!cwrParserResult.Version.Equals("V21", StringComparison.CurrentCultureIgnoreCase))
                cwrParserResult.ValidationResult.Add("Filename", ValidationLevel.Structural, 1, "The file you try to parse has the extension (and thereby version) [" + cwrParserResult.Version + "]. Unable to parse the file.");

            if (fileName.Length < 2)
                cwrParserResult.ValidationResult.Add("Filename", ValidationLevel.Structural, 2, "The file [" + fileName + "] name doesn't even have 2 characters.");
            else if (!fileName.Substring(0, 2).Equals("CW", StringComparison.InvariantCultureIgnoreCase))
                cwrParserResult.ValidationResult.Add("Filename", ValidationLevel.Structural, 2, "The file [" + fileName + "] starts with [" + fileName.Substring(0, 2) + "].");

            // Characters three and four must parse as an integer; for example, "CW23..." gives
            // "23", which passes.
            if (fileName.Length < 4)
                cwrParserResult.ValidationResult.Add("Filename", ValidationLevel.Structural, 3, "The file [" + fileName + "] name doesn't even have 4 characters.");
            else if (!int.TryParse(fileName.Substring(2, 2), out int _))
                cwrParserResult.ValidationResult.Add("Filename", ValidationLevel.Structural, 3, "The characters [" + fileName.Substring(2, 2) + "] are not a number and therefore cannot represent a year.");

            // Characters five to eight must parse as an integer; for example, "CW230001" gives
            // "0001", which parses to 1.
            if (fileName.Length < 8)
                cwrParserResult.ValidationResult.Add("Filename", ValidationLevel.Structural, 4, "The file [" + fileName + "] doesn't even have 8 characters.");
            else if (!int.TryParse(fileName.Substring(4, 4), out int _))
                cwrParserResult.ValidationResult.Add("Filename", ValidationLevel.Structural, 4, "The fifth to eight characters in the filename [" + fileName.Substring(4, 4) + "] are not a number and therefore cannot represent a sequence number.");

            // The string from SaveSubString is split on '_', and exactly two parts are required,
            // which means exactly one underscore in that string.
            var fileNameParts = fileName.SaveSubString(8, 0).Split("_".ToCharArray());

            if (fileNameParts.Length != 2)
            {
                cwrParserResult.ValidationResult.Add("Filename", ValidationLevel.Structural, 5, "The filename [" + fileName + "] contains none or more than one [_]. Only one is allowed");
                return;
            }
        }

        /// <summary>
        /// Looks up the property map for the record's runtime type, so properties declared on the
        /// concrete record class are included. It calls the overload below for each property and
        /// stores any non-null message in that record's own validation result.
        /// </summary>
        private void ValidateFormat(BradetroEDIRecordBase record)
        {
            var attributes = _cwrRecordAttributeCache.GetCache4Type(record.GetType());

            foreach (var item in attributes.Keys)
            {
                var valMessage = ValidateFormat(record, item, attributes[item], record.LineNumber, Log);

                if (valMessage != null)
                    record.ValidationResult.Add(valMessage);
            }
        }

        public ValidationMessage ValidateFormat(BradetroEDIRecordBase record, PropertyInfo property, FormatAttribute format, int lineNumber, DevFsFunctions.Logging.Log log)
        {
            return null;
        }
        #endregion
    }
}
