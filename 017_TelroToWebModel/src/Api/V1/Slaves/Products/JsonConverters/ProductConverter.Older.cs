/*
 * Reads JSON for Product polymorphically. It loads the object and parses its Type field into a
 * ProductType. It then looks in Product's assembly for a subclass whose ProductTypeAttribute lists
 * that type, creates that subclass or falls back to Product, and fills the instance from the same
 * JSON. CanWrite is false, so writing goes through the serializer's default path.
 */
using System;
using System.Linq;
using System.Reflection;
using TelroTo.Web.Model.Api.V1.Slaves.Products.Attributes;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TelroTo.Web.Model.Api.V1.Slaves.Products.JsonConverters
{
    public class ProductConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            // Only the exact Product type is handled; subclasses requested directly are
            // deserialized without this converter.
            return objectType == _baseType;
        }

        public override bool CanWrite
        {
            get { return false; }
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Buffering the token lets the JSON be read twice: once here for Type, and again
            // through CreateReader to populate the instance.
            var jsonObject = JToken.Load(reader);

            var typeToken = jsonObject[_typeTokenName];
            if (typeToken == null)
            {
                throw new InvalidOperationException(string.Format("Unable to parse {0}, {1} was not found.", objectType, _typeTokenName));
            }
            var typeValue = typeToken.Value<string>();

            ProductType typeEnumValue;
            try
            {
                // Parsing ignores case, and Enum.Parse also takes numeric strings, so "300000"
                // gives SecurityCenter; a bad or null value becomes an InvalidOperationException.
                typeEnumValue = (ProductType)Enum.Parse(_enumType, typeValue, true);
            }
            catch (Exception)
            {
                throw new InvalidOperationException(string.Format("Unable to parse {0}. (Value={1})", _enumType, typeValue));
            }

            // Matches on enum name text. If several subclasses match, SingleOrDefault throws; if
            // none matches, objectType is used.
            var subtype = _baseType.Assembly.GetTypes()
                .Where(type => type.IsSubclassOf(_baseType) && Attribute.IsDefined(type, _subTypeAttributeType))
                .Where(x=> x.GetCustomAttributes(_subTypeAttributeType)
                    .Any(y=>
                    {
                        var types = _subTypeAttributeType.GetProperty("Types").GetValue(y) as ProductType[];
                        if (types==null)
                            return false;
                        return types.Any(z => z.ToString().Equals(typeEnumValue.ToString(), StringComparison.InvariantCultureIgnoreCase));
                    }))
                .ToList().SingleOrDefault() ?? objectType;

            if (subtype != objectType)
            {
                // Builds the subclass through the serializer's contract, so it is created the way
                // Json.NET would create it.
                existingValue = serializer.ContractResolver.ResolveContract(subtype).DefaultCreator();
            }
            else if (objectType.GetConstructors().Any(x => !x.GetParameters().Any()))
            {
                existingValue = Activator.CreateInstance(objectType);
            }
            else if (objectType.GetConstructors().Any(x => x.GetParameters().Count(y => y.ParameterType == _enumType) == 1))
            {
                // Otherwise a constructor that takes a ProductType parameter is given the parsed
                // type.
                existingValue = Activator.CreateInstance(objectType, typeEnumValue);
            }

            // Reached when no branch created an instance and no existing value was passed in.
            if (existingValue == null)
            {
                throw new InvalidOperationException(string.Format("Unable to instanciate object type. (Type={0})", subtype));
            }

            using (var subReader = jsonObject.CreateReader())
            {
                // Fills the created instance from the buffered JSON rather than constructing a new
                // one.
                serializer.Populate(subReader, existingValue);
            }

            return existingValue;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotImplementedException();
        }

        private readonly Type _baseType = typeof (Product);
        private readonly Type _enumType = typeof(ProductType);
        private readonly Type _subTypeAttributeType = typeof(ProductTypeAttribute);

        private readonly string _typeTokenName = "Type";
    }
}
