/*
 * Binds a Web API action parameter from a query string by reflection, filling the target model's
 * public properties. BindModel takes the query from an XGETQUERY header when one is present,
 * otherwise from the URI, and parses it into name/value pairs. Scalar properties read the value
 * with their own name. Collection properties gather every key that begins with their name and
 * become either a list of simple values or a list of objects built from keys shaped like
 * name[0][Field]. Any exception is recorded as an "Invalid query" model error and binding fails.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Http.Controllers;
using System.Web.Http.ModelBinding;
using Lantedor.Diagnostics.Logging;

namespace TelroTo.WebApi.ModelBinders
{
    public class QueryStringModelBinder : IModelBinder
    {
        private readonly ILogger _logger;

        public QueryStringModelBinder()
        {
            // Falling back to the null logger means _logger always has an instance when the catch
            // block logs.
            _logger = GlobalLogManager.CreateInstanceLogger(this) ?? GlobalLogManager.NullLogger;
        }

        public bool BindModel(HttpActionContext actionContext, ModelBindingContext bindingContext)
        {
            try
            {
                string query = GetQuery(actionContext.Request);

                if (string.IsNullOrEmpty(query))
                {
                    // An empty query still binds successfully, to a default-constructed model. The
                    // type needs a public parameterless constructor, otherwise the catch reports
                    // an invalid query.
                    object emptyModel = Activator.CreateInstance(bindingContext.ModelType);
                    bindingContext.Model = emptyModel;
                    return true;
                }

                // The URI query keeps its leading '?', which HttpUtility.ParseQueryString strips
                // before splitting the pairs.
                object model = GetModelFromQueryString(HttpUtility.ParseQueryString(query), bindingContext.ModelType);

                if (model != null)
                {
                    bindingContext.Model = model;
                    return true;
                }
                bindingContext.ModelState.AddModelError(bindingContext.ModelName, "Invalid query");
                return false;
            }
            catch (Exception ex)
            {
                // Conversion errors from deep inside the reflection helpers all end up here as one
                // generic model error plus a warning log.
                bindingContext.ModelState.AddModelError(bindingContext.ModelName, "Invalid query");
                _logger.TraceWarning(ex, $"Failed to bind type: {bindingContext.ModelType}");
                return false;
            }
        }

        public static string GetQuery(HttpRequestMessage request)
        {
            // The header takes precedence over the URI, and only its first value is used.
            if (request.Headers.Contains("XGETQUERY")) { return request.Headers.GetValues("XGETQUERY").FirstOrDefault(); }
            return request.RequestUri.Query;
        }

        private static object GetModelFromQueryString(NameValueCollection queryStringValues, Type objectType)
        {
            var genericObject = Activator.CreateInstance(objectType);
            var properties = objectType.GetProperties();
            var keys = queryStringValues.AllKeys;
            foreach (var property in properties)
            {
                var name = property.Name;
                // String implements IEnumerable, so it is excluded here to keep string properties
                // on the scalar path.
                if (typeof(IEnumerable).IsAssignableFrom(property.PropertyType) && property.PropertyType != typeof(string)) // Collection
                {

                    var dictionary = new Dictionary<string, string>();
                    // Keys are matched by a case-insensitive prefix, so property "Items" collects
                    // both "items" and "Items[0][Name]". Null keys, which come from pairs without
                    // '=', are skipped.
                    foreach (var key in keys.Where(key => key != null && key.StartsWith(name, StringComparison.OrdinalIgnoreCase)))
                    {
                        dictionary.Add(key, queryStringValues[key]);
                    }

                    // Get the generic type of the array. i.e: for the type "Person[]", this should return "Person"
                    var collectionContentType = property.PropertyType.GenericTypeArguments.FirstOrDefault()
                        ?? property.PropertyType.GetElementType();
                    SetCollectionProperty(genericObject, property, collectionContentType, dictionary);
                }
                else
                {
                    // The NameValueCollection indexer joins repeated keys with commas, so
                    // "a=1&a=2" reaches an int property as "1,2" and its conversion fails.
                    var value = queryStringValues[name];
                    SetProperty(genericObject, property, value);
                }
            }

            return genericObject;
        }

        private static void SetProperty(object model, PropertyInfo propertyInfo, string propertyValue)
        {
            // A missing or empty value leaves the property at whatever the constructor set.
            if (propertyInfo == null || string.IsNullOrEmpty(propertyValue))
                return;

            // The conversion uses the invariant culture, so "1.5" parses as 1.5 for a double
            // whatever the server's culture.
            var convertedValue = Parse(propertyInfo.PropertyType, propertyValue);
            propertyInfo.SetValue(model, convertedValue);
        }

        private static void SetCollectionProperty(object model, PropertyInfo propertyInfo, Type collectionContentType, Dictionary<string, string> propertyValues)
        {
            if (propertyInfo == null || propertyValues == null || collectionContentType == null) return;

            // If this is not a base type, is a custom object such as Persons
            if (collectionContentType.IsClass && collectionContentType != typeof(string))
            {
                SetObjectCollectionProperties(model, propertyInfo, collectionContentType, propertyValues);
            }
            else // Base type
            {
                // Only the first collected value is used. With no matching keys, FirstOrDefault
                // gives a null Value and the property stays unset.
                var listItem = propertyValues.FirstOrDefault().Value;
                SetCollectionBaseTypeProperty(model, propertyInfo, collectionContentType, listItem);
            }
        }

        private static void SetObjectCollectionProperties(object model, PropertyInfo propertyInfo, Type objectType, Dictionary<string, string> propertyValues)
        {
            if (propertyInfo == null || propertyValues == null) return;

            // Keys are grouped by index, e.g. "people[0][Name]" and "people[0][Age]" fall under
            // "0", while "people[1][Name]" falls under "1".
            var keysPerObject = GetKeysPerObject(propertyValues);
            var modelProperties = objectType.GetProperties();
            var objectList = new List<object>();
            foreach (var keyPerObject in keysPerObject) // 1 object
            {
                var @object = Activator.CreateInstance(objectType);
                foreach (var key in keyPerObject.Value) // Each property of the object
                {
                    if (propertyValues.ContainsKey(key))
                    {
                        var value = propertyValues[key];
                        // The element property is taken from the second bracket of the key and
                        // compared by name without case.
                        var propertyByName = FindPropertyByName(modelProperties, key);
                        if (propertyByName != null)
                        {
                            SetProperty(@object, propertyByName, value);
                        }
                    }
                }
                objectList.Add(@object);
            }
            // objectList is a List<object>, so this picks the overload that writes an array or
            // list, not the dictionary overload.
            SetCollectionProperty(model, propertyInfo, objectType, objectList);
        }

        private static PropertyInfo FindPropertyByName(IEnumerable<PropertyInfo> properties, string propertyKey)
        {
            var propertyName = GetPropertyName(propertyKey);
            // When the key has no [index][Name] shape, the group value is empty and the key is
            // ignored.
            return string.IsNullOrEmpty(propertyName) ? null : properties.FirstOrDefault(property => propertyName.Equals(property.Name, StringComparison.CurrentCultureIgnoreCase));
        }

        private static string GetPropertyName(string propertyKey)
        {
            var regex = new Regex(@"\[([0-9][0-9]*)\]\[(?<propertyKey>[a-z,A-Z][a-z,A-Z]*)\]");
            var match = regex.Match(propertyKey);
            return match.Groups["propertyKey"]?.Value;
        }

        private static Dictionary<string, List<string>> GetKeysPerObject(Dictionary<string, string> propertyValues)
        {
            var keysPerObject = new Dictionary<string, List<string>>();
            foreach (var propertyValue in propertyValues)
            {
                var keyIndex = GetKeyIndex(propertyValue.Key);
                // Keys with no [index][ part, such as the bare "people", are dropped from object
                // binding.
                if (!string.IsNullOrEmpty(keyIndex))
                {
                    if (keysPerObject.ContainsKey(keyIndex))
                    {
                        keysPerObject[keyIndex].Add(propertyValue.Key);
                    }
                    else
                    {
                        keysPerObject[keyIndex] = new List<string> { propertyValue.Key };
                    }
                }
            }
            return keysPerObject;
        }

        private static string GetKeyIndex(string key)
        {
            var regex = new Regex(@"\[(?<index>[0-9][0-9]*)\]\[");
            var match = regex.Match(key);
            return match.Groups["index"]?.Value;
        }

        private static void SetCollectionBaseTypeProperty(object model, PropertyInfo propertyInfo, Type arrayContentType, string propertyValue)
        {
            if (string.IsNullOrEmpty(propertyValue)) return;

            var values = new List<object>();
            // "ids=1,2,3", or the key repeated three times and joined by the collection, produces
            // three items, each converted separately.
            if(propertyValue.Contains(","))
                values = GetMultipleValues(propertyValue, arrayContentType);
            else
                values.Add(Parse(arrayContentType, propertyValue));

            SetCollectionProperty(model, propertyInfo, arrayContentType, values);
        }

        private static void SetCollectionProperty(object model, PropertyInfo propertyInfo, Type collectionContentType, IEnumerable<object> propertyValues)
        {
            // Any property type that is not an array gets a List<T>, so it has to accept List<T>
            // (e.g. IEnumerable<T> or IList<T>), otherwise SetValue throws.
            if (propertyInfo.PropertyType.IsArray)
            {
                SetArrayProperty(model, propertyInfo, collectionContentType, propertyValues);
            }
            else //List
            {
                SetEnumerableProperty(model, propertyInfo, collectionContentType, propertyValues);
            }
        }

        private static void SetEnumerableProperty(object model, PropertyInfo propertyInfo, Type listContentType, IEnumerable<object> propertyValues)
        {
            var listOfItems = CreateList(listContentType);
            propertyValues.ToList().ForEach(delegate(object item)
            {
                listOfItems.Add(item);
            });
            propertyInfo.SetValue(model, listOfItems);
        }

        private static void SetArrayProperty(object model, PropertyInfo propertyInfo, Type contentType, IEnumerable<object> propertyValues)
        {
            // Array.Copy unboxes each object into a typed array of the element type; a value of
            // the wrong type makes the copy throw.
            var array = Array.CreateInstance(contentType, propertyValues.Count());
            Array.Copy(propertyValues.ToArray(), array, propertyValues.Count());
            propertyInfo.SetValue(model, array);
        }

        private static List<object> GetMultipleValues(string propertyValues, Type valueType)
        {
            var result = new List<object>();
            var multipleProperties = propertyValues.Split(',');
            if (multipleProperties.Length != 0)
            {
                result.AddRange(multipleProperties.Select(item => Parse(valueType, item)));
            }

            return result;
        }

        private static IList CreateList(Type type)
        {
            var genericListType = typeof(List<>).MakeGenericType(type);
            // The list is created for the element type, so Add rejects items of any other type.
            return (IList)Activator.CreateInstance(genericListType);
        }

        private static object Parse(Type dataType, string valueToConvert)
        {
            TypeConverter converter = TypeDescriptor.GetConverter(dataType);
            return converter.ConvertFromString(null, CultureInfo.InvariantCulture, valueToConvert);
        }
    }
}
