using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using SeldeTo.EDI.JSON;
using SeldeTo.EDI.Meta;

namespace SeldeTo.EDI.Validation.ValidationMessageTypes
{
    /// <summary>
    /// One validation rule: its context (record type or area) and number. There is one instance
    /// per id, handed out by ValidationMessageTypeProvider.
    /// </summary>
    public class ValidationMessageType
    {
        internal ValidationMessageType(string context, ValidationLevel level, int rule)
        {
            Context = context;
            Rule = rule;
            Id = CreateId(context, rule);
            SetLevel(level);
        }

        [JsonShort("id")]
        public string Id { get; }

        [JsonShort("ctx")]
        public string Context { get; }

        [JsonShort("lvl")]
        public ValidationLevel ValidationLevel { get; private set; }

        [JsonShort("rul")]
        public int Rule { get; }

        [JsonShort("rjl")]
        public RejectionLevel RejectionLevel { get; private set; }

        [JsonShort("dsc")]
        public string Description { get; private set; }

        /// <summary>
        /// Sets the level and what follows from it; a type first made from a bare id (level None)
        /// gets the level of the rule once the rule reports it.
        /// </summary>
        internal void SetLevel(ValidationLevel level)
        {
            ValidationLevel = level;
            RejectionLevel = ToRejectionLevel(level);
            var levelText = typeof(ValidationLevel).GetField(level.ToString())?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? level.ToString();
            Description = Context + " rule " + Rule + " (" + levelText + ")";
        }

        internal static string CreateId(string context, int rule)
        {
            return context + "-" + rule;
        }

        private static RejectionLevel ToRejectionLevel(ValidationLevel level)
        {
            switch (level)
            {
                case ValidationLevel.File:
                case ValidationLevel.Structural:
                    return RejectionLevel.File;
                case ValidationLevel.Transaction:
                case ValidationLevel.HIERARCHY:
                case ValidationLevel.COMPLETELY:
                case ValidationLevel.Exceptional:
                    return RejectionLevel.Transaction;
                case ValidationLevel.Record:
                case ValidationLevel.Rejection:
                case ValidationLevel.Semantical:
                case ValidationLevel.Error:
                    return RejectionLevel.Record;
                default:
                    return RejectionLevel.Field;
            }
        }

        public override string ToString()
        {
            return Id;
        }
    }

    /// <summary>
    /// Hands out the single ValidationMessageType of each id; a type is known once a rule or a
    /// filter preset has used it.
    /// </summary>
    public class ValidationMessageTypeProvider
    {
        public static ValidationMessageTypeProvider Instance { get; } = new ValidationMessageTypeProvider();

        private readonly Dictionary<string, ValidationMessageType> _types = new Dictionary<string, ValidationMessageType>();

        private ValidationMessageTypeProvider() { }

        public IEnumerable<ValidationMessageType> AllValidationMessageTypes
        {
            get { lock (_types) return _types.Values.OrderBy(t => t.Context).ThenBy(t => t.Rule).ToList(); }
        }

        /// <summary>
        /// An id that no rule has used yet in this run (a filter preset's, say) gets its type now,
        /// from the context and rule number it is made of; null for an id of another form.
        /// </summary>
        public ValidationMessageType GetById(string id)
        {
            lock (_types)
            {
                if (_types.TryGetValue(id ?? string.Empty, out var type))
                    return type;
                var cut = id?.LastIndexOf('-') ?? -1;
                if (cut > 0 && int.TryParse(id.Substring(cut + 1), out var rule))
                    return Get(id.Substring(0, cut), ValidationLevel.None, rule);
                return null;
            }
        }

        internal ValidationMessageType Get(string context, ValidationLevel level, int rule)
        {
            lock (_types)
            {
                var id = ValidationMessageType.CreateId(context, rule);
                if (!_types.TryGetValue(id, out var type))
                {
                    type = new ValidationMessageType(context, level, rule);
                    _types.Add(id, type);
                }
                else if (type.ValidationLevel == ValidationLevel.None && level != ValidationLevel.None)
                    type.SetLevel(level);
                return type;
            }
        }
    }
}
