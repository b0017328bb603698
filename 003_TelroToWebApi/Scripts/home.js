// The home page (Home/Index): this machine's products and updates, the last check and a new one, the download or the
// installation of the selected updates with the state of the request; on a main update service, its slaves.
gus.pages.Home = function () {
  var lastCheck = document.getElementById('last-check');
  gus.call('GET', 'Web/Updates/LastCheck').then(function (text) { lastCheck.textContent = text; }, function (error) { lastCheck.textContent = error.message; });
  gus.rows('products', 'Web/Products/Versions', function (product) { return [product.ProductName, product.FriendlyVersion || product.Version]; });
  gus.rows('updates', 'Web/Updates/Local', function (update) {
    var box = document.createElement('input');
    box.type = 'checkbox';
    box.value = JSON.stringify({ Id: update.Id, Type: update.ProductType });
    return [box, update.Name, update.FriendlyVersionName || update.NewVersion, update.FriendlyUpdateSize, update.State];
  });
  var current = function () {
    gus.rows('current', 'Web/Updates/Current', function (state) { return [state.Name, state.FriendlyVersion || state.NewVersion, state.InstallationState]; });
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
      } catch (error) {
        gus.say(error.message);
      }
      current();
    };
  });

  gus.call('GET', 'Web/Master/Parameters').then(function (parameters) {
    document.getElementById('servers-workstations').hidden = !parameters.IsMaster;
    if (!parameters.IsMaster) return;
    var cells = function (slave) { return [slave.Name, slave.LastSync, slave.AlertCount]; };
    gus.rows('servers', 'Web/Home/Slaves/Servers', cells);
    gus.rows('workstations', 'Web/Home/Slaves/Workstations', cells);
  }, function (error) { gus.say(error.message); });
};
