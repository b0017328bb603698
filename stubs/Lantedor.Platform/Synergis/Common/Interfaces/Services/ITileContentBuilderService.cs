// Stand-in for the host's Lantedor.Synergis.Common.Interfaces.Services.ITileContentBuilderService; the host is not shipped.
using System;
using Lantedor.Synergis.Common.Interfaces.Fields;

namespace Lantedor.Synergis.Common.Interfaces.Services
{
    /// <summary>
    /// Builds the contents a tile shows for an entity or event fields.
    /// </summary>
    public interface ITileContentBuilderService
    {
        ITileContentGroup Build(Guid entityId);

        ITileContentGroup Build(FieldsCollection fields);
    }
}
