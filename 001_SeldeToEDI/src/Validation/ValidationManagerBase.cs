using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DevFsFunctions.Logging;
using SeldeTo.EDI.Hierarchy;
using SeldeTo.EDI.Meta;
using SeldeTo.EDI.Records;

namespace SeldeTo.EDI.Validation
{
    /// <summary>
    /// Runs the validation of a parsed file: the implementation's preparation, then every record's
    /// own rules and the checks its attributes describe, then the implementation's rules for the
    /// whole file. The records find their place in the hierarchy through GetParent.
    /// </summary>
    public abstract class ValidationManagerBase
    {
        public const string AttributeContext = "Field";
        public const int MandatoryRule = 1;
        public const int FormatRule = 2;
        public const int LookupRule = 3;

        private Dictionary<object, object> _parents = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        private readonly BradetroEDIRecordAttributeCache _attributeCache = new BradetroEDIRecordAttributeCache();

        /// <summary>
        /// The log of the result being validated, so what the rules report shows in its log.
        /// </summary>
        public Log Log { get; private set; } = new Log();

        protected abstract void InitImplementationSpecific(BradetroEDIParserResult result);

        protected abstract void ImplementationSpecificRules(BradetroEDIParserResult result);

        public void Validate(BradetroEDIParserResult result)
        {
            Log = result.Log;
            CreateParentMap(result.Hierarchy);

            InitImplementationSpecific(result);

            foreach (var record in GetRecords(result.Hierarchy))
            {
                record.FieldLevelValidation(this);
                ValidateAttributes(record);
            }

            ImplementationSpecificRules(result);
        }

        /// <summary>
        /// The object holding the given one in the hierarchy: a record's information object or
        /// transaction, a transaction's group, a group's transmission. Null for the transmission
        /// and for anything outside the hierarchy.
        /// </summary>
        public object GetParent(object child)
        {
            if (child != null && _parents.TryGetValue(child, out var parent))
                return parent;
            return null;
        }

        public TransactionBase GetTransaction(TransactionRecordBase record)
        {
            object parent = GetParent(record);
            while (parent != null && !(parent is TransactionBase))
                parent = GetParent(parent);
            return parent as TransactionBase;
        }

        /// <summary>
        /// The records read from the file in file order: HDR, per group GRH, the records of its
        /// transactions and GRT, then TRL. Envelope records the file lacked are left out.
        /// </summary>
        private static IEnumerable<BradetroEDIRecordBase> GetRecords(Transmission transmission)
        {
            var records = new List<BradetroEDIRecordBase> { transmission.Header };
            foreach (var group in transmission.Groups)
            {
                records.Add(group.Header);
                foreach (var transaction in group.Transactions)
                    records.AddRange(transaction.Records);
                records.Add(group.Trailer);
            }
            records.Add(transmission.Trailer);
            return records.Where(r => r?.RawData != null);
        }

        /// <summary>
        /// Walks the hierarchy from the transmission down through its properties, leaving out those
        /// marked [SkipOnRecursion]; each object gets the first object found holding it. Records
        /// that no property holds belong to the innermost transaction that lists them.
        /// </summary>
        private void CreateParentMap(Transmission transmission)
        {
            _parents = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var transactions = new List<TransactionBase>();
            var toVisit = new Queue<object>();
            toVisit.Enqueue(transmission);

            while (toVisit.Count > 0)
            {
                var node = toVisit.Dequeue();
                if (node is TransactionBase transaction)
                    transactions.Add(transaction);

                foreach (var pi in node.GetType().GetProperties())
                {
                    if (pi.GetIndexParameters().Length > 0 || pi.PropertyType == typeof(string) || pi.PropertyType.IsValueType
                        || pi.GetCustomAttribute<SkipOnRecursionAttribute>() != null)
                        continue;

                    var value = pi.GetValue(node);
                    var children = value is IEnumerable enumerable ? enumerable.Cast<object>() : new[] { value };
                    foreach (var child in children)
                    {
                        if (IsHierarchyObject(child) && child != transmission && !_parents.ContainsKey(child))
                        {
                            _parents.Add(child, node);
                            toVisit.Enqueue(child);
                        }
                    }
                }
            }

            for (int i = transactions.Count - 1; i >= 0; i--)
                foreach (var record in transactions[i].Records)
                    if (!_parents.ContainsKey(record))
                        _parents.Add(record, transactions[i]);
        }

        private static bool IsHierarchyObject(object value)
        {
            if (value == null || value is string || value is Log || value is ValidationResult || value is ValidationMessage || value is ValidatedFields)
                return false;
            var type = value.GetType();
            return !type.IsValueType && type.Assembly != typeof(object).Assembly;
        }

        /// <summary>
        /// The checks the field attributes describe: a [Mandatory] field must not be blank, a
        /// non-blank field must fit its [DataType] format, and a lookup field must hold a value of
        /// the BradetroCodes table its [DataType] names.
        /// </summary>
        private void ValidateAttributes(BradetroEDIRecordBase record)
        {
            foreach (var field in _attributeCache.GetCache4Type(record.GetType()))
            {
                var value = field.Key.GetValue(record) as string;
                var name = field.Key.Name;
                if (string.IsNullOrWhiteSpace(value))
                {
                    if (field.Value.Mandatory != null)
                        record.ValidationResult.Add(AttributeContext, ValidationLevel.Field, MandatoryRule, "The mandatory field [" + name + "] is empty.", record.LineNumber, ValidatedFields.Create(record, name));
                    continue;
                }

                var dataType = field.Value.DataType;
                if (dataType == null)
                    continue;

                if (!FitsFormat(dataType.Format, value))
                    record.ValidationResult.Add(AttributeContext, ValidationLevel.Field, FormatRule, "The value [" + value + "] of field [" + name + "] does not fit the format [" + dataType.Format + "].", record.LineNumber, ValidatedFields.Create(record, name));
                else if (!string.IsNullOrWhiteSpace(dataType.LookupTableName)
                    && BradetroCodes.Instance.GetInformationByCode(dataType.LookupTableName, value, Log) == null)
                    record.ValidationResult.Add(AttributeContext, ValidationLevel.Field, LookupRule, "The value [" + value + "] of field [" + name + "] is not in the table [" + dataType.LookupTableName + "].", record.LineNumber, ValidatedFields.Create(record, name));
            }
        }

        private static bool FitsFormat(DataTypEnumeration format, string value)
        {
            switch (format)
            {
                case DataTypEnumeration.Numeric:
                    return value.All(char.IsDigit);
                case DataTypEnumeration.Date:
                    return value.All(c => c == '0') || (value.Length == 8 && BradetroEDIParserManager.ParseDateString(value) != null);
                case DataTypEnumeration.Boolean:
                    return value == "Y" || value == "N" || value == "U";
                case DataTypEnumeration.Flag:
                    return value == "Y" || value == "N";
                case DataTypEnumeration.TimeOrDuration:
                    return (value.Length == 6 || value.Length == 9) && value.All(char.IsDigit)
                        && int.Parse(value.Substring(value.Length - 4, 2)) < 60 && int.Parse(value.Substring(value.Length - 2)) < 60;
                default:
                    return true;
            }
        }
    }
}
