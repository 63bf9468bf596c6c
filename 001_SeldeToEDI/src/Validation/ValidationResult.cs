using System.Collections;
using System.Collections.Generic;
using SeldeTo.EDI.Validation.ValidationMessageTypes;

namespace SeldeTo.EDI.Validation
{
    /// <summary>
    /// The validation messages of one record, transaction or file. It enumerates its messages, so
    /// JSON writes it as a list and leaves it out when empty.
    /// </summary>
    public class ValidationResult : IEnumerable<ValidationMessage>
    {
        private readonly List<ValidationMessage> _items = new List<ValidationMessage>();

        public IEnumerable<ValidationMessage> Items => _items;

        public int Count => _items.Count;

        public void Add(string context, ValidationLevel level, int number, string reason, int line, ValidatedFields validatedFields)
        {
            _items.Add(new ValidationMessage(ValidationMessageTypeProvider.Instance.Get(context, level, number), reason, line, validatedFields ?? new ValidatedFields()));
        }

        /// <summary>
        /// For messages about the file as a whole, which have no line and no field.
        /// </summary>
        public void Add(string context, ValidationLevel level, int number, string reason)
        {
            Add(context, level, number, reason, 0, null);
        }

        public void Add(ValidationMessage validationMessage)
        {
            if (validationMessage != null)
                _items.Add(validationMessage);
        }

        /// <summary>
        /// Takes over the other result's messages (the same instances).
        /// </summary>
        public void Merge(ValidationResult validationResult)
        {
            if (validationResult != null)
                _items.AddRange(validationResult._items);
        }

        public bool Contains(ValidationMessage validationMessage)
        {
            return _items.Contains(validationMessage);
        }

        public IEnumerator<ValidationMessage> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => _items.GetEnumerator();
    }
}
