/*
 * Supplies a Newtonsoft.Json contract resolver that omits two kinds of member, so written JSON
 * carries only members with content: string members holding null, empty or whitespace-only text,
 * and enumerable members that are null or yield no element.
 */
namespace SeldeTo.EDI.JSON {
    using System.Collections;
    using System.Collections.Generic;
    using System.Reflection;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Serialization;

    public class JsonSerializationRules : DefaultContractResolver {

        /// <summary>
        /// One shared resolver to put in serializer settings, so every caller applies the same
        /// rules.
        /// </summary>
        public static readonly JsonSerializationRules Instance = new JsonSerializationRules();

        protected override JsonProperty CreateProperty( MemberInfo member, MemberSerialization memberSerialization) {
            JsonProperty property = base.CreateProperty( member, memberSerialization );
            // String is tested first because string also implements IEnumerable and would
            // otherwise get the collection rule.
            if(property.PropertyType == typeof(string)) {
                // Null, empty and whitespace-only strings are omitted. The value is read through
                // the member's value provider at every write, for a property or a field alike.
                property.ShouldSerialize = instance => !string.IsNullOrWhiteSpace( property.ValueProvider.GetValue( instance ) as string );
            } else if(typeof(IEnumerable).IsAssignableFrom(property.PropertyType)) {
                // The value is found by member name on the instance's runtime type, and one
                // successful MoveNext keeps the member. A null value fails the IEnumerable test
                // and is omitted. Member kinds other than property and field keep the default
                // rule.
                switch(member.MemberType) {
                    case MemberTypes.Property :
                        property.ShouldSerialize = instance => instance.GetType().GetProperty( member.Name ).GetValue( instance, null ) is IEnumerable enumerable && enumerable.GetEnumerator().MoveNext();
                        break;
                    case MemberTypes.Field :
                        property.ShouldSerialize = instance => instance.GetType().GetField( member.Name ).GetValue( instance ) is IEnumerable enumerable && enumerable.GetEnumerator().MoveNext();
                        break;
                }
            }
            return property;
        }//CreateProperty()

    }//JsonSerializationRules
}//Namespace SeldeTo.EDI.JSON
