/*
 * Pairs a validation key with a target Security Center version.
 */
using System;
using TelroTo.Business.Model;

namespace TelroTo.Business.Model
{
    public class SystemUpgradeParameters
    {
        public string ValidationKey { get; set; }
        public Version SecurityCenterVersion { get; set; }
    }
}
