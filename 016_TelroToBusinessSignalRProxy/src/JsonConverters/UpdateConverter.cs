/*
 * Turns JSON for the abstract Update into the subclass named by its ClassName field, so each
 * element of UpdateMessage.Updates becomes its concrete type. It matches the simple class name of
 * any direct or indirect Update subclass in Update's assembly, ignoring case, then creates and
 * populates that type. Writing falls back to the serializer's default handling.
 */
using System;
using System.Linq;
using TelroTo.Business.SignalRProxy.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TelroTo.Business.SignalRProxy.JsonConverters
{
    public class UpdateConverter : JsonConverter
    {
        private readonly Type _baseType = typeof(Update);
        private readonly Type _classNameType = typeof(string);
        private readonly string _classNameTokenName = nameof(Update.ClassName);

        public override bool CanConvert(Type objectType)
        {
            return objectType == _baseType;
        }

        public override bool CanWrite => false;

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var token = JToken.Load(reader);

            // load this first
            var classNameToken = token[_classNameTokenName];
            // The key itself must be spelled ClassName exactly; only its value is compared
            // ignoring case.
            if (classNameToken == null)
            {
                throw new InvalidOperationException($"Unable to parse {objectType}, {_classNameTokenName} was not found.");
            }
            var classNameValue = classNameToken.Value<string>();

            if (string.IsNullOrWhiteSpace(classNameValue))
            {
                throw new InvalidOperationException($"String is null or empty. (Value={classNameValue})");
            }

            // find type among all types
            var realType =
                _baseType.Assembly.GetTypes()
                    .Where(type => type.IsSubclassOf(_baseType))
                    .Where(x => x.Name.Equals(classNameValue, StringComparison.InvariantCultureIgnoreCase))
                    .ToList()
                    .SingleOrDefault() ?? objectType;

            // instanciate derived type
            if (realType != objectType)
            {
                // Example: ClassName installsecuritycenterupdate selects
                // InstallSecurityCenterUpdate. Namespaces play no part, so two subclasses with the
                // same simple name would make SingleOrDefault throw.
                existingValue = serializer.ContractResolver.ResolveContract(realType).DefaultCreator();
            }
            // try default constructor
            else if (objectType.GetConstructors().Any(x => !x.GetParameters().Any()))
            {
                existingValue = Activator.CreateInstance(objectType);
            }
            // try constructor with class name param
            else if (objectType.GetConstructors().Any(x => x.GetParameters().Count(y => y.ParameterType == _classNameType) == 1))
            {
                existingValue = Activator.CreateInstance(objectType, new object[] { classNameValue });
            }

            // An unknown ClassName falls back to abstract Update, which has no public constructor,
            // so this throws unless existingValue was supplied.
            if (existingValue == null)
                throw new InvalidOperationException($"Unable to instanciate object type. (Type={realType})");

            // populate properties
            using (var jsonReader = token.CreateReader())
                serializer.Populate(jsonReader, existingValue);

            // Properties, ClassName included, were filled from a new reader over the already
            // loaded token.
            return existingValue;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotImplementedException();
        }
    }
}
