using System;
using System.Linq;

namespace TelroTo.Web.Model.Api.V1.Slaves.Updates
{
    /// <summary>
    /// Object describing an update that is from microsoft.
    /// </summary>
    public class MicrosoftUpdate : Update
    {
    }
}
