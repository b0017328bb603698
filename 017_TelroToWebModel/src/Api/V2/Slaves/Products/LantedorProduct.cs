using TelroTo.Web.Model.Api.V2.Slaves.Products.Attributes;

namespace TelroTo.Web.Model.Api.V2.Slaves.Products
{
    /// <summary>
    /// Ids are compared to the parsed Guid's string form without regard to case, so each entry must
    /// be a plain Guid of 36 characters with hyphens.
    /// </summary>
    [ProductId(Ids = new[] {
        // Lantedor Update Service
        "C69E5FA7-3D32-4C20-ADC0-3848F7F9BB43",
        // Lantedor Self Updater
        "04268F01-7986-4C91-A962-FA3872EB7200",
        // System Availability Monitor
        "64CBFC0C-4DB4-4FE2-8E29-F4E442247F27",
        // Security Center Mobile
        "9F8F9E3E-D4D7-403D-BB41-27491948F7F1",
        // Engagement
        "5D68083F-7ABD-4599-B62C-2CED84AF44EA",
        // Decision Support System
        "667D866F-D925-4B57-8058-A1C48368BFBE",
        // Patroller
        "0A767E1E-CD71-4A63-9AD0-006E35DBF147",
        // Unknown
        "94FBD273-6C50-45B7-AD41-E1C55730C9EA"
    })]
    public class LantedorProduct : Product
    {
    }
}
