/*
 * Installation options numbered 1 and 2, with no member holding the default value 0.
 */
namespace TelroTo.Web.Model.Web.Updates
{
    public enum SecurityCenterInstallationOptions
    { 
         CollectionPolicy = 1,
         SqlUpgrade = 2
    }
}
