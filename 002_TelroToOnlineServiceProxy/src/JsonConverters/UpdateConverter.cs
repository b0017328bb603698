/*
 * Deserializes JSON into the matching Update subclass. ReadJson buffers the object and parses its
 * "Type" property as an UpdateType. It then looks in Update's assembly for a subclass whose
 * UpdateTypeAttribute lists that value, falling back to the requested type when none does. Finally
 * it creates the instance and populates it from the buffered JSON. Writing is left to the default
 * serializer.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TelroTo.OnlineServiceProxy.Models.Updates;
using System.Reflection;

namespace TelroTo.OnlineServiceProxy.JsonConverters
{
    // http://www.newtonsoft.com/json/help/html/CustomJsonConverter.htm
    // https://stackoverflow.com/questions/36445553/deserializing-derived-class-with-static-type/36445592#36445592
    public class UpdateConverter : JsonConverter
    {
        private readonly Type _baseType = typeof(Update);
        private readonly Type _enumType = typeof(UpdateType);
        private readonly Type _subTypeAttributeType = typeof(Attributes.UpdateTypeAttribute);
        private readonly string _typeTokenName = "Type";

        public override bool CanConvert(Type objectType)
        {
            // Matches only Update itself, so populating a resolved subclass does not re-enter this
            // converter.
            return objectType == this._baseType;
        }

        public override bool CanWrite
        {
            // Returning false makes the serializer write Update objects normally, so WriteJson is
            // not called.
            get { return false; }
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Loading consumes the reader, so the buffered token is used twice: once to read Type
            // and once to populate.
            var updateTypeToErase = JToken.Load(reader);

            var jToken = updateTypeToErase[this._typeTokenName];
            if (jToken == null)
            {
                throw new InvalidOperationException(string.Format("Unable to parse {0}, {1} was not found.", objectType, this._typeTokenName));
            }

            var value = jToken.Value<string>();

            var typeEnumValue = default(UpdateType);
            try
            {
                // Parsing ignores case and also accepts numeric text, so "securitycentercu" and
                // "300001" both give SecurityCenterCu; "5" parses but matches no subclass.
                typeEnumValue = (UpdateType)Enum.Parse(this._enumType, value, true);
            }
            catch (Exception)
            {
                throw new InvalidOperationException(string.Format("Unable to parse {0}. (Value={1})", this._enumType, value));
            }

            // Each UpdateType may be listed by at most one tagged subclass, because
            // SingleOrDefault throws when two match.
            var subType = this._baseType.Assembly.GetTypes()
                .Where(type => type.IsSubclassOf(this._baseType) && Attribute.IsDefined(type, this._subTypeAttributeType))
                .Where(x => x.GetCustomAttributes(this._subTypeAttributeType).Any(y =>
                {
                    // An attribute whose Types was never set yields null and matches nothing.
                    var types = this._subTypeAttributeType.GetProperty("Types").GetValue(y) as UpdateType[];
                    if (types == null)
                        return false;

                    return types.Any(z => z.ToString().Equals(typeEnumValue.ToString(), StringComparison.InvariantCultureIgnoreCase));
                }))
                .SingleOrDefault() ?? objectType;

            // A found subclass is built by the contract resolver; otherwise a parameterless
            // constructor is tried, then one taking an UpdateType, which receives the parsed
            // value.
            if (subType != objectType)
            {
                existingValue = serializer.ContractResolver.ResolveContract(subType).DefaultCreator();
            }
            else
            {
                if (objectType.GetConstructors().Count(x => x.GetParameters().Length == 0) > 0)
                {
                    existingValue = Activator.CreateInstance(objectType);
                }
                else if (objectType.GetConstructors().Count(x => x.GetParameters().Count(y => y.ParameterType == this._enumType) == 1) > 0)
                {
                    existingValue = Activator.CreateInstance(objectType, typeEnumValue);
                }
            }

            // If no constructor fit, existingValue still holds whatever the caller passed in.
            if (existingValue == null)
            {
                throw new InvalidOperationException(string.Format("Unable to instanciate object type. (Type={0})", subType));
            }

            using (var jtokenReader = updateTypeToErase.CreateReader())
            {
                serializer.Populate(jtokenReader, existingValue);
            }

            return existingValue;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotImplementedException();
        }
    }
}
