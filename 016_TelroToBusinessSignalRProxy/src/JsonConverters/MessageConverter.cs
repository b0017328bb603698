/*
 * Turns JSON for the abstract Message into the concrete subclass named by its Id field. ReadJson
 * loads the whole object and reads Id. It then searches Message's own assembly for a subclass
 * whose MessageId attribute equals that Id, ignoring case, creates that subclass and fills it from
 * the same JSON. CanWrite is false, so writing falls back to the serializer's default handling.
 */
using System;
using System.Linq;
using System.Reflection;
using TelroTo.Business.SignalRProxy.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SA=TelroTo.Business.SignalRProxy.Attributes;

namespace TelroTo.Business.SignalRProxy.JsonConverters
{
    public class MessageConverter : JsonConverter
    {
        private readonly Type _baseType = typeof(Message);
        private readonly Type _idType = typeof(string);
        private readonly Type _subTypeAttributeType = typeof(SA.MessageIdAttribute);
        private readonly string _idTokenName = "Id";

        public override bool CanConvert(Type objectType)
        {
            return objectType == _baseType;
        }

        public override bool CanWrite => false;

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var token = JToken.Load(reader);

            // JObject looks up the key by its exact name, so a payload spelled id instead of Id
            // fails this check.
            var idToken = token[_idTokenName];
            if (idToken == null)
            {
                throw new InvalidOperationException($"Unable to parse {objectType}, {_idTokenName} was not found.");
            }
            var idValue = idToken.Value<string>();

            // An Id that is present but empty or whitespace is rejected, just like a missing one.
            if (string.IsNullOrWhiteSpace(idValue))
            {
                throw new InvalidOperationException($"String is null or empty. (Value={idValue})");
            }

            // find type among all types
            var realType = _baseType.Assembly
                                    .GetTypes()
                                    .Where(type => type.IsSubclassOf(_baseType))
                                    .Where(type => Attribute.IsDefined(type, _subTypeAttributeType))
                                    .Where(x => x.GetCustomAttributes(_subTypeAttributeType)
                                        .Any(y =>
                                             {
                                                 // The attribute's Id is read through reflection; if
                                                 // that property cannot be found, the attribute never
                                                 // matches.
                                                 var idProperty = _subTypeAttributeType.GetProperty(nameof(SA.MessageIdAttribute.Id));
                                                 if (idProperty == null)
                                                     return false;

                                                 // Example: JSON Id
                                                 // c3843254-789b-431f-8bb7-fac72821f170 matches
                                                 // SetConfigurationMessage despite its lowercase
                                                 // letters. Two subclasses sharing one Id make
                                                 // SingleOrDefault throw, and no match falls back to
                                                 // objectType.
                                                 return idProperty.GetValue(y).ToString().Equals(idValue.ToString(), StringComparison.OrdinalIgnoreCase);
                                             }))
                                    .ToList()
                                    .SingleOrDefault() ?? objectType;

            // instanciate derived type
            if (realType != objectType)
            {
                // The chosen subclass is created through the serializer's contract resolver, using
                // its default creator.
                existingValue = serializer.ContractResolver.ResolveContract(realType).DefaultCreator();
            }
            // try default constructor
            else if (objectType.GetConstructors().Any(x => !x.GetParameters().Any()))
            {
                existingValue = Activator.CreateInstance(objectType);
            }
            // try constructor with id param
            else if (objectType.GetConstructors().Any(x => x.GetParameters().Count(y => y.ParameterType == _idType) == 1))
            {
                existingValue = Activator.CreateInstance(objectType, new object[] { idValue });
            }

            // The abstract base has no public constructor, so neither fallback applies to it and
            // an unknown Id ends here unless existingValue was already set.
            if (existingValue == null)
                throw new InvalidOperationException($"Unable to instanciate object type. (Type={realType})");

            // populate properties
            using (var jsonReader = token.CreateReader())
                serializer.Populate(jsonReader, existingValue);

            // Properties were filled from a new reader over the loaded token, because JToken.Load
            // consumed the original reader; Id and RequestId come from the JSON too.
            return existingValue;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotImplementedException();
        }
    }
}
