namespace TelroTo.WebApi.Models
{
    /// <summary>
    /// The partial views of the pages; each is the file {name}.html of the page's view folder.
    /// </summary>
    public enum PartialView
    {
        _CredentialsMaster,
        _CredentialsStandaloneAndMaster,
        _Credentials,
        _MasterConnectionString,
        _IsScGusIntegrationDisabled,
        _Modals,
        _ServersWorkstations,
        _LocalProducts,
        _ErrorNotFound
    }
}
