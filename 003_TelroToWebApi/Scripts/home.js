// The home page (Home/Index): this machine's products and updates, the last check and a new one, the download or the
// installation of the selected updates with the state of the request, read again until it ends, then the page again with its
// results; on a main update service, its slaves.
gus.pages.Home = function () {
  var lastCheck = document.getElementById('last-check');
  gus.call('GET', 'Web/Updates/LastCheck').then(function (text) { lastCheck.textContent = text; }, function (error) { lastCheck.textContent = error.message; });
  gus.rows('products', 'Web/Products/Versions', function (product) { return [product.ProductName, gus.version(product.Version, product.FriendlyVersion)]; });
  gus.rows('updates', 'Web/Updates/Local', function (update) {
    var box = document.createElement('input');
    box.type = 'checkbox';
    box.value = JSON.stringify({ Id: update.Id, Type: update.ProductType });
    return [box, update.Name, gus.version(update.NewVersion, update.FriendlyVersionName), update.FriendlyUpdateSize, update.State || (update.IsProductDownloaded ? 'Downloaded' : '')];
  });
  var current = async function (running) {
    var table = document.getElementById('current');
    if (!document.body.contains(table)) return;
    var states = await gus.rows('current', 'Web/Updates/Current', function (state) { return [state.Name, gus.version(state.NewVersion, state.FriendlyVersion), state.InstallationState]; });
    if (states.length) return setTimeout(current, 1000, true);
    await gus.rows('current', 'Web/Updates/Results', function (state) { return [state.Name, gus.version(state.NewVersion, state.FriendlyVersion), state.ResultState]; },
      function (results) { return (results.ProductInstallationResultsList.slice(-1)[0] || {}).ProductInstallationStates; });
    if (running) gus.load();
  };
  current();

  document.getElementById('refresh').onclick = function () {
    gus.call('GET', 'Web/Updates/Refresh').then(gus.load, function (error) { gus.say(error.message); });
  };
  ['download', 'install'].forEach(function (id) {
    document.getElementById(id).onclick = async function () {
      var selected = Array.from(document.querySelectorAll('#updates input:checked'), function (box) { return JSON.parse(box.value); });
      try {
        await gus.call('PUT', 'Web/Updates/Update', { ProductUpdateInformation: selected, Install: id === 'install' });
        gus.say((id === 'install' ? 'Installation' : 'Download') + ' of ' + selected.length + ' update(s) requested.');
        current(true);
      } catch (error) {
        gus.say(error.message);
      }
    };
  });

  gus.call('GET', 'Web/Master/Parameters').then(function (parameters) {
    document.getElementById('servers-workstations').hidden = !parameters.IsMaster;
    if (!parameters.IsMaster) return;
    var cells = function (slave) {
      var products = (slave.Products || []).map(function (product) { return product.ProductName + ' ' + gus.version(product.InstalledVersion, product.FriendlyVersionName); });
      return [slave.Name, products.join(', '), slave.LastSync, slave.AlertCount];
    };
    gus.rows('servers', 'Web/Home/Slaves/Servers', cells);
    gus.rows('workstations', 'Web/Home/Slaves/Workstations', cells);
  }, function (error) { gus.say(error.message); });
};
