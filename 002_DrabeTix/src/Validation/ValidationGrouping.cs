using SeldeTo.EDI.Meta;
using SeldeTo.EDI.Validation;
using SeldeTo.EDI.Validation.ValidationMessageTypes;
using System.Collections.Generic;

namespace DrabeTix.Validation
{
    /// <summary>
    /// The validation messages of one ValidationMessageType. Uses no WPF type, so it can be used
    /// without the views.
    /// </summary>
    public class ValidationGrouping
    {
        private ValidationGrouping(ValidationMessageType validationMessageType)
        {
            ValidationMessageType = validationMessageType;
        }

        /// <summary>
        /// A group of the message's type holding that message.
        /// </summary>
        public static ValidationGrouping Create(ValidationMessage validationMessage)
        {
            var grouping = new ValidationGrouping(validationMessage.ValidationMessageType);
            grouping.ValidationMessages.Add(validationMessage);
            return grouping;
        }

        /// <summary>
        /// An empty group of the given type.
        /// </summary>
        public static ValidationGrouping Create(ValidationMessageType validationMessageType)
        {
            return new ValidationGrouping(validationMessageType);
        }

        public ValidationMessageType ValidationMessageType { get; }

        public List<ValidationMessage> ValidationMessages { get; } = new List<ValidationMessage>();

        /// <summary>
        /// The number of messages in the group.
        /// </summary>
        public int Count => ValidationMessages.Count;

        /// <summary>
        /// The rejection level of the group's message type.
        /// </summary>
        public RejectionLevel RejectionLevel => ValidationMessageType.RejectionLevel;

        /// <summary>
        /// False when the filter hides the group.
        /// </summary>
        public bool IsVisible { get; set; } = true;
    }
}
