/*
 * Pushes server-side events about product installation, updates, service state and slave machines
 * to web clients over SignalR. Each public method forwards its arguments unchanged as a call on a
 * named client-side function. The call goes to every connected client of the hub whose context was
 * passed to the constructor. The methods share no state beyond that context, and no call order is
 * required.
 */
using System.Collections.Generic;
using TelroTo.Common;
using TelroTo.Web.Model.V1;
using TelroTo.Web.Model.V1.ProductModels;
using Microsoft.AspNet.SignalR;

namespace TelroTo.WebApi.Helpers
{
    public class SignalrMessageHelper
    {
        /// <summary>
        /// Set once in the constructor and used by every method. It is not checked for null here,
        /// so a null context only fails when a method first sends.
        /// </summary>
        private readonly IHubContext _signalrHub;

        public SignalrMessageHelper(IHubContext signalrHub)
        {
            _signalrHub = signalrHub;
        }

        public void RaiseProductInstallationStateChanged(List<ProductInstallationState> updateItems)
        {
            // Clients.All is dynamic, so the member name is the client handler name and is
            // resolved only at run time. Renaming it on one side but not the other is not caught
            // by the compiler. Nothing the call returns is awaited or checked.
            _signalrHub.Clients.All.productInstallationStateChanged(updateItems);
        }

        public void RaiseSlaveProductInstallationStateChanged(string identifier, List<ProductInstallationState> updateItems)
        {
            _signalrHub.Clients.All.slaveProductInstallationStateChanged(identifier, updateItems);
        }

        public void RaiseOnInstallationCompleted(string name, string message)
        {
            // Severity is chosen by handler: completion goes to addInformation, a needed reboot to
            // addWarning and a failed reboot to addError. Each passes name and message as the
            // handler's two arguments.
            _signalrHub.Clients.All.addInformation(name, message);
        }

        public void RaiseOnInstallationNeedsReboot(string name, string message)
        {
            _signalrHub.Clients.All.addWarning(name, message);
        }

        public void RaiseOnRebootSystemFailed(string name, string message)
        {
            _signalrHub.Clients.All.addError(name, message);
        }

        public void RaiseOnDownloadOnlyCompleted(string message)
        {
            _signalrHub.Clients.All.downloadOnlyCompleted(message);
        }

        public void RaiseOnServiceStateRequested(UpdateServiceState serviceState)
        {
            _signalrHub.Clients.All.setServiceState(serviceState);
        }

        public void SendGusState(GusState gusState)
        {
            _signalrHub.Clients.All.gusState(gusState);
        }

        public void RaiseOnSlaveServiceStateRequested(SlaveConfiguration slaveConfiguration, SlaveType type)
        {
            _signalrHub.Clients.All.setSlaveServiceState(slaveConfiguration, type);
        }

        public void RaiseOnCheckForUpdateCompleted(List<CheckForUpdateProductResult> checkForUpdateProductResults)
        {
            _signalrHub.Clients.All.checkForUpdateCompleted(checkForUpdateProductResults);
        }

        public void RaiseOnLocalProductsAndUpdatesRequested(LocalProductsAndUpdatesResults localProductsAndUpdatesResults)
        {
            _signalrHub.Clients.All.localProductsUpdatesRequested(localProductsAndUpdatesResults);
        }

        /// <summary>
        /// Sends the same payload type as the method above but under another handler name, so
        /// clients can only tell the two events apart by handler.
        /// </summary>
        public void SendProducts(LocalProductsAndUpdatesResults localProductsAndUpdatesResults)
        {
            _signalrHub.Clients.All.products(localProductsAndUpdatesResults);
        }

        public void RaiseOnSlaveProductsResultReceived(LocalProductsAndUpdatesResults localProductsAndUpdatesResults)
        {
            _signalrHub.Clients.All.slaveProductsResultReceived(localProductsAndUpdatesResults);
        }

        public void RaiseOnServerSlavesValidated(Dictionary<int, string> validations)
        {
            _signalrHub.Clients.All.serverSlavesValidated(validations);
        }

        public void RaiseOnSlaveListsChanged(Slaves slaves)
        {
            _signalrHub.Clients.All.slaveListsChanged(slaves);
        }

        public void RaiseAddInformation(string message)
        {
            // Reuses the addInformation handler of RaiseOnInstallationCompleted, sending an empty
            // string where that method sends a name.
            _signalrHub.Clients.All.addInformation("", message);
        }
    }
}
