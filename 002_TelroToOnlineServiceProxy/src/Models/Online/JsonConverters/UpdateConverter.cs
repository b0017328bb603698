/*
 * Reads a JSON update object into the concrete Update subclass chosen by its Type field. ReadJson
 * buffers the object and parses Type into UpdateType ignoring case. It then finds the single class
 * in Update's assembly whose UpdateTypeAttribute lists that value, creates it, and fills it from
 * the same JSON. Writing is left to default serialization.
 */
using TelroTo.OnlineServiceProxy.Models.Online.Attributes;
using TelroTo.OnlineServiceProxy.Models.Online.Updates;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Reflection;

namespace TelroTo.OnlineServiceProxy.Models.Online.JsonConverters
{
    public class UpdateConverter : JsonConverter
    {
        private readonly Type _baseType = typeof(Update);
        private readonly Type _enumType = typeof(UpdateType);
        private readonly Type _subTypeAttributeType = typeof(UpdateTypeAttribute);
        private readonly string _typeTokenName = "Type";

        public override bool CanConvert(Type objectType)
        {
            // Only the exact base type is claimed, so naming a subclass directly doesn't route it
            // here.
            return objectType == _baseType;
        }

        public override bool CanWrite => false;

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // The whole object is buffered so it can be read twice: once for Type, then again to
            // populate.
            var jObject = JToken.Load(reader);
            var typeToken = jObject[_typeTokenName];

            if (typeToken == null)
            {
                throw new InvalidOperationException($"Unable to parse {objectType}, {_typeTokenName} was not found.");
            }

            // A JSON null Type yields a null string here; Enum.Parse then throws, which is
            // reported below.
            var typeStringValue = typeToken.Value<string>();
            UpdateType typeEnumValue;

            try
            {
                // For example, "windows" parses to UpdateType.Windows.
                typeEnumValue = (UpdateType)Enum.Parse(_enumType, typeStringValue, true);
            }
            catch (Exception)
            {
                throw new InvalidOperationException($"Unable to parse {_enumType}. (Value={typeStringValue})");
            }

            var resolvedType = _baseType
                .Assembly
                .GetTypes()
                .Where(type => type.IsSubclassOf(_baseType) && Attribute.IsDefined(type, _subTypeAttributeType))
                .Where(x => x.GetCustomAttributes(_subTypeAttributeType).Any(y =>
                {
                    var types = _subTypeAttributeType.GetProperty(nameof(UpdateTypeAttribute.Types)).GetValue(y) as UpdateType[];
                    // Enum values are compared by name ignoring case, so any listed value that
                    // matches counts.
                    return types?.Any(z => z.ToString().Equals(typeEnumValue.ToString(), StringComparison.InvariantCultureIgnoreCase)) ?? false;
                }))
                .ToList()
                .SingleOrDefault() ?? objectType;

            if (resolvedType != objectType) 
            {
                // Use the resolved type to instantiate the object.
                existingValue = serializer.ContractResolver.ResolveContract(resolvedType).DefaultCreator();
            }
            else if (objectType.GetConstructors().Any(x => !x.GetParameters().Any())) 
            {
                // No special parameter to instantiate the object.
                existingValue = Activator.CreateInstance(objectType);
            }
            else if (objectType.GetConstructors().Any(x => x.GetParameters().Count(y => y.ParameterType == _enumType) == 1))
            {
                // Otherwise, a constructor that takes an UpdateType receives the parsed value.
                existingValue = Activator.CreateInstance(objectType, typeEnumValue);
            }

            if (existingValue == null)
            {
                // Reached when no branch built an instance and no existing value was passed in, as
                // with the abstract Update, whose implicit constructor isn't public.
                throw new InvalidOperationException($"Unable to instanciate object type. (Type={resolvedType})");
            }

            // Populate the object with the original json contents.
            using (var jObjectReader = jObject.CreateReader())
            {
                // Fills every matching property, Type included, from the buffered JSON.
                serializer.Populate(jObjectReader, existingValue);
            }
            
            return existingValue;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // Not called by Json.NET, because CanWrite is false.
            throw new NotSupportedException();
        }
    }
}
