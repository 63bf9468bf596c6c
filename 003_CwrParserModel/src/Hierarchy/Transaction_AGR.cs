using System.Collections.Generic;
using SeldeTo.EDI;
using SeldeTo.EDI.Records;
using SeldeTo.EDI.JSON;
using SeldeTo.EDI.Meta;
using CwrParser.Model.DetailRecords;
using CwrParser.Model.TransactionHeaderRecords;
using CwrParser.Functions;

namespace CwrParser.Model.Hierarchy
{
    /// <summary>
    /// Agreement transaction: an AGR header followed by a sequence of territory groups.
    /// </summary>
    [JsonShort("tAGR")]
    [TransactionType("AGR")]
    public class Transaction_AGR : CwrTransactionBase
    {
        public Transaction_AGR(AGR_Transaction_Record baseRecord, List<TransactionRecordBase> transactionRecords) : base(baseRecord, transactionRecords)
        {
            // Created up front so the property is never null, even for an agreement without
            // territory records.
            Territory_Information = new List<TerritoryInformation>();
        }

        #region //--- Properties -------------------------------------------
        [JsonShort("AGR")]
        public AGR_Transaction_Record AGR_Transaction_Record
        {
            get { return _transactionHeaderRecord as AGR_Transaction_Record; }
        }

        [JsonShort("Tris")]
        public List<TerritoryInformation> Territory_Information { get; private set; }
        #endregion

        //--- cObject memebers ---------------------------------------------
        #region //--- Parse ------------------------------------------------
        public override void Parse()
        {
            // The first CreateTerritoryInformation call is passed true, which handles the first
            // territory differently from the rest.
            BradetroEDIParserWorkerData parserWorker = new BradetroEDIParserWorkerData(new List<BradetroEDIRecordBase>(Records), ValidationResult);
            parserWorker.NextRecord();
            //--- Information for Territory (Tis) ---------------------------------
            TerritoryInformation tis = Parser.CreateTerritoryInformation(true, parserWorker);
            while (tis != null)
            {
                Territory_Information.Add(tis);
                // The cursor already stands on the record after the group; the next group is read
                // with false.
                tis = Parser.CreateTerritoryInformation(false, parserWorker);
            }
        }
        #endregion
    }
}
