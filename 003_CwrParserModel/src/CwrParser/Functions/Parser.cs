/*
 * Builds the nested hierarchy objects of a CWR transaction from a flat run of records by reading
 * through a shared cursor held in BradetroEDIParserWorkerData. Each method looks at the current
 * record and hands it to a Create factory. Only when that returns an object does it call
 * NextRecord and then take the optional records that may follow, such as a non-Roman name record
 * and any number of territory records. A null result leaves the cursor where it was, so the caller
 * can try another group at the same position. Methods call one another in the order the records
 * must appear, and a null from CurrentItem is what ends each run of a record type.
 */
using System;
using SeldeTo.EDI;
using SeldeTo.EDI.Validation;
using CwrParser.Model.DetailRecords;
using CwrParser.Model.Hierarchy;

namespace CwrParser.Functions
{
    public class Parser
    {
        internal static ControlledPublisherInformation ParseControlledPublisherInformation(BradetroEDIParserWorkerData workerData)
        {
            var cpr = new ControlledPublisherInformation();
            var opi = ParseOriginalPublisherInformation(workerData);
            // Without an original publisher the method returns null before any record is taken,
            // and the new ControlledPublisherInformation is dropped.
            if (opi == null) return null;
            cpr.OriginalPublisherInformation = opi;
            AdministratorPublisherInformation api;
            // Administrators are read until AdministratorPublisherInformation.Create rejects the
            // current record, which is then left at the cursor for the sub-publisher step.
            do
            {
                api = ParseAdministratingPublisherInformation(workerData);
                if (api != null)
                {
                    cpr.AdministratorInformations.Add(api);
                }
            } while (api != null);


            SubPublisherInformation sipi = null;
            // Each sub-publisher pulls in the administrators that directly follow it, so an
            // administrator placed after a sub-publisher ends up under that sub-publisher and not
            // in AdministratorInformations.
            do
            {
                sipi = ParseSubPublisherInformation(workerData);
                if (sipi != null)
                {
                    cpr.SubpublisherInformations.Add(sipi);
                }
            } while (sipi != null);
            SPU_PublisherControlledBySubmitter income;
            // Remaining SPU records with publisher type "PA" are kept as plain records, with no
            // NPN or SPT attached; the first SPU of another type, or any other record, ends the
            // loop.
            while ((income = workerData.CurrentItem<SPU_PublisherControlledBySubmitter>()) != null && income.PublisherType.Equals("PA"))
            {
                cpr.SPU_IncomeParticipantPublishers.Add(income);
                workerData.NextRecord();
            }
            return cpr;
        }

        internal static OriginalPublisherInformation ParseOriginalPublisherInformation(BradetroEDIParserWorkerData workerData)
        {
            SPU_PublisherControlledBySubmitter spu = workerData.CurrentItem<SPU_PublisherControlledBySubmitter>();
            // Unlike the other factories in this class, OriginalPublisherInformation.Create also
            // receives workerData.
            var opi = OriginalPublisherInformation.Create(spu, workerData);
            if (opi != null)
            {
                workerData.NextRecord();
                // Assigning inside the condition stores either the non-Roman name record or null,
                // and the cursor moves only when one was there; the same pattern is used for every
                // optional single follower in the methods below.
                if ((opi.NPN_NonRomanAlphabetPublisherName = workerData.CurrentItem<NPN_NonRomanAlphabetPublisherName>()) != null)
                    workerData.NextRecord();
                SPT_PublisherTerritoryOfControl spt;
                // All consecutive territory records belong to this publisher; the loop stops at
                // the first record of another type.
                while ((spt = workerData.CurrentItem<SPT_PublisherTerritoryOfControl>()) != null)
                {
                    opi.SPT_PublisherTerritoriesOfControl.Add(spt);
                    workerData.NextRecord();
                }
            }

            return opi;
        }

        internal static AdministratorPublisherInformation ParseAdministratingPublisherInformation(BradetroEDIParserWorkerData workerData)
        {
            SPU_PublisherControlledBySubmitter spu = workerData.CurrentItem<SPU_PublisherControlledBySubmitter>();
            var api = AdministratorPublisherInformation.Create(spu);

            if (api != null)
            {
                workerData.NextRecord();
                if ((api.NPN_NonRomanAlphabetPublisherName = workerData.CurrentItem<NPN_NonRomanAlphabetPublisherName>()) != null)
                    workerData.NextRecord();
                SPT_PublisherTerritoryOfControl spt;
                while ((spt = workerData.CurrentItem<SPT_PublisherTerritoryOfControl>()) != null)
                {
                    api.SPT_PublisherTerritoriesOfControl.Add(spt);
                    workerData.NextRecord();
                }
            }

            return api;

        }

        internal static SubPublisherInformation ParseSubPublisherInformation(BradetroEDIParserWorkerData workerData)
        {
            // its ok to not find an PR here as sub-publishers are optional

            SPU_PublisherControlledBySubmitter spu = workerData.CurrentItem<SPU_PublisherControlledBySubmitter>();
            var spi = SubPublisherInformation.Create(spu);

            if (spi != null)
            {
                workerData.NextRecord();
                if ((spi.NPN_NonRomanAlphabetPublisherName = workerData.CurrentItem<NPN_NonRomanAlphabetPublisherName>()) != null)
                    workerData.NextRecord();
                SPT_PublisherTerritoryOfControl spt;
                while ((spt = workerData.CurrentItem<SPT_PublisherTerritoryOfControl>()) != null)
                {
                    spi.SPT_PublisherTerritoriesOfControl.Add(spt);
                    workerData.NextRecord();
                }

                AdministratorPublisherInformation api;
                // After its own territories, a sub-publisher takes every directly following
                // administrator, using the same method as the top-level administrator loop.
                while ((api = ParseAdministratingPublisherInformation(workerData)) != null)
                    spi.AdministeringSubPublishers.Add(api);
            }

            return spi;
        }

        internal static ControlledWriterInformation ParseControlledWriterInformation(BradetroEDIParserWorkerData workerData)
        {
            SWR_WriterControlledBySubmitter swr = workerData.CurrentItem<SWR_WriterControlledBySubmitter>();
            // A null from Create leaves the SWR unconsumed, and the method returns null without
            // touching the cursor.
            var cwi = ControlledWriterInformation.Create(swr);

            if (cwi != null)
            {
                workerData.NextRecord();

                if ((cwi.NWN_NonRomanAlphabetWriterName = workerData.CurrentItem<NWN_NonRomanAlphabetWriterName>()) != null)
                    workerData.NextRecord();
                SWT_WriterTerritoryOfControl swt;
                while ((swt = workerData.CurrentItem<SWT_WriterTerritoryOfControl>()) != null)
                {
                    cwi.SWT_WriterTerritoriesOfControl.Add(swt);
                    workerData.NextRecord();
                }

                // The first PWR lookup uses the overload with context, level and number, as the
                // first TER lookup does; the later ones inside the loop use the plain overload.
                var pwr = workerData.CurrentItem<PWR_PublisherForWriter>("PWR",
                    ValidationLevel.Warning, 3); // publisher is not nessesarily there even if the work is own-published. It's not recommended though.
                while (pwr != null)
                {
                    cwi.PWR_PublishersForWriter.Add(pwr);
                    workerData.NextRecord();
                    pwr = workerData.CurrentItem<PWR_PublisherForWriter>();
                }

            }
            return cwi;
        }

        /// <summary>
        /// The excerpt, version and component methods share one shape: the lead record, at most one
        /// non-Roman title record, then every consecutive NOW record. The instrumentation method
        /// has no title record and collects IND records instead.
        /// </summary>
        internal static InformationForExcerpts ParseInformationForExcerpts(BradetroEDIParserWorkerData workerData)
        {
            EWT_EntireWorkTitleForExcerpts ewt = workerData.CurrentItem<EWT_EntireWorkTitleForExcerpts>();
            var ewi = InformationForExcerpts.Create(ewt); // since we expect EWT in this situation, if there was none, we would not get here and parse this method.
            if (ewi != null)
            {
                workerData.NextRecord();
                if ((ewi.NET_NonRomanAlphabetEntireWorkTitleForExcerpts = workerData.CurrentItem<NET_NonRomanAlphabetEntireWorkTitleForExcerpts>()) != null)
                    workerData.NextRecord();
                NOW_NonRomanAlphabetOtherWriterName now;
                while ((now = workerData.CurrentItem<NOW_NonRomanAlphabetOtherWriterName>()) != null)
                {
                    ewi.NOW_NonRomanAlphabetOtherWriterNames.Add(now);
                    workerData.NextRecord();
                }
            }
            return ewi;
        }

        internal static InformationForVersions ParseInformationForVersions(BradetroEDIParserWorkerData workerData)
        {
            VER_OriginalWorkTitleForVersions ver = workerData.CurrentItem<VER_OriginalWorkTitleForVersions>();
            var vers = InformationForVersions.Create(ver); // since we expect VER in this situation, if there was none, we would not get here and parse this method.
            if (vers != null)
            {
                workerData.NextRecord();
                if ((vers.NVT_NonRomanAlphabetOriginalTitelForVersion = workerData.CurrentItem<NVT_NonRomanAlphabetOriginalTitelForVersion>()) != null)
                    workerData.NextRecord();
                NOW_NonRomanAlphabetOtherWriterName now;
                while ((now = workerData.CurrentItem<NOW_NonRomanAlphabetOtherWriterName>()) != null)
                {
                    vers.NOW_NonRomanAlphabetOtherWriterNames.Add(now);
                    workerData.NextRecord();
                }
            }
            return vers;
        }

        internal static InstrumentationInformation ParseInstrumentationInformation(BradetroEDIParserWorkerData workerData)
        {
            INS_InstrumentationSummary ins = workerData.CurrentItem<INS_InstrumentationSummary>();
            var i = InstrumentationInformation.Create(ins); // since we expect INS in this situation, if there was none, we would not get here and parse this method.
            if (i != null)
            {
                // The INS record is consumed before the IND loop so that the first IND is looked
                // for at the next position.
                workerData.NextRecord();
                IND_InstrumentationDetail ind;
                while ((ind = workerData.CurrentItem<IND_InstrumentationDetail>()) != null)
                {
                    i.IND_InstrumentationDetails.Add(ind);
                    workerData.NextRecord();
                }
            }
            return i;
        }

        internal static InformationForComponents ParseInformationForComponent(BradetroEDIParserWorkerData workerData)
        {
            COM_CompositeComponent com = workerData.CurrentItem<COM_CompositeComponent>();
            var i = InformationForComponents.Create(com); // since we expect COM in this situation, if there was none, we would not get here and parse this method.
            if (i != null)
            {
                workerData.NextRecord();
                if ((i.NCT_NonRomanAlphabetTitleForComponents = workerData.CurrentItem<NCT_NonRomanAlphabetTitleForComponents>()) != null)
                    workerData.NextRecord();
                NOW_NonRomanAlphabetOtherWriterName now;
                while ((now = workerData.CurrentItem<NOW_NonRomanAlphabetOtherWriterName>()) != null)
                {
                    i.NOW_NonRomanAlphabetOtherWriterNames.Add(now);
                    workerData.NextRecord();
                }
            }
            return i;
        }

        /// <summary>
        /// Reads one territory block: one or more TER records, then one or more assignor groups,
        /// then one or more acquirer groups; if any of these parts is missing, the whole result is
        /// null.
        /// </summary>
        internal static TerritoryInformation CreateTerritoryInformation(bool firstEntry, BradetroEDIParserWorkerData workerData)
        {
            var ti = new TerritoryInformation();
            // When firstEntry is true, the lookup uses the overload with context "TER", level
            // Warning and number 1; otherwise the plain lookup is used.
            TER_TerritoryInAgreement ter = firstEntry ? 
                workerData.CurrentItem<TER_TerritoryInAgreement>("TER", ValidationLevel.Warning, 1) : 
                workerData.CurrentItem<TER_TerritoryInAgreement>();
            // With no TER at the cursor, nothing has been consumed yet.
            if (ter == null) return null;
            while (ter != null)
            {
                ti.TER_TerritoryInAgreement.Add(ter);
                workerData.NextRecord();
                ter = workerData.CurrentItem<TER_TerritoryInAgreement>();
            }

            var api = ParseAssignorInformation(workerData, "IPA", ValidationLevel.Warning, 2);
            // A null at this point comes after the TER records were taken, so the cursor stays
            // past them even though the method returns null.
            if (api == null) return null;
            while (api != null)
            {
                ti.AssignorInformations.Add(api);
                // ParseAssignorInformation has already advanced past the IPA and any NPA.
                api = ParseAssignorInformation(workerData);
            }

            // Acquirers start at the IPA that stopped the assignor loop, since
            // ParseAssignorInformation leaves an IPA it rejects at the cursor.
            var aci = ParseAcquirerInformation(workerData, "IPA", ValidationLevel.Warning, 2);
            if (aci == null) return null;
            while (aci != null)
            {
                ti.AcquirerInformations.Add(aci);
                aci = ParseAcquirerInformation(workerData);
            }


            return ti;
        }

        /// <summary>
        /// With the default empty context the plain CurrentItem overload is used; passing a context
        /// switches to the overload with context, level and number, which
        /// CreateTerritoryInformation does only for the first IPA of each role.
        /// </summary>
        internal static AcquirerInformation ParseAcquirerInformation(BradetroEDIParserWorkerData workerData, string context = "", ValidationLevel level = ValidationLevel.None, int number = 0)
        {
            IPA_InterestedPartyOfAgreement ipa = string.IsNullOrWhiteSpace(context) ? 
                workerData.CurrentItem<IPA_InterestedPartyOfAgreement>() : 
                workerData.CurrentItem<IPA_InterestedPartyOfAgreement>(context, level, number);
            if (ipa == null) return null;
            var aci = AcquirerInformation.Create(ipa);
            // An IPA that AcquirerInformation.Create rejects stays at the cursor and ends the
            // caller's acquirer loop.
            if (aci == null) return null;

            // The IPA is consumed before looking for an optional NPA, so an NPA is attached only
            // to the party directly before it.
            workerData.NextRecord();
            if ((aci.NPA_NonRomanAlphabetAgreementPartyName = workerData.CurrentItem<NPA_NonRomanAlphabetAgreementPartyName>()) != null)
                workerData.NextRecord();

            return aci;
        }

        /// <summary>
        /// Mirrors ParseAcquirerInformation but builds an AssignorInformation; the two differ only
        /// in which factory accepts the IPA.
        /// </summary>
        internal static AssignorInformation ParseAssignorInformation(BradetroEDIParserWorkerData workerData, string context = "", ValidationLevel level = ValidationLevel.None, int number = 0)
        {
            IPA_InterestedPartyOfAgreement ipa = string.IsNullOrWhiteSpace(context) ? 
                workerData.CurrentItem<IPA_InterestedPartyOfAgreement>() : 
                workerData.CurrentItem<IPA_InterestedPartyOfAgreement>(context, level, number);
            if (ipa == null) return null;
            var api = AssignorInformation.Create(ipa);
            // An IPA of another role is left for the acquirer step.
            if (api == null) return null;

            workerData.NextRecord();
            if ((api.NPA_NonRomanAlphabetAgreementPartyName = workerData.CurrentItem<NPA_NonRomanAlphabetAgreementPartyName>()) != null)
                workerData.NextRecord();

            return api;
        }
    }
}
