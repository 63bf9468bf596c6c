/*
 * Supplies a Newtonsoft.Json contract resolver with the same omission rules as
 * JsonSerializationRules: blank strings and empty or null enumerables are left out. It also
 * renames members. A member marked with JsonShortAttribute gets that attribute's short name as its
 * JSON property name.
 */
namespace SeldeTo.EDI.JSON {
    using System;
    using System.Collections;
    using System.Collections.Concurrent;
    using System.Reflection;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Serialization;

    public class JsonShortSerializer : DefaultContractResolver {

        /// <summary>
        /// One shared resolver to put in serializer settings, so every caller applies the same
        /// rules and names.
        /// </summary>
        public static readonly JsonShortSerializer Instance = new JsonShortSerializer();

        protected override JsonProperty CreateProperty( MemberInfo member, MemberSerialization memberSerialization) {
            JsonProperty property = base.CreateProperty( member, memberSerialization );
            // String is checked before IEnumerable because string is itself enumerable and would
            // otherwise get the collection rule.
            if(property.PropertyType == typeof(string)) {
                // Null, empty and whitespace-only strings are omitted, for a property or a field.
                property.ShouldSerialize = instance => !string.IsNullOrWhiteSpace( property.ValueProvider.GetValue( instance ) as string );
            } else if(typeof(IEnumerable).IsAssignableFrom(property.PropertyType)) {
                // Each rule looks up the member by name on the instance's runtime type. It keeps
                // the member only when enumeration yields a first element, and a null value fails
                // the IEnumerable test.
                switch(member.MemberType) {
                    case MemberTypes.Property :
                        property.ShouldSerialize = instance => instance.GetType().GetProperty( member.Name ).GetValue( instance, null ) is IEnumerable enumerable && enumerable.GetEnumerator().MoveNext();
                        break;
                    case MemberTypes.Field :
                        property.ShouldSerialize = instance => instance.GetType().GetField( member.Name ).GetValue( instance ) is IEnumerable enumerable && enumerable.GetEnumerator().MoveNext();
                        break;
                }
            }

            // The rename comes after the ShouldSerialize rules. Those rules read the member itself,
            // so the short name does not affect them.
            var shortAttr = member.GetCustomAttribute<JsonShortAttribute>();
            if(shortAttr != null) property.PropertyName = shortAttr.ShortName;
            return property;
        }//CreateProperty()

    }//JsonShortSerializer

    /// <summary>
    /// Placed on a property or field to set its JSON name; for example, [JsonShort("n")] on a
    /// member Name makes it appear as "n".
    /// </summary>
    public class JsonShortAttribute : Attribute {
        public string ShortName { get; }

        public JsonShortAttribute(string shortName) {
            ShortName = shortName;
        }
    }
}//Namespace SeldeTo.EDI.JSON
