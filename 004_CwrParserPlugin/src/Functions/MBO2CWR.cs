/*
 * Turns works from the class model into CWR records for an export. CreateTransmission hands the
 * new and the updated works to AddWorkGroup. AddWorkGroup wraps each work registered with the
 * receiving society into an NWR or REV transaction. CreateWorkRecords then emits that work's
 * detail records in a fixed order. Writer and publisher records share two fillers for the common
 * base of SWR/OWR and SPU/OPU, which find ownership shares on the work's registration and society
 * codes through BradetroCodes. The private code-conversion switches map model enums to CWR codes
 * and return an empty string for values they cannot map, with a log entry in some cases.
 */
using System;
using System.Collections.Generic;
using MBOClassRepresentation.Classes;
using System.Linq;
using MBOClassRepresentation;
using SeldeTo;
using MBOClassRepresentation.Individuals;
using DevFsFunctions.Logging;
using CwrParser.Model;
using CwrParser.Model.DetailRecords;
using CwrParser.Model.TransactionHeaderRecords;
using CwrParser;
using CwrParser.Model.Hierarchy;
using SeldeTo.EDI.Hierarchy;
using SeldeTo.EDI.Records;

namespace CwrParserPlugin.Functions
{
    /// <summary>
    /// All members are static and the class has no fields, so each call works only on its arguments
    /// and the log it is given.
    /// </summary>
    public class MBO2CWR
    {
        /// <summary>
        /// Fills the fields shared by SWR and OWR from one author's right share. The two public
        /// factories differ only in the record type they pass, and that type decides whether an
        /// unset author role is logged.
        /// </summary>
        private static void CreateSWR_OWR_RecordBaseFromMbo(SWR_OWR_RecordBase swrOwrRecord, AuthorWorkRightShare awrs, BradetroCodes bradetroCodes, WorkRegisteredWithSociety workRegisteredWithSociety, Log log)
        {
            // If no share belongs to this author the result is null, and the writer is written
            // with no society and zero shares.
            OwnershipShareAuthor ownershipShareAuthor = OwnershipShareOf(awrs, workRegisteredWithSociety);

            swrOwrRecord.InterestedPartyNumber = awrs.Author.InternalIdentifier;
            swrOwrRecord.WriterLastName = awrs.Author.LastName;
            swrOwrRecord.WriterFirstName = awrs.Author.FirstName;
            // A blank or whitespace-only last name marks the writer as unknown; otherwise the
            // indicator keeps the record's default.
            if (string.IsNullOrWhiteSpace(awrs.Author.LastName))
                swrOwrRecord.WriterUnknownIndicator = "Y";

            // The exact type comparison makes the role mandatory only for SWR. An unset role is
            // therefore logged for an SWR and left empty without a log entry for an OWR; a
            // subclass of SWR would not count as SWR here.
            swrOwrRecord.WriterDesignationCode = AuthorRole2CwrCode(awrs.AuthorRole, typeof(SWR_WriterControlledBySubmitter) == swrOwrRecord.GetType(), log);
            swrOwrRecord.TaxIDNumber = awrs.Author.TaxID;
            swrOwrRecord.WriterIpiBaseNumber = awrs.Author.IpiBaseNumber;
            // Only the first IPI name number is written; an author with none keeps the record's
            // default.
            if (awrs.Author.IpiNameNumbers.Count > 0)
                swrOwrRecord.WriterIpiNameNumber = awrs.Author.IpiNameNumbers[0];

            // With no share or no performance society the code is "000". Otherwise the society's
            // display name is looked up in the "Society Code" table, and a result without a match
            // gives null.
            swrOwrRecord.PrAffiliationSocietyNumber = ownershipShareAuthor?.PerformanceShareSociety != null ? bradetroCodes.GetInformationByName("Society Code", ownershipShareAuthor.PerformanceShareSociety.NameDisplay, log)?.Code : "000";
            // A missing share passes null to the converter. Performance, mechanical and
            // synchronisation shares all use the same 5 and 2 arguments, so a change here should
            // be made to all three alike.
            swrOwrRecord.PrOwnershipShare = Converter.Double2Cwr(ownershipShareAuthor?.OwnershipSharePerformance, 5, 2, log);

            swrOwrRecord.MrSociety = ownershipShareAuthor?.MechanicalShareSociety != null ? bradetroCodes.GetInformationByName("Society Code", ownershipShareAuthor.MechanicalShareSociety.NameDisplay, log)?.Code : "000";
            swrOwrRecord.MrOwnershipShare = Converter.Double2Cwr(ownershipShareAuthor?.OwnershipShareMechanical, 5, 2, log);
            swrOwrRecord.SrSociety = ownershipShareAuthor?.SynchronisationShareSociety != null ? bradetroCodes.GetInformationByName("Society Code", ownershipShareAuthor.SynchronisationShareSociety.NameDisplay, log)?.Code : "000";
            swrOwrRecord.SrOwnershipShare = Converter.Double2Cwr(ownershipShareAuthor?.OwnershipShareSynchronisation, 5, 2, log);
            // Reversionary rights come from the ownership share and fall back to false when there
            // is no share or no value.
            swrOwrRecord.ReversionaryIndicator = Converter.NullableBool2Cwr(ownershipShareAuthor?.ReversionaryRights, false);
            // Comparing with true turns a null flag into "N", and work for hire below is handled
            // the same way.
            swrOwrRecord.FirstRecordingRefusalIndicator = awrs.FirstRecordingRefusal == true ? "Y" : "N";
            swrOwrRecord.WorkForHireIndicator = awrs.WorkForHire == true ? "Y" : "N";
            swrOwrRecord.WriterIpiBaseNumber = awrs.Author.IpiBaseNumber;
            // A missing personal residence number is written as an empty string, not as zero.
            swrOwrRecord.PersonalNumber = awrs.Author.PersonalResidenceNumber.HasValue ? awrs.Author.PersonalResidenceNumber.ToString() : string.Empty;
            swrOwrRecord.UsaLicenseIndicator = UsaLicenceIndicator2CwrCode(awrs.UsaLicenceIndicator, log);
        }


        /// <summary>
        /// Fills the fields shared by SPU and OPU from a publisher's contract on the work. It
        /// advances the caller's sequence number by one, so SPUs and OPUs of a work must be built
        /// in the order they are added to the record list.
        /// </summary>
        private static void CreateSPU_OPU_RecordBaseFromMbo(SPU_OPU_RecordBase spuOpuRecord, PublishingContractItem publishingContractItem, ref int publisherSequenceNumber, BradetroCodes bradetroCodes, WorkRegisteredWithSociety workRegisteredWithSociety, Log log)
        {
            // Like the writer lookup, a publisher with no matching ownership share gives null, and
            // the publisher is written with no society and zero shares.
            OwnershipSharePublisher ownershipSharePublisher = workRegisteredWithSociety.OwnershipShares.FirstOrDefault(x => (x as OwnershipSharePublisher)?.Publisher.Equals(publishingContractItem.Publisher) ?? false) as OwnershipSharePublisher;

            // The "00" format pads to at least two digits: 1 gives "01", 12 gives "12", and 100
            // gives "100".
            spuOpuRecord.PublisherSequenceNumber = publisherSequenceNumber.ToString("00");
            spuOpuRecord.InterestedPartyNumber = publishingContractItem.Publisher.InternalID;
            spuOpuRecord.PublisherName = publishingContractItem.Publisher.NameDisplay;
            spuOpuRecord.PublisherType = PublisherRole2CwrCode(publishingContractItem.PublisherRole, log);
            spuOpuRecord.TaxIDNumber = publishingContractItem.Publisher.TaxID;
            if (publishingContractItem.Publisher.IpiNameNumbers.Count > 0)
                spuOpuRecord.PublisherIpiNameNumber = publishingContractItem.Publisher.IpiNameNumbers[0];
            spuOpuRecord.SubmitterAgreementNumber = publishingContractItem.AgreementNumberByPublisher;
            // Unlike the writer fields there is no "000" fallback. With no share or no society the
            // lookup is called with a null name, and its result alone decides the field;
            // mechanical and synchronisation societies below work the same way.
            spuOpuRecord.PrAffiliationSocietyNumber = bradetroCodes.GetInformationByName("Society Code", ownershipSharePublisher?.PerformanceShareSociety?.NameDisplay, log)?.Code;
            spuOpuRecord.PrOwnershipShare = Converter.Double2Cwr(ownershipSharePublisher?.OwnershipSharePerformance, 5, 2, log);
            spuOpuRecord.MrSociety = bradetroCodes.GetInformationByName("Society Code", ownershipSharePublisher?.MechanicalShareSociety?.NameDisplay, log)?.Code;
            spuOpuRecord.MrOwnershipShare = Converter.Double2Cwr(ownershipSharePublisher?.OwnershipShareMechanical, 5, 2, log);
            spuOpuRecord.SrSociety = bradetroCodes.GetInformationByName("Society Code", ownershipSharePublisher?.SynchronisationShareSociety?.NameDisplay, log)?.Code;
            spuOpuRecord.SrOwnershipShare = Converter.Double2Cwr(ownershipSharePublisher?.OwnershipShareSynchronisation, 5, 2, log);
            // The special agreements indicator is derived from the share's reversionary and
            // leading-publisher flags; a null share gives an empty string.
            spuOpuRecord.SpecialAgreementsIndicator = OwnershipShare2SpecialAgreement(ownershipSharePublisher, log);
            spuOpuRecord.FirstRecordingRefusalIndicator = Converter.NullableBool2Cwr(publishingContractItem.FirstRecordingRefusal, false);
            spuOpuRecord.PublisherIpiBaseNumber = publishingContractItem.Publisher.IpiBaseNumber;
            spuOpuRecord.InternationalStandardAgreementCode = publishingContractItem.InternationalStandardAgreementCode;
            spuOpuRecord.SocietyassignedAgreementNumber = publishingContractItem.AgreementNumberBySociety;
            spuOpuRecord.AgreementType = PublisherAgreementType2CwrCode(publishingContractItem.PublisherAgreementType, log);
            spuOpuRecord.UsaLicenseIndicator = UsaLicenceIndicator2CwrCode(publishingContractItem.UsaLicenceIndicator, log);
            // The increment comes last, so the number written above is the one passed in, and the
            // next SPU or OPU of the same work gets the following number.
            publisherSequenceNumber++;
        }


        /// <summary>
        /// Builds an OPU for a publisher not controlled by the submitter; it uses and advances the
        /// same counter as the SPU factory.
        /// </summary>
        public static OPU_OtherPublisher CreateOPUFromMbo(
            PublishingContractItem publishingContractItem,
            ref int publisherSequenceNumber,
            BradetroCodes bradetroCodes,
            WorkRegisteredWithSociety workRegisteredWithSociety,
            Log log)
        {
            OPU_OtherPublisher opuRecord = new OPU_OtherPublisher();
            CreateSPU_OPU_RecordBaseFromMbo(opuRecord, publishingContractItem, ref publisherSequenceNumber, bradetroCodes, workRegisteredWithSociety, log);
            return opuRecord;
        }

        /// <summary>
        /// Builds an SWR, the only writer record for which an unset author role is logged.
        /// </summary>
        public static SWR_WriterControlledBySubmitter CreateSWRFromMBO(
            AuthorWorkRightShare awrs,
            BradetroCodes bradetroCodes,
            WorkRegisteredWithSociety workRegisteredWithSociety,
            Log log)
        {
            SWR_WriterControlledBySubmitter swrRecord = new SWR_WriterControlledBySubmitter();
            CreateSWR_OWR_RecordBaseFromMbo(swrRecord, awrs, bradetroCodes, workRegisteredWithSociety, log);
            return swrRecord;
        }

        /// <summary>
        /// Builds an SPU. This overload and the OWR one share the name Create and are told apart
        /// only by their parameter types.
        /// </summary>
        public static SPU_PublisherControlledBySubmitter Create(
            PublishingContractItem publishingContractItem,
            ref int publisherSequenceNumber,
            BradetroCodes bradetroCodes,
            WorkRegisteredWithSociety workRegisteredWithSociety,
            Log log)
        {
            SPU_PublisherControlledBySubmitter spuRecord = new SPU_PublisherControlledBySubmitter();
            CreateSPU_OPU_RecordBaseFromMbo(spuRecord, publishingContractItem, ref publisherSequenceNumber, bradetroCodes, workRegisteredWithSociety, log);
            return spuRecord;
        }

        /// <summary>
        /// Builds an OWR for a writer that no controlled publisher represents.
        /// </summary>
        public static OWR_OtherWriter Create(
            AuthorWorkRightShare awrs,
            BradetroCodes bradetroCodes,
            WorkRegisteredWithSociety workRegisteredWithSociety,
            Log log)
        {
            OWR_OtherWriter owrRecord = new OWR_OtherWriter();
            CreateSWR_OWR_RecordBaseFromMbo(owrRecord, awrs, bradetroCodes, workRegisteredWithSociety, log);
            return owrRecord;
        }

        /// <summary>
        /// Builds the transmission of a CWR export: one NWR group for the new works and one REV
        /// group for the updated works, each work from its registration with the receiving
        /// society. A work without that registration is logged and left out, and a list without
        /// works gives no group. Controlled publishers give SPU, their writers SWR; all others
        /// give OPU and OWR.
        /// </summary>
        public static Transmission CreateTransmission(IEnumerable<Work> newWorks, IEnumerable<Work> updatedWorks, HashSet<Publisher> controlledPublishers, string receivingSociety, string contactName, string contactId, BradetroCodes bradetroCodes, Log log)
        {
            Transmission transmission = new Transmission();
            // NWR is added before REV, so new works precede updated works in the transmission.
            // Each header is built from the work with the contact name and id, and the second
            // lambda pairs it with the work's records.
            AddWorkGroup(transmission, "NWR", newWorks, work => NWR_Transaction_Record.Create(work, contactName, contactId, log), (header, records) => new Transaction_WorkNWR(header, records), controlledPublishers, receivingSociety, bradetroCodes, log);
            AddWorkGroup(transmission, "REV", updatedWorks, work => REV_Transaction_Record.Create(work, contactName, contactId, log), (header, records) => new Transaction_WorkREV(header, records), controlledPublishers, receivingSociety, bradetroCodes, log);
            return transmission;
        }

        /// <summary>
        /// The transactions hold their records only; they are not parsed, as their records get
        /// their numbers in Transmission.ToRecordList.
        /// </summary>
        private static void AddWorkGroup<THeader>(Transmission transmission, string transactionType, IEnumerable<Work> works, Func<Work, THeader> createHeader, Func<THeader, List<TransactionRecordBase>, Transaction_Work> createTransaction, HashSet<Publisher> controlledPublishers, string receivingSociety, BradetroCodes bradetroCodes, Log log)
            where THeader : NwrRevIswExcRecord
        {
            Group group = new Group();
            // The group's header carries the transaction type, so every transaction in this group
            // has the same type.
            group.Header.TransactionType = transactionType;

            foreach (Work work in works)
            {
                // The society is matched by exact, case-sensitive comparison of its display text
                // with receivingSociety, and the first matching registration is used.
                WorkRegisteredWithSociety workRegisteredWithSociety = work.WorkRegisteredWithSocieties.FirstOrDefault(x => x.CopyrightCollectingSociety.Display == receivingSociety);
                if (workRegisteredWithSociety == null)
                {
                    log.Add("The work [" + work.NameDisplay + "] is not registered with the society [" + receivingSociety + "]. It is left out of the CWR file.", EnumLogLevel.Error, LogMsgType.DataNotSet);
                    continue;
                }

                // The transaction's records start with its header, as in a parsed file.
                THeader header = createHeader(work);
                List<TransactionRecordBase> records = new List<TransactionRecordBase> { header };
                records.AddRange(CreateWorkRecords(work, workRegisteredWithSociety, controlledPublishers, bradetroCodes, log));
                // createTransaction gets the header on its own and also as the first of its
                // records.
                group.Transactions.Add(createTransaction(header, records));
            }

            // A group with no transactions is left out. This happens for an empty list, or for one
            // whose works all lack the registration.
            if (group.Transactions.Count > 0)
                transmission.Groups.Add(group);
        }

        /// <summary>
        /// The detail records of one work, in the order Transaction_Work reads them: SPU with its
        /// SPTs, OPU, SWR with its SWTs and PWRs, OWR, ALT, VER, PER, REC and COM.
        /// </summary>
        private static List<TransactionRecordBase> CreateWorkRecords(Work work, WorkRegisteredWithSociety workRegisteredWithSociety, HashSet<Publisher> controlledPublishers, BradetroCodes bradetroCodes, Log log)
        {
            List<TransactionRecordBase> records = new List<TransactionRecordBase>();
            // Publisher shares keep the registration's order. Both loops below filter this one
            // list, so every controlled publisher precedes every other publisher.
            List<OwnershipSharePublisher> publisherShares = workRegisteredWithSociety.OwnershipShares.OfType<OwnershipSharePublisher>().ToList();
            // One counter runs through all SPUs and OPUs of the work: two controlled publishers
            // and one other get "01", "02" and "03".
            int publisherSequenceNumber = 1;

            foreach (OwnershipSharePublisher ownershipSharePublisher in publisherShares.Where(x => controlledPublishers.Contains(x.Publisher)))
            {
                // The SPU is filled from the publisher's contract on this work, while its shares
                // come from the registration found by the caller.
                records.Add(Create(ContractOnWork(ownershipSharePublisher.Publisher, work), ref publisherSequenceNumber, bradetroCodes, workRegisteredWithSociety, log));
                // SPT numbering restarts at 1 for each SPU and is advanced by the SPT factory.
                int sptSequenceNumber = 1;
                foreach (var territory in Territories(ownershipSharePublisher))
                    records.Add(SPT_PublisherTerritoryOfControl.CreateFromMbo(territory.CollectionShare, ownershipSharePublisher.Publisher, ref sptSequenceNumber, territory.Include, territory.TisCode, log));
            }

            foreach (OwnershipSharePublisher ownershipSharePublisher in publisherShares.Where(x => !controlledPublishers.Contains(x.Publisher)))
                records.Add(CreateOPUFromMbo(ContractOnWork(ownershipSharePublisher.Publisher, work), ref publisherSequenceNumber, bradetroCodes, workRegisteredWithSociety, log));

            // A writer counts as controlled when any of its representing publishers is controlled.
            // The list is materialised so that the Except below works against the same fixed set.
            List<AuthorWorkRightShare> controlledWriters = work.AuthorWorkRightShares.Where(x => x.PublishersRepresentAuthor.Any(p => controlledPublishers.Contains(p.Publisher))).ToList();
            foreach (AuthorWorkRightShare awrs in controlledWriters)
            {
                records.Add(CreateSWRFromMBO(awrs, bradetroCodes, workRegisteredWithSociety, log));
                int swtSequenceNumber = 1;
                // The writer's territories come from the author's own ownership share; with no
                // share, no SWT follows the SWR.
                foreach (var territory in Territories(OwnershipShareOf(awrs, workRegisteredWithSociety)))
                    records.Add(SWT_WriterTerritoryOfControl.Create(territory.CollectionShare, awrs.Author, ref swtSequenceNumber, territory.Include, territory.TisCode, log));
                // Each controlled publisher representing the writer gives one PWR, so a writer
                // with two such publishers gets two.
                foreach (PublishingContractItem publishingContractItem in awrs.PublishersRepresentAuthor.Where(x => controlledPublishers.Contains(x.Publisher)))
                    records.Add(PWR_PublisherForWriter.CreateFromWelrano(publishingContractItem, awrs.Author, log));
            }

            // Except compares with the authors' right shares' equality and, being a set operation,
            // also drops repeated entries among the remaining writers.
            foreach (AuthorWorkRightShare awrs in work.AuthorWorkRightShares.Except(controlledWriters))
                records.Add(Create(awrs, bradetroCodes, workRegisteredWithSociety, log));

            // The first title gets no ALT record; each further title gives one, in list order.
            records.AddRange(work.WorkTitles.Skip(1).Select(x => ALT_AlternateTitleRecord.CreateFromMBO(x, log)));
            if (work.OriginalWork != null)
                records.Add(VER_OriginalWorkTitleForVersions.CreateFromMbo(work.OriginalWork, null, log));
            records.AddRange(work.PerformingArtists.Select(x => PER_PerformingArtist.CreateFromWelrano(x, log)));
            records.AddRange(work.Recordings.Select(x => REC_RecordingDetail.CreateFromWelrano(x, null, log)));
            // A component that cannot be written is logged by the factory, which then gives null.
            records.AddRange(work.CompositeComponents.Select(x => COM_CompositeComponent.CreateFromMBO(x, log)).Where(x => x != null));
            return records;
        }

        /// <summary>
        /// The publisher's contract on this work, taken by the SPU or OPU of its share.
        /// </summary>
        private static PublishingContractItem ContractOnWork(Publisher publisher, Work work)
        {
            // Returns the publisher's first contract whose Work is this very work by ==, or null
            // when there is none.
            return publisher.OwnsWorkRightShares.FirstOrDefault(x => x.Work == work);
        }

        /// <summary>
        /// The author's ownership share, found by matching the author among the work's shares;
        /// null when none belongs to this author.
        /// </summary>
        private static OwnershipShareAuthor OwnershipShareOf(AuthorWorkRightShare awrs, WorkRegisteredWithSociety workRegisteredWithSociety)
        {
            // The cast skips shares that are not author shares, and the first share whose author
            // equals awrs.Author wins.
            return workRegisteredWithSociety.OwnershipShares.FirstOrDefault(x => (x as OwnershipShareAuthor)?.Author.Equals(awrs.Author) ?? false) as OwnershipShareAuthor;
        }

        /// <summary>
        /// Each including (true) and then each excluding (false) territory of the share's
        /// collection shares, for its SPT or SWT records; none without a share.
        /// </summary>
        private static IEnumerable<(CollectionShare CollectionShare, bool Include, int TisCode)> Territories(OwnershipShare ownershipShare)
        {
            // Example: a collection share including territories 1 and 2 and excluding 3 gives
            // (share, true, 1), (share, true, 2), (share, false, 3). With several collection
            // shares, each one is expanded in turn, with its own includes before its own excludes.
            return (ownershipShare?.CollectionShares ?? Enumerable.Empty<CollectionShare>()).SelectMany(x => x.IncludingTerritory.Select(t => (x, true, t)).Concat(x.ExcludingTerritory.Select(t => (x, false, t))));
        }

        #region CWR-Code conversions

        /// <summary>
        /// Unknown is logged as missing data and any value without a case as an internal error, and
        /// both give an empty string.
        /// </summary>
        private static string PublisherRole2CwrCode(EnumPublisherRole publisherRole, Log log)
        {
            switch (publisherRole)
            {
                case EnumPublisherRole.Administrator:
                    {
                        return "AQ";
                    }

                case EnumPublisherRole.AuthorControlledPublisher:
                    {
                        return "AM";
                    }

                case EnumPublisherRole.PublisherACapella:
                    {
                        return "PA";
                    }

                case EnumPublisherRole.Original:
                    {
                        return "E";
                    }

                case EnumPublisherRole.SubPublisher:
                    {
                        return "SE";
                    }

                case EnumPublisherRole.SubAdministrator:
                    {
                        return "ES";
                    }

                case EnumPublisherRole.Unknown:
                    {
                        log.Add("The publisher role is not set. Unable to create CwrCode", EnumLogLevel.AlwaysWrite, LogMsgType.DataNotSet);
                        return string.Empty;
                    }

                default:
                    {
                        log.Add("The publisher role [" + publisherRole.ToString() + "] is unknown. Unable to create CwrCode", EnumLogLevel.AlwaysWrite, LogMsgType.Internal);
                        return string.Empty;
                    }
            }
        }

        /// <summary>
        /// Both flags together give "B", tested first so such a publisher is not written as "R" or
        /// "L". A null share or neither flag gives an empty string.
        /// </summary>
        private static string OwnershipShare2SpecialAgreement(OwnershipSharePublisher ownershipSharePublisher, Log log)
        {
            if (ownershipSharePublisher?.ReversionaryRights == true && ownershipSharePublisher.LeadingPublisher == true)
                return "B";
            if (ownershipSharePublisher?.ReversionaryRights == true)
                return "R";
            if (ownershipSharePublisher?.LeadingPublisher == true)
                return "L";
            return string.Empty;
        }

        /// <summary>
        /// Unknown gives an empty string without a log entry, unlike an unset publisher role; a
        /// value without a case is logged.
        /// </summary>
        private static string PublisherAgreementType2CwrCode(EnumPublisherAgreementType publisherAgreementType, Log log)
        {
            switch (publisherAgreementType)
            {
                case EnumPublisherAgreementType.URR:
                    {
                        return "OG";
                    }

                case EnumPublisherAgreementType.Agency:
                    {
                        return "OS";
                    }

                case EnumPublisherAgreementType.PartialControl:
                    {
                        return "PG";
                    }

                case EnumPublisherAgreementType.SubPublishing:
                    {
                        return "PS";
                    }

                case EnumPublisherAgreementType.Unknown:
                    {
                        return string.Empty;
                    }

                default:
                    {
                        log.Add("The publisher agreement type [" + publisherAgreementType.ToString() + "] is unknown. Unable to create CwrCode", EnumLogLevel.AlwaysWrite, LogMsgType.Internal);
                        return string.Empty;
                    }
            }
        }

        /// <summary>
        /// As with agreement types, Unknown leaves the field empty without a log entry, and only a
        /// value without a case is logged.
        /// </summary>
        private static string UsaLicenceIndicator2CwrCode(EnumUsaLicenceIndicator usaLicenceIndicator, Log log)
        {
            switch (usaLicenceIndicator)
            {
                case EnumUsaLicenceIndicator.ASCAP:
                    {
                        return "ASCAP";
                    }

                case EnumUsaLicenceIndicator.BMI:
                    {
                        return "BMI";
                    }

                case EnumUsaLicenceIndicator.SESAC:
                    {
                        return "SESAC";
                    }

                case EnumUsaLicenceIndicator.Unknown:
                    {
                        return string.Empty;
                    }

                default:
                    {
                        log.Add("The usa licence indicator [" + usaLicenceIndicator.ToString() + "] is unknown. Unable to create CwrCode", EnumLogLevel.AlwaysWrite, LogMsgType.Internal);
                        return string.Empty;
                    }
            }
        }

        /// <summary>
        /// mandatory is true only for SWRs, from the type test in the writer filler, so only SWRs
        /// log an unset role; a value without a case is logged for every record type.
        /// </summary>
        private static string AuthorRole2CwrCode(EnumAuthorRole authorRole, bool mandatory, Log log)
        {
            switch (authorRole)
            {
                case EnumAuthorRole.Adapter:
                    {
                        return "AD";
                    }

                case EnumAuthorRole.Arranger:
                    {
                        return "AR";
                    }

                case EnumAuthorRole.Composer:
                    {
                        return "C";
                    }

                case EnumAuthorRole.ComposerAndAuthor:
                    {
                        return "CA";
                    }

                case EnumAuthorRole.PublisherACapella:
                    {
                        return "PA";
                    }

                case EnumAuthorRole.SubArranger:
                    {
                        return "SR";
                    }

                case EnumAuthorRole.SubAuthor:
                    {
                        return "SA";
                    }

                case EnumAuthorRole.VersionAuthor:
                    {
                        return "A";
                    }

                case EnumAuthorRole.Translator:
                    {
                        return "TR";
                    }

                case EnumAuthorRole.Unknown:
                    {
                        if (mandatory)
                            log.Add("The author role is not set. Unable to create CwrCode", EnumLogLevel.AlwaysWrite, LogMsgType.DataNotSet);
                        return string.Empty;
                    }

                default:
                    {
                        log.Add("The publisher role [" + authorRole.ToString() + "] is unknown. Unable to create CwrCode", EnumLogLevel.AlwaysWrite, LogMsgType.Internal);
                        return string.Empty;
                    }
            }
        }

        #endregion CWR-Code conversions
    }
}
