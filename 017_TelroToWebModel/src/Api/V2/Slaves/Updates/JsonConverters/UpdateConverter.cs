/*
 * Reads a JSON object into the Update subclass whose UpdateTypeAttribute lists its Type value.
 * ReadJson loads the whole object into a JObject, parses Type case-insensitively into UpdateType,
 * picks the one matching subclass from this assembly, instantiates it and then populates it from
 * the buffered JSON. CanWrite is false, so writing uses the serializer's default behaviour.
 */
using System;
using System.Linq;
using System.Reflection;
using TelroTo.Web.Model.Api.V2.Slaves.Updates.Attributes;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TelroTo.Web.Model.Api.V2.Slaves.Updates.JsonConverters
{
    /// <summary>
    /// Converts an <see cref="Update"/> to/from JSON.
    /// </summary>
    public class UpdateConverter : JsonConverter
    {
        /// <summary>
        /// The reflection scan below is limited to this type's own assembly.
        /// </summary>
        private readonly Type _baseType            = typeof(Update);
        private readonly Type _enumType            = typeof(UpdateType);
        /// <summary>
        /// Each concrete subclass lists its supported UpdateType values through this attribute.
        /// </summary>
        private readonly Type _subTypeAttributeType = typeof(UpdateTypeAttribute);

        /// <summary>
        /// The JObject indexer matches keys exactly, so "type" in lowercase counts as missing.
        /// </summary>
        private readonly string _typeTokenName = "Type";

        #region JsonConverter

        /// <inheritdoc/>
        public override bool CanConvert(Type objectType) => objectType == _baseType;

        /// <inheritdoc/>
        public override bool CanWrite => false;

        /// <inheritdoc/>
        public override object? ReadJson(JsonReader reader, Type objectType, object? existingValue, JsonSerializer serializer)
        {
            // Load the JSON for this JObject
            var jObject = JToken.Load(reader);

            // Get JSON type
            var typeJToken = jObject[_typeTokenName];

            if (typeJToken is null)
            {
                throw new InvalidOperationException($"Unable to parse {objectType}, {_typeTokenName} was not found.");
            }

            var typeString    = typeJToken.Value<string>();
            var typeEnumValue = UpdateType.None;

            try
            {
                // With ignoreCase true, "WINDOWS" yields UpdateType.Windows; a JSON null gives a
                // null string, which throws here and is rewrapped below.
                typeEnumValue = (UpdateType) Enum.Parse(_enumType, typeString, true);
            }
            catch (Exception)
            {
                throw new InvalidOperationException($"Unable to parse {_enumType}. (Value={typeString})");
            }

            // Find type based on UpdateType
            var matchingType = _baseType.Assembly.GetTypes()
                                        .Where(type => type.IsSubclassOf(_baseType) && Attribute.IsDefined(type, _subTypeAttributeType))
                                        .Where(x => x.GetCustomAttributes(_subTypeAttributeType)
                                                     .Any(y =>
                                                          {
                                                              // Inherited attributes are included, so a subclass
                                                              // lacking its own attribute shares its parent's list
                                                              // and a duplicate match makes SingleOrDefault throw.
                                                              var attributeType = _subTypeAttributeType.GetProperty("Types")!.GetValue(y) as UpdateType[];

                                                              if (attributeType is null)
                                                              {
                                                                  return false;
                                                              }

                                                              // Both sides are enum names compared without case,
                                                              // so the value Windows selects WindowsUpdate.
                                                              return attributeType.Any(z => z.ToString().Equals(typeEnumValue.ToString(), StringComparison.InvariantCultureIgnoreCase));
                                                          }))
                                        .ToList()
                                        .SingleOrDefault() ?? objectType;

            // If we found a subtype, try to create an instance
            if (matchingType != objectType)
            {
                // The matched class needs a constructor usable without arguments, or
                // DefaultCreator is not set.
                existingValue = serializer.ContractResolver.ResolveContract(matchingType)
                                          .DefaultCreator!();
            }
            // If we can't create an instance, try with default
            else if (objectType.GetConstructors().Any(x => !x.GetParameters().Any()))
            {
                // Because Update is abstract, its implicit constructor is not public and neither
                // fallback applies, leaving existingValue as the caller passed it.
                existingValue = Activator.CreateInstance(objectType);
            }
            // If we can't create an instance, try with UpdateType type
            else if (objectType.GetConstructors().Any(x => x.GetParameters().Count(y => y.ParameterType == _enumType) == 1))
            {
                existingValue = Activator.CreateInstance(objectType, typeEnumValue);
            }

            // If the existing value is null, we couldn't create an instance
            if (existingValue is null)
            {
                // With no match and no caller instance, an unrecognised Type value ends here.
                throw new InvalidOperationException($"Unable to instanciate object type. (Type={matchingType})");
            }

            // Create a new reader for this JObject, and set all properties to match the existing or newly created object
            using (var jObjectReader = jObject.CreateReader())
            {
                // Load already consumed the original reader, so a new reader over the JObject
                // feeds Populate, which also sets Type.
                serializer.Populate(jObjectReader, existingValue);
            }

            return existingValue;
        }

        /// <inheritdoc/>
        public override void WriteJson(JsonWriter writer, object? value, JsonSerializer serializer)
        {
            // Not reached through the serializer, since CanWrite is false.
            throw new NotSupportedException();
        }

        #endregion
    }
}
