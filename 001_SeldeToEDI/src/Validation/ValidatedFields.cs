using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using SeldeTo.EDI.JSON;
using SeldeTo.EDI.Records;

namespace SeldeTo.EDI.Validation
{
    /// <summary>
    /// The record fields a validation message concerns.
    /// </summary>
    public class ValidatedFields : IEnumerable<ValidatedFieldItem>
    {
        private readonly List<ValidatedFieldItem> _items = new List<ValidatedFieldItem>();

        public IEnumerable<ValidatedFieldItem> Items => _items;

        public int Count => _items.Count;

        /// <summary>
        /// An empty property name stands for the record as a whole.
        /// </summary>
        public void Add(BradetroEDIRecordBase record, string propertyName)
        {
            _items.Add(new ValidatedFieldItem(record, propertyName));
        }

        public static ValidatedFields Create(BradetroEDIRecordBase record, string propertyName,
            BradetroEDIRecordBase record2 = null, string propertyName2 = null,
            BradetroEDIRecordBase record3 = null, string propertyName3 = null)
        {
            var result = new ValidatedFields();
            result.Add(record, propertyName);
            if (record2 != null || propertyName2 != null)
                result.Add(record2, propertyName2);
            if (record3 != null || propertyName3 != null)
                result.Add(record3, propertyName3);
            return result;
        }

        /// <summary>
        /// Marks the share field on every record that is one of the given types or derives from
        /// one of them.
        /// </summary>
        public static ValidatedFields CreateValidatedFieldItemForShare(List<TransactionRecordBase> records, HashSet<Type> types, string shareProperty)
        {
            var result = new ValidatedFields();
            foreach (var record in records)
                if (types.Any(t => t.IsInstanceOfType(record)))
                    result.Add(record, shareProperty);
            return result;
        }

        public static ValidatedFields Merge(ValidatedFields[] validatedFields)
        {
            var result = new ValidatedFields();
            foreach (var fields in validatedFields)
                if (fields != null)
                    result._items.AddRange(fields._items);
            return result;
        }

        public IEnumerator<ValidatedFieldItem> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => _items.GetEnumerator();
    }

    /// <summary>
    /// One field of one record. JSON writes the record's line and the property's name instead of
    /// the objects themselves, which would lead back into the hierarchy.
    /// </summary>
    public class ValidatedFieldItem
    {
        public ValidatedFieldItem(BradetroEDIRecordBase targetRecord, string propertyName)
        {
            TargetRecord = targetRecord;
            if (targetRecord != null && !string.IsNullOrEmpty(propertyName))
                TargetProperty = targetRecord.GetType().GetProperty(propertyName);
        }

        [JsonIgnore]
        public BradetroEDIRecordBase TargetRecord { get; }

        [JsonIgnore]
        public PropertyInfo TargetProperty { get; }

        [JsonShort("lnr")]
        public int? LineNumber => TargetRecord?.LineNumber;

        [JsonShort("fld")]
        public string PropertyName => TargetProperty?.Name;
    }
}
