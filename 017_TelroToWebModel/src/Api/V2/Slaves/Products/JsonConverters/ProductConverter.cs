using System;
using System.Linq;
using System.Reflection;

using TelroTo.Web.Model.Api.V2.Slaves.Products.Attributes;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TelroTo.Web.Model.Api.V2.Slaves.Products.JsonConverters
{
    /// <summary>
    /// Converts an <see cref="Product"/> to/from JSON.
    /// </summary>
    public class ProductConverter : JsonConverter
    {
        private readonly Type _baseType              = typeof(Product);
        private readonly Type _idType                = typeof(Guid);
        private readonly Type _subTypeAttributeType  = typeof(ProductIdAttribute);
        private readonly Type _defaultSubTypeAttributeType  = typeof(DefaultProductIdAttribute);

        /// <summary>
        /// Name of the JSON property whose Guid value picks the concrete product class.
        /// </summary>
        private readonly string _typeTokenName = "Id";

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

            var typeString  = typeJToken.Value<string>();
            var idValue     = Guid.Empty;

            try
            {
                // Both a malformed value and Guid.Empty are reported through the catch below as
                // one error, because the inner throw is caught there as well.
                idValue = Guid.Parse(typeString);

                if (idValue == Guid.Empty)
                {
                    throw new InvalidOperationException($"Invalid {_idType} id. (Value={typeString})");
                }
            }
            catch (Exception)
            {
                throw new InvalidOperationException($"Unable to parse {_idType}. (Value={typeString})");
            }

            // Both candidate lists are lazy queries over this assembly; the default list is only
            // enumerated when no id matches.
            var assembly = _baseType.Assembly;

            // Find product based by Ids
            var matchingType = assembly.GetTypes().Where(type => type.IsSubclassOf(_baseType) && Attribute.IsDefined(type, _defaultSubTypeAttributeType));
            // DefaultProductIdAttribute derives from ProductIdAttribute, so this query also yields
            // the default class; it is kept out only because its Ids are null.
            var matchingTypes = assembly.GetTypes().Where(type => type.IsSubclassOf(_baseType) && Attribute.IsDefined(type, _subTypeAttributeType));

            matchingTypes = matchingTypes
                .Where(x => x.GetCustomAttributes(_subTypeAttributeType)
                .Any(y =>
                {
                    var attributeType = _subTypeAttributeType.GetProperty("Ids")!.GetValue(y) as string[];

                    if (attributeType is null)
                    {
                        return false;
                    }

                    // Guid.ToString gives lower case, so the comparison ignores case to match ids
                    // written in upper case.
                    return attributeType.Any(z => z.ToString().Equals(idValue.ToString(), StringComparison.InvariantCultureIgnoreCase));
                }))
            .ToList();

            //  If we don't find any match, might be cause the update service doesn't know about this product
            //  We'll user a default product, with the basic features
            if (!matchingTypes.Any())
            {
                // With no class matching the id, the class marked DefaultProductId takes its
                // place, so any valid Guid can be read.
                matchingTypes = matchingType;
            }

            // Find type based on Ids
            var matchedType = (matchingTypes.SingleOrDefault()) ?? objectType;

            // If we found a subtype, try to create an instance
            if (matchedType != objectType)
            {
                // A Guid listed on both a class and its subclass gives two matches, and
                // SingleOrDefault then throws.
                existingValue = serializer.ContractResolver.ResolveContract(matchedType).DefaultCreator!();
            }
            // If we can't create an instance, try with default
            else if (objectType.GetConstructors().Any(x => !x.GetParameters().Any()))
            {
                existingValue = Activator.CreateInstance(objectType);
            }
            // If we can't create an instance, try with specific Guid type
            else if (objectType.GetConstructors().Any(x => x.GetParameters().Count(y => y.ParameterType == _idType) == 1))
            {
                existingValue = Activator.CreateInstance(objectType, idValue);
            }

            // If the existing value is null, we couldn't create an instance
            if (existingValue is null)
            {
                throw new InvalidOperationException($"Unable to instanciate object type. (Type={matchedType})");
            }

            // Create a new reader for this JObject, and set all properties to match the existing or newly created object
            using (var jObjectReader = jObject.CreateReader())
            {
                // Populate reads from the buffered JObject, because the load above has already
                // consumed the original reader.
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
