/*
 * A validation attribute that fails only on null, so empty strings and default values pass; {0} in
 * the message is filled with the member's display name.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace TelroTo.Web.Model.Api.DataAnnotations
{
    [System.AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter, AllowMultiple = false)]
    public class NotNullAttribute : ValidationAttribute
    {
        public const string DefaultErrorMessage = "The {0} field must not be null";

        public NotNullAttribute() : base(DefaultErrorMessage)
        {
        }

        public override bool IsValid(object value)
        {
            return value != null;
        }
    }
}
