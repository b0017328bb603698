/*
 * Produces HTML pages from view files stored under Views next to the running assembly. A view is
 * read as raw text and, when a model is used, compiled by a RazorEngine service that runs
 * templates in a sandboxed AppDomain, with the model's Version set to the assembly's file version.
 * For the settings, home and not-found pages, partial view files are chosen by GusType, read into
 * a dictionary keyed by PartialView, copied onto the page model and rendered with it.
 * CreateHttpResponse then wraps the resulting text as a text/html response.
 */
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;
using TelroTo.WebApi.Models;
using RazorEngine;
using RazorEngine.Templating;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Diagnostics.CodeAnalysis;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Security;
using System.Security.Policy;
using System.Web.Razor;
using TelroTo.Common.Extensions;
using TelroTo.Web.Model.Web.Pages;

namespace TelroTo.WebApi.Helpers
{
    public class HttpResponseHelper
    {
        public HttpResponseHelper(ILogHelperFactory logHelperFactory)
        {
            this._logger = logHelperFactory.CreateLoggerHelper("HttpResponseHelper");
        }

        /// <summary>
        /// Both branches set text/html. An empty or null view, such as one whose file was not
        /// found, is answered with a fixed resource message instead of an empty body.
        /// </summary>
        public HttpResponseMessage CreateHttpResponse(string viewContent)
        {
            var response = new HttpResponseMessage();
            if(!string.IsNullOrEmpty(viewContent))
            {
                response.Content = new StringContent(viewContent);
                response.Content.Headers.ContentType = new MediaTypeHeaderValue("text/html");
                return response;
            }

            response.Content = new StringContent(CommonResources.STE_GUS_UNABLE_TO_LOAD_PAGE);
            response.Content.Headers.ContentType = new MediaTypeHeaderValue("text/html");

            return response;
        }

        public string RenderView(string controller,string action)
        {
            var viewContent = ReadViewContent(controller, action);
            var view = new VersionViewModel { Version = GetAssemblyVersion() };
            // The template name is the controller and action joined with no separator, so Home and
            // Index give HomeIndex. The engine keeps the compiled template under that name.
            var modelDetail = new ModelDetail(viewContent, controller+action, typeof(VersionViewModel),view);

            return InsertModelIntoView(modelDetail);
        }

        /// <summary>
        /// Returns the file text as it is, with no Razor compilation. Partials are read this way
        /// and reach their page as plain strings on its model.
        /// </summary>
        public string RenderViewWithoutModel(string controller, string action)
        {
            return ReadViewContent(controller, action);
        }


        /// <summary>
        /// Partials come from the Setting folder, and the page text passed in is compiled against
        /// SettingViewModel under the fixed name SettingIndexWithPartials.
        /// </summary>
        public string IncludeSettingsPartials(string viewContent, GusType gusType)
        {
            var result = this.GetPartials(gusType, "Setting");
            return InsertSettingPartialsIntoView(viewContent, gusType, result);
        }

        public string IncludeProductsPartials(string viewContent, GusType gusType)
        {
            var result = this.GetPartials(gusType, "Home");
            return InsertProductPartialsIntoView(viewContent, result);
        }

        public string IncludeErrorNotFoundPartials(string viewContent, GusType gusType)
        {
            var result = this.GetPartials(gusType, "Shared");
            return InsertErrorNotFoundPartialsIntoView(viewContent, result);
        }

        private string InsertSettingPartialsIntoView(string viewContent,GusType gusType, Dictionary<PartialView,string> partialViewContents)
        {
            var model = new SettingViewModel();

            foreach (var partialViewContent in partialViewContents)
            {
                var partial = partialViewContent.Key;
                var partialContent = partialViewContent.Value;

                // Only these five partials reach the model; any other key in the dictionary, which
                // holds every PartialView value, is skipped.
                switch (partial)
                {
                    case PartialView._CredentialsMaster:
                        model.CredentialsMaster = partialContent;
                        break;
                    case PartialView._CredentialsStandaloneAndMaster:
                        model.CredentialsStandaloneAndMaster = partialContent;
                        break;
                    case PartialView._Modals:
                        model.Modals = partialContent;
                        break;
                    case PartialView._MasterConnectionString:
                        model.MasterConnectionString = partialContent;
                        break;
                    case PartialView._Credentials:
                        model.Credentials = partialContent;
                        break;
                }
            }

            // The credentials panel is shown for every GusType. The integration toggle, the proxy
            // option and the server addresses are shown only for Master.
            model.DisplayCredentialsPanel = true;
            model.DisplayIsScGusIntegrationDisabled = gusType == GusType.Master;
            model.DisplayUseMasterAsProxy = gusType == GusType.Master;
            model.DisplayServerAddresses = gusType == GusType.Master;
            model.Version = GetAssemblyVersion();
            

            var modelDetail = new ModelDetail(viewContent, "SettingIndexWithPartials", typeof(SettingViewModel), model);
            return InsertModelIntoView(modelDetail);
        }

        private string InsertProductPartialsIntoView(string viewContent, Dictionary<PartialView, string> partialViewContents)
        {
            var model = new ProductViewModel();;

            foreach (var partialViewContent in partialViewContents)
            {
                var partial = partialViewContent.Key;
                var partialContent = partialViewContent.Value;

                switch (partial)
                {
                    case PartialView._ServersWorkstations:
                        model.ServersWorkstations = partialContent;
                        break;
                    case PartialView._LocalProducts:
                        model.LocalProducts = partialContent;
                        break;
                }
            }

            model.Version = GetAssemblyVersion();
            var modelDetail = new ModelDetail(viewContent, "ProductIndexWithPartials", typeof(ProductViewModel), model);
            return InsertModelIntoView(modelDetail);
        }

        private string InsertErrorNotFoundPartialsIntoView(string viewContent, Dictionary<PartialView, string> partialViewContents)
        {
            var model = new ErrorNotFoundViewModel();

            foreach (var partialViewContent in partialViewContents)
            {
                var partial = partialViewContent.Key;
                var partialContent = partialViewContent.Value;

                // Only the _ErrorNotFound partial is used for the not-found page.
                if (partial == PartialView._ErrorNotFound)
                {
                    model.ErrorNotFound = partialContent;
                }
            }

            model.Version = GetAssemblyVersion();
            var modelDetail = new ModelDetail(viewContent, "ErrorNotFoundIndexWithPartials", typeof(ErrorNotFoundViewModel), model);
            return InsertModelIntoView(modelDetail);
        }

        /// <summary>
        /// The path is Views/{controller}/{action}.html under the assembly's directory, or under
        /// the current directory when that directory cannot be determined. A missing file yields an
        /// empty string rather than an exception.
        /// </summary>
        private static string ReadViewContent(string controller, string action)
        {
            var assemblyLocation = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? Directory.GetCurrentDirectory();
            var relativePath = Path.Combine("Views", controller, action + ".html");
            var viewPath = Path.Combine(assemblyLocation, relativePath);

            var viewContent = string.Empty;
            if (File.Exists(viewPath))
            {
                viewContent = File.ReadAllText(viewPath);
            }

            return viewContent;
        }

        private string InsertModelIntoView(ModelDetail modelDetail)
        {
            var viewContent = modelDetail.ViewContent;

            // If compilation or rendering throws, the error is logged and the uncompiled template
            // text is returned, so the page is served with its Razor markup unprocessed.
            try
            {
                viewContent = RazorService.RunCompile(
                    modelDetail.ViewContent,
                    modelDetail.ModelName,
                    modelDetail.ModelType,
                    modelDetail.Model
                    );
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, "Failed to create dynamic web page view");
                return viewContent;
            }

            return viewContent;
        }

        /// <summary>
        /// Created once, when the class is first used, and shared by all instances; templates are
        /// compiled and run inside the AppDomain that SandboxCreator returns.
        /// </summary>
        private static readonly IRazorEngineService RazorService = RazorEngine.Templating.IsolatedRazorEngineService.Create(SandboxCreator);

        /// <summary>
        /// The permission set is the standard sandbox for Internet-zone code. The base directory
        /// matches the current domain so the same assemblies can load. The RazorEngine and Razor
        /// assemblies, identified by their strong names, are given full trust inside the sandbox.
        /// </summary>
        public static AppDomain SandboxCreator()
        {
            var securityEvidence = new Evidence();
            securityEvidence.AddHostEvidence(new Zone(SecurityZone.Internet));
            PermissionSet securityPermissions = SecurityManager.GetStandardSandbox(securityEvidence);

            var rzeStrongName = typeof(RazorEngineService).Assembly.Evidence.GetHostEvidence<StrongName>();
            var rteStrongName = typeof(RazorTemplateEngine).Assembly.Evidence.GetHostEvidence<StrongName>();

            var domainSetup = new AppDomainSetup{ApplicationBase = AppDomain.CurrentDomain.SetupInformation.ApplicationBase};

            return AppDomain.CreateDomain("Sandbox", null, domainSetup, securityPermissions, rzeStrongName, rteStrongName);
        }

        private static string GetAssemblyVersion()
        {
            // FileVersion comes from the assembly file's version resource, not from the assembly
            // identity's version.
            return FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).FileVersion;
        }


        /// <summary>
        /// Returns one entry for every PartialView value, with an empty string for each partial
        /// that does not apply to the given GusType. For Standalone,
        /// _CredentialsStandaloneAndMaster and _IsScGusIntegrationDisabled are read, while
        /// _CredentialsMaster and _MasterConnectionString stay empty. For Master,
        /// _CredentialsMaster, _CredentialsStandaloneAndMaster and _MasterConnectionString are
        /// read, while _IsScGusIntegrationDisabled stays empty.
        /// </summary>
        private Dictionary<PartialView, string> GetPartials(GusType gusType, string folder)
        {
            var partials = Enum.GetValues(typeof(PartialView));
            var partialViewDictionary = new Dictionary<PartialView,string>();
            foreach (PartialView partial in partials)
            {
                // Every partial is looked up in the same folder, so a partial whose file is absent
                // there also comes back empty.
                var viewContent = string.Empty;
                switch (partial)
                {
                    case PartialView._CredentialsMaster:
                        if(gusType == GusType.Master)
                            viewContent = RenderViewWithoutModel(folder, partial.ToString());
                        break;
                    case PartialView._CredentialsStandaloneAndMaster:
                        if(gusType == GusType.Master || gusType == GusType.Standalone)
                            viewContent = RenderViewWithoutModel(folder, partial.ToString());
                        break;
                    case PartialView._Credentials:
                        viewContent = RenderViewWithoutModel(folder, partial.ToString());
                        break;
                    case PartialView._MasterConnectionString:
                        if(gusType == GusType.Master )
                            viewContent = RenderViewWithoutModel(folder, partial.ToString());
                        break;
                    case PartialView._IsScGusIntegrationDisabled:
                        if(gusType != GusType.Master)
                            viewContent = RenderViewWithoutModel(folder, partial.ToString());
                        break;
                    case PartialView._Modals:
                        viewContent = RenderViewWithoutModel(folder, partial.ToString());
                        break;
                    case PartialView._ServersWorkstations:
                        viewContent = RenderViewWithoutModel(folder, partial.ToString());
                        break;
                    case PartialView._LocalProducts:
                    case PartialView._ErrorNotFound:
                        viewContent = RenderViewWithoutModel(folder, partial.ToString());
                        break;
                }

                partialViewDictionary.Add(partial, viewContent);
            }

            return partialViewDictionary;
        }

        private readonly ILoggerHelper _logger;
    }
}
