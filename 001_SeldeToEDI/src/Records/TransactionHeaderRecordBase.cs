/*
 * Adds nothing to TransactionRecordBase: both constructors pass their arguments on unchanged,
 * which gives transaction header records a common base type.
 */
using SeldeTo.EDI.JSON;
using SeldeTo.EDI.Meta;
using SeldeTo.EDI.Validation;

namespace SeldeTo.EDI.Records
{
    public abstract class TransactionHeaderRecordBase : TransactionRecordBase
    {
        public TransactionHeaderRecordBase(string recordType)
            : base(recordType)
        {
        }

        public TransactionHeaderRecordBase(string recordType, string line, int lineNumber, BradetroEDIParserResult parserResultItem, BradetroEDIRecordAttributeCache cache)
            : base(recordType, line, lineNumber, parserResultItem, cache)
        {
        }
    }
}
