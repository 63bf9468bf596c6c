/*
 * Converts a parsed CWR transmission into MBO objects: works, publishers, authors, artists, and
 * ownership and collection shares. Everything is gathered in one CwrToMBOParseResult, which also
 * carries the log. Parse either runs the conversion inline or hands it to a BackgroundWorker,
 * whose progress and completion are relayed through the two public events. ParseTransmission walks
 * every transaction of every group and dispatches it by runtime type; work registrations and their
 * acknowledgements go through WorkRegistration2MBO, which builds the work header first, then
 * publishers, then writers, titles and artists. Ownership shares only appear when the sender
 * header names a society, because the share parsers look up the work's registration with that
 * society. Most bad field values are logged to the result and the run continues.
 */
using SeldeTo.EDI.Hierarchy;
using SeldeTo.EDI.Records;
using CwrParser.Model.DetailRecords;
using CwrParser.Model.Hierarchy;
using CwrParser.Model.TransactionHeaderRecords;
using CwrParserPlugin.Models;
using DevFsFunctions.Events;
using DevFsFunctions.Logging;
using MBOClassRepresentation.Classes;
using MBOClassRepresentation.Individuals;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;


namespace CwrParserPlugin.Functions
{
    /// <summary>
    /// Takes the output of the CWR parser and parses it into the MBO class.
    /// </summary>
    public class CwrToMBO
    {

        /// <summary>
        /// Relays the worker's progress reports in async mode. The percentage is finished
        /// transactions over all transactions, and UserState carries a text such as "Processed [3]
        /// of [8] transactions.".
        /// </summary>
        public event EventHandler<ProgressChangedEventArgs> ParserProgressChanged;
        /// <summary>
        /// Raised once when an async run ends. The payload is the parse result, or null when the
        /// worker ended with an exception. A synchronous Parse call never raises it.
        /// </summary>
        public event EventHandler<EventArgs<CwrToMBOParseResult>> ParserFinished;

        /// <summary>
        /// Parses transmission data. Can be asynchronous by parsing transaction-wise.
        /// </summary>
        /// <param name="transmission">The transmission data to be parsed.</param>
        /// <param name="async">If set to true parsing is done asynchronously. Use event handlers to get the result and progress information.</param>
        public CwrToMBOParseResult Parse(Transmission transmission, bool async)
        {
            // A null or empty transmission yields a result holding only a warning, in both modes.
            // No worker is started, so ParserFinished does not fire for this case.
            if (transmission == null || transmission.TotalTransactionCount == 0)
            {
                CwrToMBOParseResult result = new CwrToMBOParseResult();
                result.Log.Add("No transaction data in base data.", EnumLogLevel.Warning, LogMsgType.DataNotSet);
                return result;
            }

            // In async mode the method returns null at once and the result arrives only through
            // ParserFinished, so handlers should be attached before calling, since the worker may
            // finish at any time.
            if (async)
            {
                // A new worker is made per call, but its handlers all route to this instance's
                // events. Several concurrent async calls on one converter therefore report through
                // the same two events.
                BackgroundWorker worker = new BackgroundWorker();
                // ReportProgress in ParseTransmission needs this flag; without it BackgroundWorker
                // throws InvalidOperationException on the first report.
                worker.WorkerReportsProgress = true;
                worker.RunWorkerCompleted += ParserCompletedHandler;
                worker.ProgressChanged += ParserProgressHandler;
                // The transmission travels as the worker argument and is type-checked again in
                // ParseTransmissionDoHandler before parsing starts.
                worker.DoWork += ParseTransmissionDoHandler;
                // actually do something
                worker.RunWorkerAsync(transmission);
            }
            else
            {
                // No worker is passed, so no progress is reported and the result is returned
                // directly to the caller.
                return ParseTransmissionSync(transmission, null);
            }
            // Reached only in async mode, after the worker has been started.
            return null;
        }

        /// <summary>
        /// Runs on a thread-pool thread. Whatever is stored in e.Result is read back by
        /// ParserCompletedHandler when the worker finishes.
        /// </summary>
        private void ParseTransmissionDoHandler(object sender, DoWorkEventArgs e)
        {
            if (e.Argument is Transmission transmission)
                e.Result = ParseTransmissionSync(transmission, sender as BackgroundWorker);
            else
            {
                // BackgroundWorker catches this and exposes it as e.Error, so ParserFinished then
                // fires with a null payload instead of a result.
                throw new ArgumentException("Wrong argument type calling MBO converter", "e.Argument");
            }
        }

        /// <summary>
        /// Passes the optional worker through unchanged, so progress is reported only when a worker
        /// exists.
        /// </summary>
        private CwrToMBOParseResult ParseTransmissionSync(Transmission transmission, BackgroundWorker worker)
        {
            return ParseTransmission(transmission, worker);
        }

        /// <summary>
        /// BackgroundWorker raises completion on the synchronization context of the thread that
        /// called RunWorkerAsync when there is one, such as a UI thread; otherwise it runs on a
        /// pool thread.
        /// </summary>
        private void ParserCompletedHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            // If the worker threw, e.Result would rethrow its error, so ParserFinished is raised
            // with a null payload instead.
            ParserFinished?.Invoke(sender, new EventArgs<CwrToMBOParseResult>(e.Error == null ? e.Result as CwrToMBOParseResult : null));
        }

        /// <summary>
        /// Forwards the worker's event unchanged, so subscribers see the BackgroundWorker, not this
        /// converter, as sender.
        /// </summary>
        private void ParserProgressHandler(object sender, ProgressChangedEventArgs e)
        {
            ParserProgressChanged?.Invoke(sender, e);
        }

        /// <summary>
        /// Parses data synchroneously.
        /// </summary>
        /// <param name="transmission">The transmission to be parsed.</param>
        /// <param name="worker">Optional backgroundworker to report progress for asynchroneous events.</param>
        /// <returns>A classr representing the MBOI set.</returns>
        public CwrToMBOParseResult ParseTransmission(Transmission transmission, BackgroundWorker worker)
        {
            // One result object collects every work, party and log entry for the whole
            // transmission, across all groups.
            CwrToMBOParseResult result = new CwrToMBOParseResult();
            // Every share conversion looks up society codes in BradetroCodes, so the whole run stops
            // before any work is built if the library is not ready.
            if (!SeldeTo.BradetroCodes.Instance.Ready)
            {
                result.Log.Add("Unable to convert CWR data to MBO format due to error in BradetroCodes library", EnumLogLevel.Critical, LogMsgType.Internal);
                return result;
            }

            // check for known sender - this may be needed as many information are missing in batches from soceieties
            CopyrightCollectingSociety senderSociety = null;
            // Only a sender of type SO gets a society. For any other sender the society stays
            // null, no work gets a WorkRegisteredWithSociety, and so no ownership or collection
            // shares are built anywhere below.
            if (transmission.Header.SenderType.Equals("SO"))
                senderSociety = result.GetSociety(transmission.Header.SenderName);

            // count transactions
            double transCount = 0;
            double transDone = 0;
            foreach (Group group in transmission.Groups)
            {
                foreach (CwrTransactionBase transaction in group.Transactions)
                {
                    // The number of transactions is the denominator for the progress percentage
                    // below.
                    transCount++;
                }
            }


            // A second pass over the same groups in the same order, so transDone can reach exactly
            // transCount.
            foreach (Group group in transmission.Groups)
            {


                foreach (CwrTransactionBase transaction in group.Transactions)
                {
                    // Counted before the empty-record check, so skipped transactions still advance
                    // the reported progress.
                    transDone++;
                    // send progress
                    if (worker != null && transCount!=0)
                        worker.ReportProgress(Convert.ToInt32(Math.Round(transDone / transCount * 100, 0)), "Processed [" + transDone.ToString() + "] of [" + transCount.ToString() + "] transactions.");

                    // try to convert
                    if (transaction.Records.Count() == 0)
                    {
                        // A transaction without records is logged as critical and skipped; the
                        // remaining transactions are still converted.
                        result.Log.Add("Transaction number [" + transaction.TransactionNumber + "] could not be processed. No records found.", EnumLogLevel.Critical, LogMsgType.Internal);
                        continue;
                    }
                    // Exceptions from the conversion helpers are not caught in this loop. In sync
                    // mode they reach the caller; in async mode they become e.Error and the whole
                    // result is lost.
                    HierarchicalModel2MBO(transaction, result, senderSociety);
                }
            }

            // The result can hold no works at all, for example when every transaction was of an
            // unsupported type, so callers need to read its log as well.
            return result;
        }



        /// <summary>
        /// Deconstructs the CWR input.
        /// </summary>
        /// <param name="transaction">CWR data input.</param>
        ///<param name="result">CwrToMboParseResult object to return results and log messages.</param>
        private void HierarchicalModel2MBO(CwrTransactionBase transaction, CwrToMBOParseResult result, CopyrightCollectingSociety society)
        {
            // determine message type
            if (transaction is Transaction_Work work)
            {
                // The type checks run in this order and each match returns at once, so a
                // transaction is converted by at most one branch; anything unmatched is only
                // logged.
                WorkRegistration2MBO(work, result, society);
                return;
            }

            if (transaction is Transaction_AGR agreement)
            {
                Agreement2MBO(agreement, result);
                return;
            }

            if (transaction is Transaction_ACK4NWR ack4Nwr)
            {
                Acknowledgement4NWR2MBO(ack4Nwr, result, society);
                return;
            }

            if (transaction is Transaction_ACK4REV ack4Rev)
            {
                Acknowledgement4REV2MBO(ack4Rev, result, society);
                return;
            }

            if (transaction is Transaction_ACK4AGR ack4Agreement)
            {
                Acknowledgement4Agreement2MBO(ack4Agreement, result, society);
                return;
            }

            if (transaction is Transaction_SOC soc)
            {
                Soc2MBO(soc, result, society);
                return;
            }

            // None known
            result.Log.Add("Transaction type [" + transaction.GetType().Name + "] unknown. Unable to parse transaction number [" + transaction.TransactionNumber + "].", EnumLogLevel.Critical, LogMsgType.UnknownTransactionType);
        }

        /// <summary>
        /// Builds nothing for agreement acknowledgements; each such transaction adds one warning to
        /// the log.
        /// </summary>
        private void Acknowledgement4Agreement2MBO(Transaction_ACK4AGR transactionAck4Agreement, CwrToMBOParseResult result, CopyrightCollectingSociety society)
        {
            result.Log.Add("Acknowledgement for Agreement-Records not yet implemented.", EnumLogLevel.Warning, LogMsgType.NotYetImplemented);
        }

        /// <summary>
        /// Builds nothing from SOC transactions; each one only adds a notice to the log.
        /// </summary>
        private void Soc2MBO(Transaction_SOC transactionSOC, CwrToMBOParseResult result, CopyrightCollectingSociety society)
        {
            result.Log.Add("Importing Data from SOC records is NOT recomended, as they are incomplete and wrong. Please try other means, for example GEMA-IWA and GEMA-XML", EnumLogLevel.Notice, LogMsgType.VersionNotSupported);
        }

        /// <summary>
        /// Transforms agreement into MBO
        /// </summary>
        /// <param name="transaction">Agreement to be transformed</param>
        /// <param name="result">Result of transformation</param>
        private void Agreement2MBO(Transaction_AGR transaction, CwrToMBOParseResult result)
        {
            // Agreements are not converted; each one adds one warning, and no contract objects are
            // built from it.
            result.Log.Add("Agreement-Records not yet implemented.", EnumLogLevel.Warning, LogMsgType.NotYetImplemented);
        }

        /// <summary>
        /// Transforms work data to MBO.
        /// </summary>
        /// <param name="transaction">The transaction to be transformed.</param>
        /// <param name="result">Result of transformation</param>
        private void WorkRegistration2MBO(Transaction_Work transaction, CwrToMBOParseResult result, CopyrightCollectingSociety targetSociety, string recipientCreationNumber = "")
        {
            // Work itself
            Work work = ParseNwrRevIswExcRecord(transaction.TransactionHeader, result, targetSociety, recipientCreationNumber);
            // needed later
            List<PublishingContractItem> publisherContracts = new List<PublishingContractItem>();

            // Controlled publishers
            foreach (ControlledPublisherInformation controlledPublisherInformation in transaction.ControlledPublisherInformations)
            {
                // original publisher info
                KeyValuePair<PublishingContractItem, OwnershipSharePublisher> resultPublisherContract = SpuOpuRecordParser(controlledPublisherInformation.OriginalPublisherInformation.SPU_PublisherControlledBySubmitter, work, targetSociety, null, result);
                // SpuOpuRecordParser returns the contract item as Key and the ownership share as
                // Value. The share is null whenever the work has no registration with
                // targetSociety, which is why every share branch below is guarded.
                PublishingContractItem publisherContract = resultPublisherContract.Key;
                OwnershipSharePublisher ownershipSharePublisher = resultPublisherContract.Value;
                // Only original publishers and OPU publishers enter this list. The PWR matching
                // further down searches nothing else, so writers can be linked only to these
                // publishers, and this block must run before the writer loop.
                publisherContracts.Add(publisherContract);

                // shares are optional for this publisher type
                if (ownershipSharePublisher != null)
                {
                    // spt data
                    if (controlledPublisherInformation.OriginalPublisherInformation.SPT_PublisherTerritoriesOfControl.Count == 0)
                        CollectionShare.Create(ownershipSharePublisher);
                    // Each SPT record adds its own collection share. The Count check above only
                    // ensures that a share without SPT records still gets exactly one collection
                    // share with no territory data from the file.
                    foreach (SPT_PublisherTerritoryOfControl spt in controlledPublisherInformation.OriginalPublisherInformation.SPT_PublisherTerritoriesOfControl)
                    {
                        PublisherTerritoryOfControlRecord(spt, ownershipSharePublisher, result);
                    }
                }

                // administrator publisher info
                foreach (AdministratorPublisherInformation administratorPublisherInformation in controlledPublisherInformation.AdministratorInformations)
                {
                    // Administrators hang under the original publisher's contract item because it
                    // is passed as the parent. They are not added to publisherContracts.
                    KeyValuePair<PublishingContractItem, OwnershipSharePublisher> resultAdminPublisherContract = SpuOpuRecordParser(administratorPublisherInformation.SPU_PublisherControlledBySubmitter, work, targetSociety, publisherContract, result);
                    PublishingContractItem adminPublisherContract = resultAdminPublisherContract.Key;
                    OwnershipSharePublisher adminOwnershipSharePublisher = resultAdminPublisherContract.Value;
                    // shares are optional for this publisher type
                    if (adminOwnershipSharePublisher != null)
                    {
                        // spt data
                        if (administratorPublisherInformation.SPT_PublisherTerritoriesOfControl.Count == 0)
                            CollectionShare.Create(adminOwnershipSharePublisher);
                        foreach (SPT_PublisherTerritoryOfControl spt in administratorPublisherInformation.SPT_PublisherTerritoriesOfControl)
                        {
                            // Territory shares for administrators follow the same rule as for the
                            // original publisher: one per SPT record, or one bare share when there
                            // are none.
                            PublisherTerritoryOfControlRecord(spt, adminOwnershipSharePublisher, result);
                        }
                    }
                }

                // subpublisher info
                foreach (SubPublisherInformation subpublisherInformation in controlledPublisherInformation.SubpublisherInformations)
                {
                    // Subpublishers are also created under the original publisher's contract item
                    // and are likewise left out of publisherContracts.
                    KeyValuePair<PublishingContractItem, OwnershipSharePublisher> resultSubpublisherContract = SpuOpuRecordParser(subpublisherInformation.SPU_PublisherControlledBySubmitter, work, targetSociety, publisherContract, result);
                    PublishingContractItem subpublisherContract = resultSubpublisherContract.Key;
                    OwnershipSharePublisher subOwnershipSharePublisher = resultSubpublisherContract.Value;
                    // shares are optional for this publisher type
                    if (subOwnershipSharePublisher != null)
                    {
                        // spt data
                        if (subpublisherInformation.SPT_PublisherTerritoriesOfControl.Count == 0)
                            CollectionShare.Create(subOwnershipSharePublisher);
                        foreach (SPT_PublisherTerritoryOfControl spt in subpublisherInformation.SPT_PublisherTerritoriesOfControl)
                        {
                            PublisherTerritoryOfControlRecord(spt, subOwnershipSharePublisher, result);
                        }
                    }
                }

                // Income participant publishers are created under the original contract, but their
                // returned item and share are discarded, and no SPT data is read for them.
                foreach (SPU_OPU_RecordBase spu in controlledPublisherInformation.SPU_IncomeParticipantPublishers)
                {
                    SpuOpuRecordParser(spu, work, targetSociety, publisherContract, result);
                }
            }

            // other publishers ===> do not show any shares, and are of no releveance for distribution..., but might be added to unterverlag...
            foreach (OPU_OtherPublisher opu in transaction.OPU_OtherPublishers)
            {
                // OPU publishers get no parent contract. Any share built for them is given no
                // collection shares here.
                publisherContracts.Add(SpuOpuRecordParser(opu, work, targetSociety, null, result).Key);
            }

            // Controlled writers
            foreach (ControlledWriterInformation controlledWriterInformation in transaction.ControlledWriterInformations)
            {
                // original writer info
                KeyValuePair<AuthorWorkRightShare, OwnershipShareAuthor> resultAuthorWorkRight = SwrOwrRecordParser(controlledWriterInformation.SWR_WriterControlledBySubmitter, work, result, targetSociety);
                // Key is the writer's work right, used for PWR links below; Value is the ownership
                // share, which stays null without a society registration.
                AuthorWorkRightShare authorWorkRightShare = resultAuthorWorkRight.Key;
                OwnershipShareAuthor ownershipShareAuthor = resultAuthorWorkRight.Value;

                // shares are optional for this writer type
                if (ownershipShareAuthor != null)
                {
                    // spt data
                    if (controlledWriterInformation.SWT_WriterTerritoriesOfControl.Count == 0)
                        CollectionShare.Create(ownershipShareAuthor);
                    // SWT records map to collection shares exactly as SPT records do for
                    // publishers, including the single bare share when no SWT record exists.
                    foreach (SWT_WriterTerritoryOfControl swt in controlledWriterInformation.SWT_WriterTerritoriesOfControl)
                    {
                        WriterTerritoryOfControlRecord(swt, ownershipShareAuthor, result);
                    }
                }

                // assoziated FIRST-HAND publishers ==> apply AND create publishing contract
                foreach (PWR_PublisherForWriter pwr in controlledWriterInformation.PWR_PublishersForWriter)
                {
                    // Compares the PWR publisher name with every name of each listed publisher,
                    // using the current culture and ignoring case, and takes the first hit. An
                    // unmatched PWR record is skipped without any log entry.
                    PublishingContractItem pci = publisherContracts.FirstOrDefault(x => x.Publisher.Names.Contains(pwr.PublisherName, StringComparer.CurrentCultureIgnoreCase));
                    if (pci == null)
                        continue;
                    // create 'secondluft' contract right
                    PublishingContractItem.Create(pci.Publisher, authorWorkRightShare, work);
                }
            }

            // other writers
            foreach (OWR_OtherWriter owr in transaction.OWR_OtherWriters)
            {
                // Other writers get a work right and, when the work is registered, an ownership
                // share. They get no territory shares and no publisher links.
                SwrOwrRecordParser(owr, work, result, targetSociety);
            }

            // alternate titles
            foreach (ALT_AlternateTitleRecord alt in transaction.ALT_AlternateTitleRecords)
            {
                // ALT and NAT titles share one parser. Each call appends another WorkTitle after
                // the header title added in ParseNwrRevIswExcRecord.
                AlternateTitleParser(alt.AlternateTitle, alt.TitleType, alt.LanguageCode, alt.LineNumber, work, result);
            }

            // non  roman alphabet titles
            foreach (NAT_NonRomanAlphabetTitle nat in transaction.NAT_NonRomanAlphabetTitles)
            {
                AlternateTitleParser(nat.Title, nat.TitleType, nat.LanguageCode, nat.LineNumber, work, result);
            }

            // information fpr excerpts
            InformationForExcerptsParser(transaction.InformationForExcerpts, work, result);

            // additional work-info
            foreach (PER_PerformingArtist per in transaction.PER_PerformingArtists)
            {
                // Each PER record is resolved through result.GetArtist and appended to the work's
                // performing artists.
                PerformingArtistParser(per, work, result);
            }

            foreach (NPR_PerformanceDataInNonRomanAlphabet npr in transaction.NPR_PerformanceDataInNonRomanAlphabets)
            {
                // NPR records take the same path as PER records, using the non-Roman name fields.
                PerformingArtistNonRomanParser(npr, work, result);
            }

            // recordings
            if (transaction.REC_RecordingDetail != null)
                result.Log.Add("Recording information not yet implemented for translation to MBO format", EnumLogLevel.Warning, LogMsgType.NoRecordings);

            //work origins
            if (transaction.ORN_WorkOrigin != null)
                result.Log.Add("Work origin information not yet implemented for translation to MBO format", EnumLogLevel.Warning, LogMsgType.NoWorkOrigins);

            // instrumentation
            if (transaction.InstrumentationInformations.Count > 0)
                result.Log.Add("Instrumentation information not yet implemented for translation to MBO format.", EnumLogLevel.Warning, LogMsgType.NoInstrumentation);

            // component... do we need this ???
            if (transaction.InformationsForComponents.Count > 0)
                result.Log.Add("Component information not yet implemented for translation to MBO format.", EnumLogLevel.Warning, LogMsgType.NoComponent);

            // additional stuff
            if (transaction.ARI_AdditionalRelatedInformations.Count > 0)
                result.Log.Add("Additional related information not yet implemented for translation to MBO format. As this contains processing information regarding work registration, it might not be needed at all.", EnumLogLevel.Warning, LogMsgType.NoAdditional);


            // The work is handed to the result only after all parts are attached. Publishers,
            // authors and artists were already obtained from the result through its Get methods
            // while parsing.
            result.AddWork(work);
        }

        /// <summary>
        /// Processes ACK-records with Works.
        /// </summary>
        /// <param name="transaction">The transaction record to be parsed.</param>
        /// <param name="result">The result-object.</param>
        private void Acknowledgement4NWR2MBO(Transaction_ACK4NWR transaction, CwrToMBOParseResult result, CopyrightCollectingSociety society)
        {
            // get the registration number from the acknowledgement transaction
            string recipientCreationNumber = transaction.ACK_AcknowledgementOfTransaction.RecipientCreationNumber;

            // The acknowledged NWR is converted like a plain work registration. Only the work
            // number source is different. An acknowledgement without its work is only logged.
            if (transaction.Transaction_WorkNWR == null)
            {
                // Logged as a notice only; nothing is added to the result for this
                // acknowledgement.
                result.Log.Add("Acknowledgement [" + recipientCreationNumber + "] carries no work.", EnumLogLevel.Notice, LogMsgType.DataNotSet);
                return;
            }
            WorkRegistration2MBO(transaction.Transaction_WorkNWR, result, society, recipientCreationNumber);

            // Checked only after the work has been converted; EXC data never changes the work.
            if (transaction.Transaction_WorkEXC != null)
            {
                result.Log.Add("Conflicting work information (EXC) are ignored.", EnumLogLevel.Notice, LogMsgType.NotYetImplemented);
            }

        }


        /// <summary>
        /// Processes ACK-records with revised Works.
        /// </summary>
        /// <param name="transaction">The transaction record to be parsed.</param>
        /// <param name="result">The result-object.</param>
        private void Acknowledgement4REV2MBO(Transaction_ACK4REV transaction, CwrToMBOParseResult result, CopyrightCollectingSociety society)
        {
            // get the registration number from the acknowledgement transaction
            string recipientCreationNumber = transaction.ACK_AcknowledgementOfTransaction.RecipientCreationNumber;

            if (transaction.Transaction_WorkREV == null)
            {
                result.Log.Add("Acknowledgement [" + recipientCreationNumber + "] carries no work.", EnumLogLevel.Notice, LogMsgType.DataNotSet);
                return;
            }
            // Same flow as for NWR acknowledgements, applied to the revised work.
            WorkRegistration2MBO(transaction.Transaction_WorkREV, result, society, recipientCreationNumber);

            if (transaction.Transaction_WorkEXC != null)
            {
                result.Log.Add("Conflicting work information (EXC) are ignored.", EnumLogLevel.Notice, LogMsgType.NotYetImplemented);
            }

        }

        /// <summary>
        /// Parses NWR Data.
        /// </summary>
        /// <param name="transactionHeader">The record to be parsed.</param>
        /// <returns>The work created by the parsing.</returns>
        private Work ParseNwrRevIswExcRecord(NwrRevIswExcRecord transactionHeader, CwrToMBOParseResult result, CopyrightCollectingSociety targetSociety, string recipientCreationNumber = "")
        {
            // parse transaction header
            Work work = new Work(transactionHeader.WorkTitle);
            // Header values are copied as given; language code and ISWC are not checked here.
            work.TextLanguage = transactionHeader.LanguageCode;
            work.Iswc = transactionHeader.Iswc;

            // add title
            WorkTitle wt = new WorkTitle(transactionHeader.WorkTitle);
            // The header title is always the first entry in WorkTitles and is typed Other; ALT and
            // NAT titles come after it.
            wt.WorkTitleType = EnumWorkTitleType.Other;
            work.WorkTitles.Add(wt);

            // create society connection
            if (targetSociety != null)
            {
                // The registration's name joins the title and the society display text. For
                // example, title "Song" and display "X" give "Song @X".
                WorkRegisteredWithSociety workRegisteredWithSociety = new WorkRegisteredWithSociety(transactionHeader.WorkTitle + " @" + targetSociety.Display);
                workRegisteredWithSociety.CopyrightCollectingSociety = targetSociety;
                // Date conversion problems are written to the same result log by the converter.
                workRegisteredWithSociety.RegistrationDate = Converter.CwrDateString2PropertyDateTime(transactionHeader.CopyrightDate, result.Log);
                if (!String.IsNullOrWhiteSpace(recipientCreationNumber))
                    workRegisteredWithSociety.SocietyWorkNumber = ConvertSocietyWorkNumber(recipientCreationNumber, targetSociety.Display, result);
                else
                    workRegisteredWithSociety.SocietyWorkNumber = ConvertSocietyWorkNumber(transactionHeader.CopyrightNumber, targetSociety.Display, result);

                // SpuOpuRecordParser and SwrOwrRecordParser later look up this registration to
                // attach ownership shares. Without a target society it is never created, so those
                // parsers build no shares.
                work.WorkRegisteredWithSocieties.Add(workRegisteredWithSociety);
            }

            // musical work distribution

            switch (transactionHeader.MusicalWorkDistributionCategory)
            {
                // An empty category maps to Undefined. An unknown code is logged as critical and
                // leaves the work's default category in place.
                case "JAZ":
                    work.MusicalWorkDistributionCategory = EnumMusicalWorkDistributionCategory.JazzClassical;
                    break;
                case "POP":
                    work.MusicalWorkDistributionCategory = EnumMusicalWorkDistributionCategory.Popular;
                    break;
                case "SER":
                    work.MusicalWorkDistributionCategory = EnumMusicalWorkDistributionCategory.Serious;
                    break;
                case "UNC":
                    work.MusicalWorkDistributionCategory = EnumMusicalWorkDistributionCategory.Unclassified;
                    break;
                case "":
                    work.MusicalWorkDistributionCategory = EnumMusicalWorkDistributionCategory.Undefined;
                    break;
                default:
                    result.Log.Add("Error in transaction header [" + transactionHeader.TransactionNumber + "]. Unknown Musical Work Distribution Category [" + transactionHeader.MusicalWorkDistributionCategory + "] in line [" + transactionHeader.LineNumber.ToString() + "].", EnumLogLevel.Critical, LogMsgType.WrongValue);
                    break;
            }

            // duration
            work.Duration = ConvertDurationString(transactionHeader.Duration, result);

            // recorded
            if (transactionHeader.RecordedIndicator.Equals("Y"))
            {
                // RecordedIndicator "Y" adds one Recording named after the work and linked in both
                // directions; no recording details are read here.
                Recording r = new Recording(work.NameDisplay);
                r.Work = work;
                work.Recordings.Add(r);
            }

            // In this and the following code switches, an empty field is accepted silently and an
            // unknown code is logged as critical. Either way, the property keeps its Work default.
            switch (transactionHeader.TextMusicRelationShip)
            {
                case "MUS":
                    work.TextMusicRelationship = EnumTextMusicRelationShip.InstrumentalUntilied;
                    break;
                case "MTX":
                    work.TextMusicRelationship = EnumTextMusicRelationShip.MusicWithText;
                    break;
                case "TXT":
                    work.TextMusicRelationship = EnumTextMusicRelationShip.Text;
                    break;
                case "":
                    // missing PG-DataSet
                    break;
                default:
                    result.Log.Add("Error in transaction header [" + transactionHeader.TransactionNumber + "]. Unknown Text Music Relationship [" + transactionHeader.TextMusicRelationShip + "] in line [" + transactionHeader.LineNumber.ToString() + "].", EnumLogLevel.Critical, LogMsgType.WrongValue);
                    break;
            }

            switch (transactionHeader.CompositeType)
            {
                case "COS":
                    work.CompositeType = EnumWorkCompositeType.CompositeOthers;
                    break;
                case "MED":
                    work.CompositeType = EnumWorkCompositeType.CompositeMedley;
                    break;
                case "POT":
                    work.CompositeType = EnumWorkCompositeType.CompositePotpourri;
                    break;
                case "UCO":
                    work.CompositeType = EnumWorkCompositeType.CompositeUnspecified;
                    break;

                case "":
                    // missing PG-DataSet
                    break;
                default:
                    result.Log.Add("Error in transaction header [" + transactionHeader.TransactionNumber + "]. Unknown Composite Type [" + transactionHeader.CompositeType + "]. in line [" + transactionHeader.LineNumber.ToString() + "]", EnumLogLevel.Critical, LogMsgType.WrongValue);
                    break;
            }

            // Any VersionType other than "ORI", including an empty one, marks the work as not
            // original.
            if (transactionHeader.VersionType.Equals("ORI"))
                work.IsOriginalWork = true;
            else
                work.IsOriginalWork = false;

            switch (transactionHeader.ExcerptType)
            {
                case "MOV":
                    work.WorkExcerptType = EnumWorkExcerptType.MusicalMovement;
                    break;
                case "UEX":
                    work.WorkExcerptType = EnumWorkExcerptType.NonMusicalMovement;
                    break;

                case "":
                    // nothing
                    break;
                default:
                    result.Log.Add("Error in transaction header [" + transactionHeader.TransactionNumber + "]. Unknown Excerpt Type [" + transactionHeader.ExcerptType + "] in line [" + transactionHeader.LineNumber.ToString() + "].", EnumLogLevel.Critical, LogMsgType.WrongValue);
                    break;
            }

            switch (transactionHeader.MusicArrangement)
            {
                case "NEW":
                    work.MusicArrangementType = EnumMusicArrangementType.NewArrangement;
                    break;
                case "ARR":
                    work.MusicArrangementType = EnumMusicArrangementType.Arrangement;
                    break;
                case "ADM":
                    work.MusicArrangementType = EnumMusicArrangementType.AdmissionOrDelete;
                    break;
                case "UNS":
                    work.MusicArrangementType = EnumMusicArrangementType.Unspecified;
                    break;
                case "ORI":
                    work.MusicArrangementType = EnumMusicArrangementType.OriginalCompostion;
                    break;

                case "":
                    // nothing
                    break;
                default:
                    result.Log.Add("Error in transaction header [" + transactionHeader.TransactionNumber + "]. Unknown Music Arrangement [" + transactionHeader.MusicArrangement + "] in line [" + transactionHeader.LineNumber.ToString() + "].", EnumLogLevel.Critical, LogMsgType.WrongValue);
                    break;
            }

            switch (transactionHeader.LyricAdaptation)
            {
                case "NEW":
                    work.LyricAdaptationType = EnumLyricAdaptationType.NewLyrics;
                    break;
                case "MOD":
                    work.LyricAdaptationType = EnumLyricAdaptationType.ModifiedLyrics;
                    break;
                case "NON":
                    work.LyricAdaptationType = EnumLyricAdaptationType.WithoutText;
                    break;
                case "ORI":
                    work.LyricAdaptationType = EnumLyricAdaptationType.OriginalText;
                    break;
                case "REP":
                    work.LyricAdaptationType = EnumLyricAdaptationType.Repetition;
                    break;
                case "ADL":
                    work.LyricAdaptationType = EnumLyricAdaptationType.AdmissionOrDelete;
                    break;
                case "UNS":
                    work.LyricAdaptationType = EnumLyricAdaptationType.Unspecified;
                    break;
                case "TRA":
                    work.LyricAdaptationType = EnumLyricAdaptationType.Translation;
                    break;

                case "":
                    // missing PG-DataSet
                    break;
                default:
                    result.Log.Add("Error in transaction header [" + transactionHeader.TransactionNumber + "]. Unknown Lyric Adaptation [" + transactionHeader.LyricAdaptation + "] in line [" + transactionHeader.LineNumber.ToString() + "].", EnumLogLevel.Critical, LogMsgType.WrongValue);
                    break;
            }

            // Whether the component count is parsed depends on the composite type left by the
            // switch above or by the Work default. For example, "003" parses to 3, while a blank
            // field fails TryParse and is logged.
            if (work.CompositeType != EnumWorkCompositeType.NotComposite)
            {
                if (int.TryParse(transactionHeader.CompositeComponentCount, out int compositeCount))
                    work.CompositeComponentCount = compositeCount;
                else
                    result.Log.Add("Error in transaction header [" + transactionHeader.TransactionNumber + "]. Composite Component Count in line [" + transactionHeader.LineNumber.ToString() + "] cannot be converted to a number: [" + transactionHeader.CompositeComponentCount + "].");
            }

            work.DateOfPublicationOfPrintedEdition = transactionHeader.DateOfPublicationOfPrintedEdition;

            // "Y" and "N" set the flag; any other value leaves it at its default.
            if (transactionHeader.ExceptionalClause.Equals("Y"))
                work.ExceptionalClauseGEMA = true;
            else if (transactionHeader.ExceptionalClause.Equals("N"))
                work.ExceptionalClauseGEMA = false;

            // Opus and catalogue numbers are copied verbatim, blanks included.
            work.OpusNumber = transactionHeader.OpusNumber;
            work.WorkCatalogueNumber = transactionHeader.CatalogueNumber;

            return work;
        }

        /// <summary>
        /// Parses Record-Information for SPU aswell as OPU-Records. Needed for Main Publisher and Sub and Admin publishers.
        /// </summary>
        /// <param name="spu">The CWR record to be parsed.</param>
        /// <param name="relatedWork">The work this relates to.</param>
        /// <param name="society">The society the shares relate to.</param>
        /// <param name="parentPublishingContractItem">The parent contract item, if any.</param>
        /// <param name="result">The result object to add messages to.</param>
        /// <returns>Contracts on that publisher.</returns>
        private KeyValuePair<PublishingContractItem, OwnershipSharePublisher> SpuOpuRecordParser(
            SPU_OPU_RecordBase spu,
            Work relatedWork,
            CopyrightCollectingSociety society,
            PublishingContractItem parentPublishingContractItem,
            CwrToMBOParseResult result)
        { 
            // parse item itself
            Publisher publisher = result.GetPublisher(spu.PublisherName);
           

            // The contract item is created under the given parent, which is null for original and
            // OPU publishers. Its role is filled in right after.
            PublishingContractItem publisherContractItem = PublishingContractItem.Create(publisher, parentPublishingContractItem, relatedWork);
            // An unknown publisher type is logged and leaves PublisherRole at its default. That
            // default is then also the role passed to the ownership share below.
            switch (spu.PublisherType)
            {
                case "AQ":
                    publisherContractItem.PublisherRole = EnumPublisherRole.AdministratorsControllerCollecting;
                    break;
                case "AM":
                    publisherContractItem.PublisherRole = EnumPublisherRole.AdministratorsControlledByAdministrator;
                    break;
                case "PA":
                    publisherContractItem.PublisherRole = EnumPublisherRole.AdministratorsWithSubpublishingAgreement;
                    break;
                case "E":
                    publisherContractItem.PublisherRole = EnumPublisherRole.Publishers;
                    break;
                case "ES":
                    publisherContractItem.PublisherRole = EnumPublisherRole.SubpublisherHoldingReturnRights;
                    break;
                case "SE":
                    publisherContractItem.PublisherRole = EnumPublisherRole.Subpublisher;
                    break;
                default:
                    result.Log.Add("Error in transaction [" + spu.TransactionNumber + "]. Unknown Publisher Type [" + spu.PublisherType + "] in line [" + spu.LineNumber.ToString() + "].", EnumLogLevel.Critical, LogMsgType.WrongValue);
                    break;
            }

            // The first non-blank tax ID seen for a publisher is kept. A later, different,
            // non-blank ID is only logged, and a blank one is ignored. For example, stored "A1"
            // and incoming "B2" log a conflict and keep "A1".
            if (string.IsNullOrWhiteSpace(publisher.TaxID))
                publisher.TaxID = spu.TaxIDNumber;
            else if (!publisher.TaxID.Equals(spu.TaxIDNumber) && !string.IsNullOrWhiteSpace(spu.TaxIDNumber))
                result.Log.Add("We found different taxID-entrys for publisher [" + publisher.NameDisplay + "]: [" + publisher.TaxID + "] and [" + spu.TaxIDNumber + "]. All taxID-entries should be the same for the publisher.", EnumLogLevel.Critical, LogMsgType.ConflictingData);


            // IPI name numbers accumulate over all records for the publisher, skipping blanks and
            // exact duplicates.
            if (!string.IsNullOrWhiteSpace(spu.PublisherIpiNameNumber) && !publisher.IpiNameNumbers.Contains(spu.PublisherIpiNameNumber))
                publisher.IpiNameNumbers.Add(spu.PublisherIpiNameNumber);

            // how to use this?
            publisherContractItem.AgreementNumberByPublisher = spu.SubmitterAgreementNumber;

            // the sharing part
            WorkRegisteredWithSociety workRegisteredWithSociety = relatedWork.WorkRegisteredWithSocieties.FirstOrDefault(x => x.CopyrightCollectingSociety.Equals(society));

            // at the moment we enforce, that the work is already registered with the society, the contract was created
            OwnershipSharePublisher ownershipSharePublisher = null;
            if (workRegisteredWithSociety != null)
            {
                // The share gets the same role as the contract item and is tied to the
                // registration found above.
                ownershipSharePublisher = OwnershipSharePublisher.Create(publisher, publisherContractItem.PublisherRole, relatedWork, workRegisteredWithSociety);

                // Each of the three rights (performance, mechanical, synchronisation) gets its
                // society from a BradetroCodes lookup of the record's code, with the result log
                // passed along. When the lookup returns nothing, the society stays unset, but the
                // share value is still converted.
                var societyCode = SeldeTo.BradetroCodes.Instance.GetInformationByCode("Society Code", spu.PrAffiliationSocietyNumber, result.Log);
                if (societyCode != null)
                    ownershipSharePublisher.PerformanceShareSociety = result.GetSociety(societyCode.Name);
                // Share fields are fixed five-character strings, so "05000" becomes 50.0 (see
                // ConvertShareString).
                ownershipSharePublisher.OwnershipSharePerformance = ConvertShareString(spu.PrOwnershipShare, spu.LineNumber, result);

                societyCode = SeldeTo.BradetroCodes.Instance.GetInformationByCode("Society Code", spu.MrSociety, result.Log);
                if (societyCode != null)
                    ownershipSharePublisher.MechanicalShareSociety = result.GetSociety(societyCode.Name);
                ownershipSharePublisher.OwnershipShareMechanical = ConvertShareString(spu.MrOwnershipShare, spu.LineNumber, result);

                societyCode = SeldeTo.BradetroCodes.Instance.GetInformationByCode("Society Code", spu.SrSociety, result.Log);
                if (societyCode != null)
                    ownershipSharePublisher.SynchronisationShareSociety = result.GetSociety(societyCode.Name);
                ownershipSharePublisher.OwnershipShareSynchronisation = ConvertShareString(spu.SrOwnershipShare, spu.LineNumber, result);
            }



            // The same first-value-wins rule as for the tax ID, applied to the IPI base number.
            if (string.IsNullOrWhiteSpace(publisher.IpiBaseNumber))
                publisher.IpiBaseNumber = spu.PublisherIpiBaseNumber;
            else if (!publisher.IpiBaseNumber.Equals(spu.PublisherIpiBaseNumber) && !string.IsNullOrWhiteSpace(spu.PublisherIpiBaseNumber))
                result.Log.Add("We found different IPI base number entries for publisher [" + publisher.NameDisplay + "]: [" + publisher.IpiBaseNumber + "] and [" + spu.PublisherIpiBaseNumber + "]. All IPI base number entries should be the same for the publisher.", EnumLogLevel.Critical, LogMsgType.ConflictingData);

            // how to use this? Entirely unclear whats the difference to PublisherAgreement-Number!!!
            publisherContractItem.AgreementNumberBySociety = spu.SocietyassignedAgreementNumber;

            // An empty agreement type leaves PublisherAgreementType unset without a log entry; an
            // unknown one is logged as critical.
            switch (spu.AgreementType)
            {
                case "OS":
                    publisherContractItem.PublisherAgreementType = EnumPublisherAgreementType.MultipleCoPublishingAgreement;
                    break;
                case "PS":
                    publisherContractItem.PublisherAgreementType = EnumPublisherAgreementType.SoleCoPublishingAgreement;
                    break;
                case "PG":
                    publisherContractItem.PublisherAgreementType = EnumPublisherAgreementType.AssignmentOfCopyrightToPublisher;
                    break;
                case "OG":
                    publisherContractItem.PublisherAgreementType = EnumPublisherAgreementType.SubPublishingAgreement;
                    break;

                case "":
                    // missing PG-DataSet
                    break;
                default:
                    result.Log.Add("Error in transaction [" + spu.TransactionNumber + "]. Unknown Agreement Type [" + spu.AgreementType + "] in line [" + spu.LineNumber.ToString() + "].", EnumLogLevel.Critical, LogMsgType.WrongValue);
                    break;
            }


            // Every contract item is attached to the publisher, whether or not its role and
            // agreement codes were valid.
            publisher.OwnsWorkRightShares.Add(publisherContractItem);

            // Callers use Key for the contract hierarchy and PWR matching, and Value for territory
            // shares.
            return new KeyValuePair<PublishingContractItem, OwnershipSharePublisher>(publisherContractItem, ownershipSharePublisher);
        }

        /// <summary>
        /// Processes SPT-Records: Territory of controll shares.
        /// </summary>
        /// <param name="spt">The record to be parsed.</param>
        /// <param name="ownershipSharePublisher">The owner of the rights.</param>
        /// <param name="result">The result-object.</param>
        private void PublisherTerritoryOfControlRecord(SPT_PublisherTerritoryOfControl spt, OwnershipSharePublisher ownershipSharePublisher, CwrToMBOParseResult result)
        {
            // Each SPT record yields a new collection share on the ownership share, even when its
            // inclusion indicator later turns out to be invalid.
            CollectionShare cs = CollectionShare.Create(ownershipSharePublisher);

            cs.CollectionSharePerformance = ConvertShareString(spt.PrCollectionShare, spt.LineNumber, result);
            cs.CollectionShareMechanical = ConvertShareString(spt.MrCollectionShare, spt.LineNumber, result);
            cs.CollectionShareSynchronisation = ConvertShareString(spt.SrCollectionShare, spt.LineNumber, result);

            // SharesChange stays null when the field is neither "Y" nor "N".
            cs.SharesChange = ConvertBooleanString(spt.ShareChanges, spt.LineNumber, result);

            bool? excluded = null;
            // Only the exact strings "I" and "E" are accepted; lowercase or blank values go to the
            // log branch.
            if (spt.InclusionExclusionIndicator.Equals("I"))
                excluded = false;
            else if (spt.InclusionExclusionIndicator.Equals("E"))
                excluded = true;

            if (excluded.HasValue)
            {
                // Convert.ToInt32 turns a null string into 0, and throws FormatException on
                // non-numeric text, which this class does not catch.
                if (excluded == false)
                    cs.IncludingTerritory.Add(Convert.ToInt32(spt.TisNumericCode));
                else
                    cs.ExcludingTerritory.Add(Convert.ToInt32(spt.TisNumericCode));
            }
            else
            {
                // With an invalid indicator, the collection share keeps its three share values but
                // gets no territory.
                result.Log.Add("Inclusion/Exclusion Indicator in line [" + spt.LineNumber.ToString() + "] was neither [I] nor [E] but [" + spt.InclusionExclusionIndicator + "]", EnumLogLevel.Critical, LogMsgType.WrongValue);
            }
        }

        /// <summary>
        /// Parses Record-Information for SWR aswell as OWR-Records.
        /// </summary>
        /// <param name="swr">The CWR record to be parsed.</param>
        /// <param name="work">The work this relates to.</param>
        /// <param name="result">The result object to add messages to.</param>
        /// <param name="targetSociety">The society the shares relate to.</param>
        private KeyValuePair<AuthorWorkRightShare, OwnershipShareAuthor> SwrOwrRecordParser(SWR_OWR_RecordBase swr, Work work, CwrToMBOParseResult result, CopyrightCollectingSociety targetSociety)
        {
            // The tax ID and IPI checks below can only report conflicts when GetAuthor returns an
            // author already filled by an earlier record with the same first and last name.
            Author controlledAuthor = result.GetAuthor(swr.WriterFirstName, swr.WriterLastName);



            // the sharing part
            WorkRegisteredWithSociety workRegisteredWithSociety = work.WorkRegisteredWithSocieties.FirstOrDefault(x => x.CopyrightCollectingSociety.Equals(targetSociety));

            // at the moment we enforce, that the work is already registered with the society, the contract was created; otherwise we do not know to what society we should relate the PublishingContractItem!!!
            EnumAuthorRole authorRole = EnumAuthorRole.NotDefined;
            // An unknown designation code is logged and leaves the role NotDefined, which is still
            // used for the work right and the share.
            switch (swr.WriterDesignationCode)
            {
                case "AD":
                    authorRole = EnumAuthorRole.Adaptor;
                    break;
                case "AR":
                    authorRole = EnumAuthorRole.Arranger;
                    break;
                case "A":
                    authorRole = EnumAuthorRole.Author;
                    break;
                case "C":
                    authorRole = EnumAuthorRole.Composer;
                    break;
                case "CA":
                    authorRole = EnumAuthorRole.CompositeAuthor;
                    break;
                case "SR":
                    authorRole = EnumAuthorRole.SubArranger;
                    break;
                case "SA":
                    authorRole = EnumAuthorRole.SubAuthor;
                    break;
                case "TR":
                    authorRole = EnumAuthorRole.Translator;
                    break;
                case "PA":
                    authorRole = EnumAuthorRole.PivotComposerAuthor;
                    break;
                default:
                    result.Log.Add("Error in transaction [" + swr.TransactionNumber + "]. Unknown Writer Designation Code [" + swr.WriterDesignationCode + "] in line [" + swr.LineNumber.ToString() + "].", EnumLogLevel.Critical, LogMsgType.WrongValue);
                    break;
            }

            // The work right is created whether or not the work is registered, so writers are
            // linked to the work even without a sender society.
            AuthorWorkRightShare authorWorkRight = AuthorWorkRightShare.Create(controlledAuthor, authorRole, work);

            OwnershipShareAuthor ownershipShareAuthor = null;
            if (workRegisteredWithSociety != null)
            {
                // The share uses the same role as the work right and is tied to the registration
                // found above.
                ownershipShareAuthor = OwnershipShareAuthor.Create(controlledAuthor, authorRole, work, workRegisteredWithSociety);

                // The null-conditional access turns an unknown society code into a null name,
                // which leaves that right's society unset.
                var societyName = SeldeTo.BradetroCodes.Instance.GetInformationByCode("Society Code", swr.PrAffiliationSocietyNumber, result.Log)?.Name;
                if (!string.IsNullOrWhiteSpace(societyName)) ownershipShareAuthor.PerformanceShareSociety = result.GetSociety(societyName);
                ownershipShareAuthor.OwnershipSharePerformance = ConvertShareString(swr.PrOwnershipShare, swr.LineNumber, result);


                societyName = SeldeTo.BradetroCodes.Instance.GetInformationByCode("Society Code", swr.MrSociety, result.Log)?.Name;
                if (!string.IsNullOrWhiteSpace(societyName))
                    ownershipShareAuthor.MechanicalShareSociety = result.GetSociety(societyName);
                ownershipShareAuthor.OwnershipShareMechanical = ConvertShareString(swr.MrOwnershipShare, swr.LineNumber, result);

                societyName = SeldeTo.BradetroCodes.Instance.GetInformationByCode("Society Code", swr.SrSociety, result.Log)?.Name;
                if (!string.IsNullOrWhiteSpace(societyName))
                    ownershipShareAuthor.SynchronisationShareSociety = result.GetSociety(societyName);
                ownershipShareAuthor.OwnershipShareSynchronisation = ConvertShareString(swr.SrOwnershipShare, swr.LineNumber, result);
            }


            // The first non-blank tax ID for the author is kept; a later differing non-blank one
            // is only logged.
            if (string.IsNullOrWhiteSpace(controlledAuthor.TaxID))
                controlledAuthor.TaxID = swr.TaxIDNumber;
            else if (!controlledAuthor.TaxID.Equals(swr.TaxIDNumber) && !string.IsNullOrWhiteSpace(swr.TaxIDNumber))
                result.Log.Add("We found different taxID-entrys for author [" + controlledAuthor.NameDisplay + "]: [" + controlledAuthor.TaxID + "] and [" + swr.TaxIDNumber + "]. All taxID-entries should be the same for the author.", EnumLogLevel.Critical, LogMsgType.ConflictingData);

            // IPI name numbers accumulate over records, skipping blanks and duplicates.
            if (!string.IsNullOrWhiteSpace(swr.WriterIpiNameNumber) && !controlledAuthor.IpiNameNumbers.Contains(swr.WriterIpiNameNumber))
                controlledAuthor.IpiNameNumbers.Add(swr.WriterIpiNameNumber);
            // For the IPI base number, the first value wins and conflicts are logged, as for
            // publishers.
            if (string.IsNullOrWhiteSpace(controlledAuthor.IpiBaseNumber))
                controlledAuthor.IpiBaseNumber = swr.WriterIpiBaseNumber;
            else if (!controlledAuthor.IpiBaseNumber.Equals(swr.WriterIpiBaseNumber) && !string.IsNullOrWhiteSpace(swr.WriterIpiBaseNumber))
                result.Log.Add("We found different IPI base number entries for author [" + controlledAuthor.NameDisplay + "]: [" + controlledAuthor.IpiBaseNumber + "] and [" + swr.WriterIpiBaseNumber + "]. All IPI base number entries should be the same for the author.", EnumLogLevel.Critical, LogMsgType.ConflictingData);


            // WorkRegistration2MBO uses Key for PWR publisher links and Value for SWT territory
            // shares.
            return new KeyValuePair<AuthorWorkRightShare, OwnershipShareAuthor>(authorWorkRight, ownershipShareAuthor);
        }

        /// <summary>
        /// Parses data from SWT-Records.
        /// </summary>
        /// <param name="swt">The record to be parsed.</param>
        /// <param name="ownershipShareAuthor">The data-set this refers to.</param>
        /// <param name="result">The result-object for reporting.</param>
        private void WriterTerritoryOfControlRecord(SWT_WriterTerritoryOfControl swt, OwnershipShareAuthor ownershipShareAuthor, CwrToMBOParseResult result)
        {
            // Mirrors PublisherTerritoryOfControlRecord for SWT records; a new collection share is
            // made per record.
            CollectionShare cs = CollectionShare.Create(ownershipShareAuthor);

            cs.CollectionSharePerformance = ConvertShareString(swt.PrCollectionShare, swt.LineNumber, result);
            cs.CollectionShareMechanical = ConvertShareString(swt.MrCollectionShare, swt.LineNumber, result);
            cs.CollectionShareSynchronisation = ConvertShareString(swt.SrCollectionShare, swt.LineNumber, result);

            // SharesChange stays null unless the field is "Y" or "N".
            cs.SharesChange = ConvertBooleanString(swt.SharesChange, swt.LineNumber, result);

            bool? excluded = null;
            // Only the exact strings "I" and "E" decide inclusion or exclusion.
            if (swt.InclusionExclusionIndicator.Equals("I"))
                excluded = false;
            else if (swt.InclusionExclusionIndicator.Equals("E"))
                excluded = true;

            if (excluded.HasValue)
            {
                // The TIS code goes through Convert.ToInt32, with the same behaviour on null or
                // non-numeric text as for SPT records.
                if (excluded == false)
                    cs.IncludingTerritory.Add(Convert.ToInt32(swt.TisNumericCode));
                else
                    cs.ExcludingTerritory.Add(Convert.ToInt32(swt.TisNumericCode));
            }
            else
            {
                result.Log.Add("Inclusion/Exclusion Indicator in line [" + swt.LineNumber.ToString() + "] was neither [I] nor [E] but [" + swt.InclusionExclusionIndicator + "]", EnumLogLevel.Critical, LogMsgType.WrongValue);
            }
        }

        /// <summary>
        /// Parses ALT record and NAT-Record data.
        /// </summary>
        /// <param name="title">The title to be parsed.</param>
        /// <param name="titleType">The type of the title.</param>
        /// <param name="languageCode">The language of the title.</param>
        /// <param name="lineNumber">The linenumber in the tranmission source data.</param>
        /// <param name="work">The work this title belongs to.</param>
        /// <param name="result">The result of the parsing.</param>
        private void AlternateTitleParser(string title, string titleType, string languageCode, int lineNumber, Work work, CwrToMBOParseResult result)
        {
            // The title is created before its type is known. An unknown type code is logged, but
            // the title is still added with WorkTitle's default type.
            WorkTitle wt = new WorkTitle(title);
            // parse info
            switch (titleType)
            {
                case "AT":
                    wt.WorkTitleType = EnumWorkTitleType.AlternativeTitle;
                    break;
                case "TE":
                    wt.WorkTitleType = EnumWorkTitleType.TitleFromPublisherForEditionOrPrinting;
                    break;
                case "FT":
                    wt.WorkTitleType = EnumWorkTitleType.FormalTitle;
                    break;
                case "IT":
                    wt.WorkTitleType = EnumWorkTitleType.IncorrectTitle;
                    break;
                case "OT":
                    wt.WorkTitleType = EnumWorkTitleType.Other;
                    break;
                case "TT":
                    wt.WorkTitleType = EnumWorkTitleType.TrueTitle;
                    break;
                case "PT":
                    wt.WorkTitleType = EnumWorkTitleType.OriginalWorkTitleCopyright;
                    break;
                case "RT":
                    wt.WorkTitleType = EnumWorkTitleType.RevisedTitle;
                    break;
                case "ET":
                    wt.WorkTitleType = EnumWorkTitleType.ExtendedTitle;
                    break;
                case "OL":
                    wt.WorkTitleType = EnumWorkTitleType.OriginalTitleForLanguageVersion;
                    break;
                case "AL":
                    wt.WorkTitleType = EnumWorkTitleType.AlternativeLanguageTitle;
                    break;

                default:
                    result.Log.Add("Unknown Work Title Type [" + titleType + "] in line [" + lineNumber.ToString() + "].", EnumLogLevel.Critical, LogMsgType.WrongValue);
                    break;
            }

            // The language code is stored as given, possibly blank.
            wt.LanguageTag = languageCode;

            work.WorkTitles.Add(wt);
        }

        /// <summary>
        /// Parses data from InformationForExcerpt-Hierarchical-Lists.
        /// </summary>
        /// <param name="informationForExcerpts">The obejct from the hierarchical model to be parsed.</param>
        /// <param name="work">The work this excerpt is part of.</param>
        /// <param name="result">The result of the parsing.</param>
        private void InformationForExcerptsParser(InformationForExcerpts informationForExcerpts, Work work, CwrToMBOParseResult result)
        {
            // A missing excerpt block is silent; a present one only produces a warning, and its
            // data is not read.
            if (informationForExcerpts == null) return;

            result.Log.Add("Information for Excerpts not yet implemented. Excerpt data NOT read", EnumLogLevel.Warning, LogMsgType.NoExcerpts);
        }

        /// <summary>
        /// Parses data from InformationForVersions-Hierarchical-Lists.
        /// </summary>
        /// <param name="informationForVersions">The obejct from the hierarchical model to be parsed.</param>
        /// <param name="work">The work this versions is part of.</param>
        /// <param name="result">The result of the parsing.</param>
        private void OriginalWorkTitleForVersionsParser(InformationForVersions informationForVersions, Work work, CwrToMBOParseResult result)
        {
            // Without a versions block, no original work is built.
            if (informationForVersions == null) return;

            // The VER record is dereferenced without a null check, so a versions block must carry
            // one.
            VER_OriginalWorkTitleForVersions ver = informationForVersions.VER_OriginalWorkTitleForVersions;

            // original work == ver
            Work original = new Work(ver.OriginalWorkTitle);
            // The original is a new Work reachable only through work.OriginalWork; it is not
            // passed to result.AddWork here.
            original.Iswc = ver.OriginalWorkIswc;
            work.OriginalWork = original;

            // Up to two writers are read, each only when a last name is present. Here the base
            // number is overwritten and the name number is appended as given, without the
            // first-value and duplicate checks used for SWR records.
            if (!string.IsNullOrWhiteSpace(ver.Writer1LastName))
            {
                Author a1 = result.GetAuthor(ver.Writer1FirstName, ver.Writer1LastName);
                a1.IpiBaseNumber = ver.Writer1IpiBaseNr;
                a1.IpiNameNumbers.Add(ver.Writer1IpiNameNr);
                // This Create overload takes no role, unlike the call in SwrOwrRecordParser.
                AuthorWorkRightShare.Create(a1, original);
            }

            if (!string.IsNullOrWhiteSpace(ver.Writer2LastName))
            {
                Author a2 = result.GetAuthor(ver.Writer2FirstName, ver.Writer2LastName);
                a2.IpiBaseNumber = ver.Writer2IpiBaseNr;
                a2.IpiNameNumbers.Add(ver.Writer2IpiNameNr);
                AuthorWorkRightShare.Create(a2, original);
            }

            // A non-Roman original title goes onto the original work with the fixed type "OL",
            // which AlternateTitleParser maps to OriginalTitleForLanguageVersion.
            if (informationForVersions.NVT_NonRomanAlphabetOriginalTitelForVersion != null)
                AlternateTitleParser(informationForVersions.NVT_NonRomanAlphabetOriginalTitelForVersion.Title, "OL", informationForVersions.NVT_NonRomanAlphabetOriginalTitelForVersion.LanguageCode, informationForVersions.NVT_NonRomanAlphabetOriginalTitelForVersion.LineNumber, original, result);

            // we need to ignore the other NON writers, as they are hard to use... 
            if (informationForVersions.NOW_NonRomanAlphabetOtherWriterNames != null)
                result.Log.Add("Non Roman Alphabet Other Writer Names (NOW) not yet implemented. Data NOT read.", EnumLogLevel.Warning, LogMsgType.NonRoman);
        }

        /// <summary>
        /// Parses data from PER-Records.
        /// </summary>
        /// <param name="per">The record to be parsed.</param>
        /// <param name="work">The work this artist belongs to.</param>
        /// <param name="result">The result of the parsing.</param>
        private void PerformingArtistParser(PER_PerformingArtist per, Work work, CwrToMBOParseResult result)
        {
            // The artist key is the first name, a space, then the last name; for example, "A" and
            // "B" give "A B".
            Artist artist = result.GetArtist(per.PerformingArtistFirstName + " " + per.PerformingArtistLastName);

            // add basenumber - assume that all entries are the same...
            if (!string.IsNullOrWhiteSpace(per.PerformingArtistIpiNameNumber) && !artist.IpiNameNumbers.Contains(per.PerformingArtistIpiNameNumber))
                artist.IpiNameNumbers.Add(per.PerformingArtistIpiNameNumber);

            // The first IPI base number wins; a later differing non-blank value is only logged.
            if (string.IsNullOrWhiteSpace(artist.IpiBaseNumber))
                artist.IpiBaseNumber = per.PerformingArtistIpiBaseNumber;
            else if (!artist.IpiBaseNumber.Equals(per.PerformingArtistIpiBaseNumber) && !string.IsNullOrWhiteSpace(per.PerformingArtistIpiBaseNumber))
                result.Log.Add("We found different IPI base number entries for artist [" + artist.NameDisplay + "]: [" + artist.IpiBaseNumber + "] and [" + per.PerformingArtistIpiBaseNumber + "]. All IPI base number entries should be the same for the artist.", EnumLogLevel.Critical, LogMsgType.ConflictingData);

            // add artist to work
            work.PerformingArtists.Add(artist);
        }

        /// <summary>
        /// Parses data from NPR-Records.
        /// </summary>
        /// <param name="npr">The record to be parsed.</param>
        /// <param name="work">The work this artist belongs to.</param>
        /// <param name="result">The result of the parsing.</param>
        private void PerformingArtistNonRomanParser(NPR_PerformanceDataInNonRomanAlphabet npr, Work work, CwrToMBOParseResult result)
        {
            // The same steps as PerformingArtistParser, keyed on the NPR first-name and name
            // fields.
            Artist artist = result.GetArtist(npr.PerformingArtistFirstName + " " + npr.PerformingArtistName);

            // add basenumber - assume that all entries are the same...
            if (!string.IsNullOrWhiteSpace(npr.PerformingArtistIpiNameNumber) && !artist.IpiNameNumbers.Contains(npr.PerformingArtistIpiNameNumber))
                artist.IpiNameNumbers.Add(npr.PerformingArtistIpiNameNumber);

            // The same first-value-wins rule for the base number as for PER records.
            if (string.IsNullOrWhiteSpace(artist.IpiBaseNumber))
                artist.IpiBaseNumber = npr.PerformingArtistIpiBaseNumber;
            else if (!artist.IpiBaseNumber.Equals(npr.PerformingArtistIpiBaseNumber) && !string.IsNullOrWhiteSpace(npr.PerformingArtistIpiBaseNumber))
                result.Log.Add("We found different IPI base number entries for artist [" + artist.NameDisplay + "]: [" + artist.IpiBaseNumber + "] and [" + npr.PerformingArtistIpiBaseNumber + "]. All IPI base number entries should be the same for the artist.", EnumLogLevel.Critical, LogMsgType.ConflictingData);

            // add artist to work
            work.PerformingArtists.Add(artist);
        }

        /// <summary>
        /// Tries to convert a given boolean-string to a nullable boolean representing CWR-Logik.
        /// </summary>
        /// <param name="booleanString">The boolean string from a CWR-Record.</param>
        private bool? ConvertBooleanString(string booleanString, int lineNumber, CwrToMBOParseResult result)
        {
            // Only uppercase "Y" and "N" are recognised. Anything else, blank included, is logged
            // and returns null.
            if (booleanString.Equals("Y"))
                return true;
            else if (booleanString.Equals("N"))
                return false;
            else
            {
                result.Log.Add("Cannot convert [" + booleanString + "] to boolean in line [" + lineNumber.ToString() + "]. Expected either [Y] or [N]");
                return null;
            }
        }

        /// <summary>
        /// For spliting shares according to CWR-Logic.
        /// </summary>
        /// <param name="shareString">The share string from a CWR-Record.</param>
        private double ConvertShareString(string shareString, int lineNumber, CwrToMBOParseResult result)
        {
            // check length
            if (shareString.Length != 5)
            {
                // A field of any other length yields 0 plus a critical log entry, so a share of 0
                // can mean either a real zero or an unreadable field.
                result.Log.Add("The collection share entry has to consist of 5 characters. Please check the parser.", EnumLogLevel.Critical, LogMsgType.Internal);
                return 0;
            }

            // add delimiter
            var shareStringPoint = shareString.Substring(0, 3) + "." + shareString.Substring(3, 2);
            // The first three digits are the whole part and the last two the decimals. For
            // example, "10000" becomes "100.00" = 100, and "03333" becomes "033.33" = 33.33.
            // Invariant culture keeps the point as the decimal separator whatever the thread
            // culture is.
            if (!Double.TryParse(shareStringPoint, NumberStyles.Any, CultureInfo.InvariantCulture, out double val))
            {
                // Non-numeric content also returns 0 after logging.
                result.Log.Add("Cannot convert the share value [" + shareStringPoint + "] of line [" + lineNumber.ToString() + "] to a number.", EnumLogLevel.Critical, LogMsgType.Internal);
                return 0;
            }

            return val;
        }

        /// <summary>
        /// Turns a six-character hhmmss field into hh:mm:ss; for example, "013045" becomes
        /// "01:30:45". Characters after the sixth are dropped. A shorter string makes Substring
        /// throw, and the input is returned unchanged after a warning.
        /// </summary>
        private string ConvertDurationString(string duration, CwrToMBOParseResult result)
        {
            try
            {
                return duration.Substring(0, 2) + ":" + duration.Substring(2, 2) + ":" + duration.Substring(4, 2);
            }
            catch (Exception)
            {
                result.Log.Add("Unexpected string for duration: [" + duration + "]. Cannot convert to [hh:mm:ss].", EnumLogLevel.Warning);
                return duration;
            }
        }

        /// <summary>
        /// Blank input is returned unchanged without logging. Otherwise the rule is chosen by the
        /// society display text passed in from ParseNwrRevIswExcRecord, matched exactly and
        /// case-sensitively.
        /// </summary>
        private string ConvertSocietyWorkNumber(string copyrightNumber, string societyName, CwrToMBOParseResult result)
        {
            if (string.IsNullOrWhiteSpace(copyrightNumber)) return copyrightNumber;

            switch (societyName)
            {
                // Leading zeros are stripped, then a dash goes before the last three characters;
                // for example, "0012345678" becomes "12345678", then "12345-678". Exactly three
                // remaining characters give a leading dash. Fewer make Substring throw, and the
                // catch returns the input unchanged.
                case "GEMA":
                    // a = 'Anmeldungsziffer' = '1-948-546-834-0'
                    try
                    {
                        // 1. Trim all "0"
                        string a = copyrightNumber.TrimStart("0".ToCharArray());
                        // b. add - -> needs to be inserted...
                        string b = a.Substring(0, a.Length - 3) + "-" + a.Substring(a.Length - 3);
                        return b;
                    }
                    catch (Exception e)
                    {
                        result.Log.Add("Unexpected format for GEMA worknumber: [" + copyrightNumber + "]. Unable to convert it to format [n..n-vvv]: " + e.GetBaseException().Message, EnumLogLevel.Warning, LogMsgType.DateFormat);
                        return copyrightNumber;
                    }

                // Any other society keeps the CWR string, and each such call adds a notice to the
                // log.
                default:
                    result.Log.Add("No conversion rule for worknumber for society [" + societyName + "]. Using original CWR-string.", EnumLogLevel.Notice, LogMsgType.WorkNumberConversionUnknown);
                    return copyrightNumber;
            }
        }

        #region record helpers

        /// <summary>
        /// Each helper first compares the RecordType string and then casts, returning false if
        /// either step fails. "E" and "PA" count as original publisher types.
        /// </summary>
        private bool IsOriginalPublisher(TransactionRecordBase record)
        {
            if (!record.RecordType.Equals("SPU"))
                return false;
            var spu = record as SPU_PublisherControlledBySubmitter;
            if (spu == null)
                return false;
            if (spu.PublisherType.Equals("E") || spu.PublisherType.Equals("PA"))
                return true;
            return false;
        }

        /// <summary>
        /// Among SPU records, every type other than "E" and "PA", unknown codes included, counts as
        /// a sub or admin publisher.
        /// </summary>
        private bool IsSubOrAdminPublisher(TransactionRecordBase record)
        {
            if (!record.RecordType.Equals("SPU"))
                return false;
            var spu = record as SPU_PublisherControlledBySubmitter;
            if (spu == null)
                return false;
            if (spu.PublisherType.Equals("E") || spu.PublisherType.Equals("PA"))
                return false;
            return true;
        }

        /// <summary>
        /// True only for records typed "OPU" that are also OPU_OtherPublisher instances.
        /// </summary>
        private bool IsOtherPublisher(TransactionRecordBase record)
        {
            if (!record.RecordType.Equals("OPU"))
                return false;
            var opu = record as OPU_OtherPublisher;
            if (opu == null)
                return false;
            return true;
        }

        /// <summary>
        /// True only for records typed "SWR" that are also SWR_WriterControlledBySubmitter
        /// instances; OWR records return false.
        /// </summary>
        private bool IsControlledWriter(TransactionRecordBase record)
        {
            if (!record.RecordType.Equals("SWR"))
                return false;
            var swr = record as SWR_WriterControlledBySubmitter;
            if (swr == null)
                return false;
            return true;
        }


        #endregion
    }
}
