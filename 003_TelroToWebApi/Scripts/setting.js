// The settings page (Setting/Index and the partials of the service's type): reads the settings through the
// Web/Settings routes and saves the form with Web/Settings/Save, showing the message of each part it refused.
gus.pages.Setting = async function () {
  var form = document.getElementById('settings'), values = {}, errors = [];
  var reads = ['Downloads', 'Logs', 'IsBackgroundCheckDisabled', 'IsWebPageDisabledExternally', 'ServerAdminPort', 'IsScGusIntegrationDisabled',
    'UseMainAsProxy', 'WebProxyAddress', 'ServerAddresses', 'MainGusAddress', 'GusServiceUsername'].map(function (name) { return 'Web/Settings/' + name; });
  await Promise.all(reads.concat('Web/Master/Parameters').map(async function (path) {
    try {
      values[path.split('/').pop()] = await gus.call('GET', path);
    } catch (error) {
      errors.push(path + ': ' + error.message);
    }
  }));
  gus.say(errors.join(' '));

  var field = function (name) { return form.elements[name]; };
  var set = function (name, value) {
    if (!field(name)) return;
    if (field(name).type === 'checkbox') field(name).checked = !!value;
    else field(name).value = value === null || value === undefined ? '' : value;
  };
  var downloads = values.Downloads || {}, logs = values.Logs || {}, addresses = values.ServerAddresses || [];
  form.reset();
  set('DownloadOverwrite', downloads.OverwriteSettings);
  set('DownloadPath', downloads.DownloadPath);
  set('LogOverwrite', logs.OverwriteSettings);
  set('LogPath', logs.LogPath);
  set('LogPrefix', logs.Prefix);
  set('LogRetention', logs.RetentionPeriod);
  ['IsBackgroundCheckDisabled', 'ServerAdminPort', 'IsScGusIntegrationDisabled', 'UseMainAsProxy', 'WebProxyAddress'].forEach(function (name) { set(name, values[name]); });
  set('IsLocalMachineOnly', values.IsWebPageDisabledExternally);
  set('ServerAddresses', addresses.map(function (address) { return address.Address; }).join('\n'));
  set('MasterConnectionString', values.MainGusAddress);
  set('ServiceUsername', values.GusServiceUsername);
  set('SecurityCenterDirectory', (values.Parameters || {}).SecurityCenterDirectory);

  // The value of a field that the page shows and the user changed, else null (the service keeps its own).
  var changed = function (name, read) { return field(name) && field(name).value !== (read || '') ? field(name).value : null; };
  var checked = function (name, read) { return field(name) ? field(name).checked : !!read; };
  form.onsubmit = async function (event) {
    event.preventDefault();
    var username = changed('ServiceUsername', values.GusServiceUsername);
    var configuration = {
      DownloadSettings: { OverwriteSettings: field('DownloadOverwrite').checked, DownloadPath: field('DownloadPath').value },
      LogSettings: { OverwriteSettings: field('LogOverwrite').checked, LogPath: field('LogPath').value, Prefix: field('LogPrefix').value, RetentionPeriod: +field('LogRetention').value },
      IsBackgroundCheckDisabled: field('IsBackgroundCheckDisabled').checked,
      IsLocalMachineOnly: field('IsLocalMachineOnly').checked,
      IsScGusIntegrationDisabled: checked('IsScGusIntegrationDisabled', values.IsScGusIntegrationDisabled),
      UseMainAsProxy: checked('UseMainAsProxy', values.UseMainAsProxy),
      ServerAdminPort: +field('ServerAdminPort').value,
      ServerAddresses: field('ServerAddresses') ? field('ServerAddresses').value.split('\n').filter(Boolean).map(function (line) {
        return addresses.find(function (address) { return address.Address === line; }) || { Address: line };
      }) : null,
      MasterConnectionString: changed('MasterConnectionString', values.MainGusAddress),
      SecurityCenterDirectory: changed('SecurityCenterDirectory', (values.Parameters || {}).SecurityCenterDirectory),
      WebProxyChange: changed('WebProxyAddress', values.WebProxyAddress) === null ? null : { Modify: true, Address: field('WebProxyAddress').value },
      GusPasswordChange: { CurrentPassword: field('CurrentPassword').value, NewPassword: field('NewPassword').value, NewPasswordRepeat: field('NewPasswordRepeat').value },
      GusServiceUserChange: username === null && !(field('ServicePassword') && field('ServicePassword').value) ? null :
        { Modify: true, IsDefault: !field('ServiceUsername').value, Credentials: { Username: field('ServiceUsername').value, Password: field('ServicePassword').value } },
      SecurityCenterCredentials: field('ServerAdminPassword') && field('ServerAdminPassword').value ? { ModifyServerAdminPassword: true, ServerAdminPassword: field('ServerAdminPassword').value } : null
    };
    var summary, messages = [];
    try {
      messages = Object.values(await gus.call('PUT', 'Web/Settings/Save', configuration) || {});
      summary = messages.length ? 'The settings were saved, except these parts:' : 'The settings were saved.';
    } catch (error) {
      summary = error.message;
    }
    document.getElementById('save-summary').textContent = summary;
    document.getElementById('save-errors').replaceChildren.apply(document.getElementById('save-errors'), messages.map(function (message) {
      var item = document.createElement('li');
      item.textContent = message;
      return item;
    }));
    document.getElementById('save-result').showModal();
    gus.pages.Setting();
  };
};
