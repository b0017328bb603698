/*
 * Bundles a view's content with a named model object and its runtime type. The constructor sets
 * all four values, and each one stays publicly settable afterwards.
 */
using System;

namespace TelroTo.WebApi.Models
{
    public class ModelDetail
    {
        public object Model { get; set; }

        public string ModelName { get; set; }

        public Type ModelType { get; set; }

        public string ViewContent { get; set; }

        public ModelDetail(string viewContent, string modelName, Type modelType, object model)
        {
            ViewContent = viewContent;
            ModelName = modelName;
            ModelType = modelType;
            Model = model;
        }
    }
}
