/*
 * Base of the NWR, REV, ISW and EXC work transactions: it holds a header cast to
 * NwrRevIswExcRecord and the detail groups that follow it. Parse reads the records in one fixed
 * order with a single cursor. The order is controlled publisher groups, OPU, controlled writer
 * groups, OWR, ALT, NAT, excerpt and version information, PER, NPR, REC, ORN, instrumentation,
 * components and ARI. Each step only takes records of its kind while they are current, so a record
 * appearing after its step has passed is not picked up by that step.
 */
using SeldeTo.EDI;
using SeldeTo.EDI.Meta;
using SeldeTo.EDI.Records;
using SeldeTo.EDI.JSON;
using CwrParser.Model.DetailRecords;
using CwrParser.Functions;
using System.Collections.Generic;
using CwrParser.Model.TransactionHeaderRecords;

namespace CwrParser.Model.Hierarchy
{
    public abstract class Transaction_Work : CwrTransactionBase
    {
        /// <summary>
        /// Every list property is created here, so lists are empty rather than null when a group is
        /// missing; InformationForExcerpts, InformationForVersions, REC_RecordingDetail and
        /// ORN_WorkOrigin stay null until Parse finds one.
        /// </summary>
        public Transaction_Work(TransactionHeaderRecordBase baseRecord, List<TransactionRecordBase> transactionRecords) 
            : base(baseRecord, transactionRecords)
        {
            ControlledPublisherInformations = new List<ControlledPublisherInformation>();
            OPU_OtherPublishers = new List<OPU_OtherPublisher>();
            ControlledWriterInformations = new List<ControlledWriterInformation>();
            OWR_OtherWriters = new List<OWR_OtherWriter>();
            ALT_AlternateTitleRecords = new List<ALT_AlternateTitleRecord>();
            NAT_NonRomanAlphabetTitles = new List<NAT_NonRomanAlphabetTitle>();
            PER_PerformingArtists = new List<PER_PerformingArtist>();
            NPR_PerformanceDataInNonRomanAlphabets = new List<NPR_PerformanceDataInNonRomanAlphabet>();
            InstrumentationInformations = new List<InstrumentationInformation>();
            InformationsForComponents = new List<InformationForComponents>();
            ARI_AdditionalRelatedInformations = new List<ARI_AdditionalRelatedInformation>();
        }

        #region //--- Properties --------------------------------------------
        [JsonShort("bs")]
        public NwrRevIswExcRecord TransactionHeader
        {
            // Null when the stored header is not an NwrRevIswExcRecord.
            get { return _transactionHeaderRecord as NwrRevIswExcRecord; }
        }

        [JsonShort("Cpis")]
        public List<ControlledPublisherInformation> ControlledPublisherInformations { get; private set; }

        [JsonShort("OPUs")]
        public List<OPU_OtherPublisher> OPU_OtherPublishers { get; private set; }

        [JsonShort("Cwis")]
        public List<ControlledWriterInformation> ControlledWriterInformations { get; private set; }

        [JsonShort("OWRs")]
        public List<OWR_OtherWriter> OWR_OtherWriters { get; private set; }

        [JsonShort("ALTs")]
        public List<ALT_AlternateTitleRecord> ALT_AlternateTitleRecords { get; private set; }

        [JsonShort("NATs")]
        public List<NAT_NonRomanAlphabetTitle> NAT_NonRomanAlphabetTitles { get; private set; }

        [JsonShort("Iex")]
        public InformationForExcerpts InformationForExcerpts { get; set; }

        [JsonShort("Ivr")]
        public InformationForVersions InformationForVersions { get; set; }

        [JsonShort("PERs")]
        public List<PER_PerformingArtist> PER_PerformingArtists { get; private set; }

        [JsonShort("NPRs")]
        public List<NPR_PerformanceDataInNonRomanAlphabet> NPR_PerformanceDataInNonRomanAlphabets { get; private set; }

        [JsonShort("REC")]
        public REC_RecordingDetail REC_RecordingDetail { get; set; }

        [JsonShort("ORN")]
        public ORN_WorkOrigin ORN_WorkOrigin { get; set; }

        [JsonShort("Inis")]
        public List<InstrumentationInformation> InstrumentationInformations { get; private set; }

        [JsonShort("Icm")]
        public List<InformationForComponents> InformationsForComponents { get; private set; }

        [JsonShort("ARIs")]
        public List<ARI_AdditionalRelatedInformation> ARI_AdditionalRelatedInformations { get; private set; }
        #endregion

        //--- cObject memebers ---------------------------------------------
        #region //--- Parse ------------------------------------------------
        public override void Parse()
        {
            // Works on a copy of Records; NextRecord once moves the cursor onto the first record.
            BradetroEDIParserWorkerData parserWorker = new BradetroEDIParserWorkerData(new List<BradetroEDIRecordBase>(Records), ValidationResult);
            parserWorker.NextRecord();
            ControlledPublisherInformation cpInfo;
            // No NextRecord is called between these calls, so the loop relies on the Parser helper
            // to move the cursor and to return null when no further group starts; the writer,
            // instrumentation and component loops below work the same way.
            while((cpInfo = Parser.ParseControlledPublisherInformation(parserWorker)) != null)
                ControlledPublisherInformations.Add(cpInfo);

            // Plain record loops take the current record while CurrentItem returns one of the
            // wanted type, then advance the cursor by one.
            OPU_OtherPublisher opu = parserWorker.CurrentItem<OPU_OtherPublisher>();
            while(opu != null)
            {
                OPU_OtherPublishers.Add(opu);
                parserWorker.NextRecord();
                opu = parserWorker.CurrentItem<OPU_OtherPublisher>();
            }

            ControlledWriterInformation cwInfo;
            while ((cwInfo = Parser.ParseControlledWriterInformation(parserWorker)) != null)
                ControlledWriterInformations.Add(cwInfo);

            OWR_OtherWriter owr;
            while ((owr = parserWorker.CurrentItem<OWR_OtherWriter>()) != null)
            {
                OWR_OtherWriters.Add(owr);
                parserWorker.NextRecord();
            }

            ALT_AlternateTitleRecord alt;
            while ((alt = parserWorker.CurrentItem<ALT_AlternateTitleRecord>()) != null)
            {
                ALT_AlternateTitleRecords.Add(alt);
                parserWorker.NextRecord();
            }

            NAT_NonRomanAlphabetTitle nat;
            while ((nat = parserWorker.CurrentItem<NAT_NonRomanAlphabetTitle>()) != null)
            {
                NAT_NonRomanAlphabetTitles.Add(nat);
                parserWorker.NextRecord();
            }


            // Excerpt and version information are each read at most once; a null result leaves the
            // property as it was.
            InformationForExcerpts iex = Parser.ParseInformationForExcerpts(parserWorker);
            if(iex != null) InformationForExcerpts = iex;
            InformationForVersions ivr = Parser.ParseInformationForVersions(parserWorker);
            if(ivr != null) InformationForVersions = ivr;

            PER_PerformingArtist per;
            while ((per = parserWorker.CurrentItem<PER_PerformingArtist>()) != null)
            {
                PER_PerformingArtists.Add(per);
                parserWorker.NextRecord();
            }

            NPR_PerformanceDataInNonRomanAlphabet npr;
            while ((npr = parserWorker.CurrentItem<NPR_PerformanceDataInNonRomanAlphabet>()) != null)
            {
                NPR_PerformanceDataInNonRomanAlphabets.Add(npr);
                parserWorker.NextRecord();
            }

            // REC and ORN are single records: at most one of each is taken, and the cursor moves
            // only when one was found.
            REC_RecordingDetail rec = parserWorker.CurrentItem<REC_RecordingDetail>();
            if(rec != null)
            {
                REC_RecordingDetail = rec;
                parserWorker.NextRecord();
            }

            ORN_WorkOrigin orn = parserWorker.CurrentItem<ORN_WorkOrigin>();
            if(orn != null)
            {
                ORN_WorkOrigin = orn;
                parserWorker.NextRecord();
            }

            InstrumentationInformation ini;
            while ((ini = Parser.ParseInstrumentationInformation(parserWorker)) != null)
            {
                InstrumentationInformations.Add(ini);
            }

            InformationForComponents icomp;
            while ((icomp = Parser.ParseInformationForComponent(parserWorker)) != null)
            {
                InformationsForComponents.Add(icomp);
            }

            // ARI is the last step; whatever record is current after this loop is not read by
            // Parse.
            ARI_AdditionalRelatedInformation ari;
            while ((ari = parserWorker.CurrentItem<ARI_AdditionalRelatedInformation>()) != null)
            {
                ARI_AdditionalRelatedInformations.Add(ari);
                parserWorker.NextRecord();
            }
        }
        #endregion
    }
}
