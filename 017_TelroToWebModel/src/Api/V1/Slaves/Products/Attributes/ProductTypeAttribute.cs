/*
 * Marks a class with the product types it stands for; ProductConverter reads Types to choose a
 * subtype.
 */
using System;

namespace TelroTo.Web.Model.Api.V1.Slaves.Products.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ProductTypeAttribute : Attribute
    {
        public ProductType[] Types { get; set; }
    }
}
