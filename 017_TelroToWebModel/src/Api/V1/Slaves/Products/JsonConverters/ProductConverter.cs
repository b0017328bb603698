using System;
using System.Linq;
using System.Reflection;

using TelroTo.Web.Model.Api.V1.Slaves.Products.Attributes;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TelroTo.Web.Model.Api.V1.Slaves.Products.JsonConverters
{
    /// <summary>
    /// Converts an <see cref="Product"/> to/from JSON.
    /// </summary>
    public class ProductConverter : JsonConverter
    {
        private readonly Type _baseType              = typeof(Product);
        private readonly Type _enumType              = typeof(ProductType);
        private readonly Type _subTypeAttributeType  = typeof(ProductTypeAttribute);

        /// <summary>
        /// Name of the JSON property whose ProductType value picks the concrete product class.
        /// </summary>
        private readonly string _typeTokenName = "Type";

        #region JsonConverter

        /// <inheritdoc />
        public override bool CanConvert(Type objectType) => objectType == _baseType;

        /// <inheritdoc />
        public override bool CanWrite => false;

        /// <inheritdoc />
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
            var typeEnumValue = ProductType.None;

            try
            {
                // The parse ignores case; a name missing from ProductType is rethrown below as
                // InvalidOperationException.
                typeEnumValue = (ProductType)Enum.Parse(_enumType, typeString, true);
            }
            catch (Exception)
            {
                throw new InvalidOperationException($"Unable to parse {_enumType}. (Value={typeString})");
            }

            var assembly = _baseType.Assembly;
            // Find Product type based on ProductType
            var matchingType = assembly.GetTypes().Where(type => type.IsSubclassOf(_baseType) && Attribute.IsDefined(type, _subTypeAttributeType)).ToList()
                .Where(x => x.GetCustomAttributes(_subTypeAttributeType).Any(y =>
                            {
                                // A null Types makes the class match nothing.
                                var attributeType = _subTypeAttributeType.GetProperty("Types")?.GetValue(y) as ProductType[];

                                if (attributeType is null)
                                {
                                    return false;
                                }

                                // ProductType.None selects UnknownProduct, which lists None, so a
                                // product typed None can still be built.
                                return attributeType.Any(z => z.ToString().Equals(typeEnumValue.ToString(), StringComparison.InvariantCultureIgnoreCase));
                            }))
                .ToList()
                .SingleOrDefault() ?? objectType;

            // If we found a subtype, try to create an instance
            if (matchingType != objectType) {
                // Any type mapped by two classes makes SingleOrDefault above throw instead of
                // choosing one.
                existingValue = serializer.ContractResolver.ResolveContract(matchingType)
                                          .DefaultCreator!();
            }
            // If we can't create an instance, try with default
            else if (objectType.GetConstructors().Any(x => !x.GetParameters().Any()))
            {
                // Product is abstract, so an unmatched type ends at the throw below.
                existingValue = Activator.CreateInstance(objectType);
            }
            // If we can't create an instance, try with specific product type
            else if (objectType.GetConstructors().Any(x => x.GetParameters().Count(y => y.ParameterType == _enumType) == 1))
            {
                existingValue = Activator.CreateInstance(objectType, typeEnumValue);
            }

            // If the existing value is null, we couldn't create an instance
            if (existingValue is null)
            {
                throw new InvalidOperationException($"Unable to instanciate object type. (Type={matchingType})");
            }

            // Create a new reader for this JObject, and set all properties to match the existing or newly created object
            using (var jObjectReader = jObject.CreateReader())
            {
                // Populate fills the instance from the buffered JObject, because the load above
                // has already consumed the original reader.
                serializer.Populate(jObjectReader, existingValue);
            }

            return existingValue;
        }

        /// <inheritdoc />
        public override void WriteJson(JsonWriter writer, object? value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        #endregion

    }
}
