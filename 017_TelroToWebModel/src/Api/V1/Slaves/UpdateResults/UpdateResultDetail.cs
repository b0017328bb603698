/*
 * Per-item outcome of an update run: name, update type, version, free-text details and operation
 * result.
 */
namespace TelroTo.Web.Model.Api.V1.Slaves.UpdateResults
{
    public class UpdateResultDetail
    {
        public string Name { get; set; }
        public UpdateType UpdateType { get; set; }
        public string Details { get; set; }
        public string Version { get; set; }
        public UpdateOperationResult UpdateResult { get; set; }
    }
}
