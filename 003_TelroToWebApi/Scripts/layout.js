// The shell (Base/Layout): sets up the service when it must, signs in with /Token and loads the pages into itself.
var gus = {
  pages: {},
  token: sessionStorage.getItem('token'),

  // Calls a route with the bearer token; gives the JSON or text answered, or throws the error answered.
  call: async function (method, path, body) {
    var headers = { 'Content-Type': 'application/json' };
    if (gus.token) headers.Authorization = 'Bearer ' + gus.token;
    var response = await fetch('/' + path, { method: method, headers: headers, body: body === undefined ? undefined : JSON.stringify(body) });
    var text = await response.text(), json = text || null;
    try { json = JSON.parse(text); } catch (e) { }
    if (response.status === 401 && gus.token) gus.signOut();
    if (!response.ok) throw new Error(response.status + ' ' + response.statusText + ': ' + (json && (json.Message || json.error_description) || (typeof json === 'string' ? json : text)));
    return json;
  },

  // A System.Version as the Web routes give it ({ _Major, _Minor, _Build, _Revision }), then the release name suffix (' - name').
  version: function (version, suffix) {
    var parts = version ? [version._Major, version._Minor, version._Build, version._Revision].filter(function (part) { return part >= 0; }) : [];
    return parts.join('.') + (suffix || '');
  },

  say: function (text) { document.getElementById('message').textContent = text; },

  // Fills the table body of that id with a row per item that the route gives (or that pick takes from its answer), or with
  // the error; gives the items.
  rows: async function (id, path, cells, pick) {
    var body = document.getElementById(id), items = [];
    try {
      var answer = await gus.call('GET', path);
      items = (pick && answer ? pick(answer) : answer) || [];
      body.replaceChildren.apply(body, items.map(function (item) {
        var row = document.createElement('tr');
        cells(item).forEach(function (cell) { row.insertCell().append(cell === null || cell === undefined ? '' : cell); });
        return row;
      }));
    } catch (error) {
      body.replaceChildren();
      body.insertRow().insertCell().textContent = error.message;
    }
    return items;
  },

  show: function (id) {
    ['menu', 'initialize', 'sign-in'].forEach(function (each) { document.getElementById(each).hidden = each !== id; });
  },

  signOut: function () {
    sessionStorage.removeItem('token');
    gus.token = null;
    document.getElementById('content').replaceChildren();
    gus.show('sign-in');
  },

  // Loads the page that the address names (#Home, #Setting, #Enrollment) and runs its script.
  load: async function () {
    var name = location.hash.substring(1) || 'Home';
    try {
      document.getElementById('content').innerHTML = await gus.call('GET', (gus.pages[name] ? name : 'ErrorNotFound') + 'Content');
      gus.say('');
      if (gus.pages[name]) gus.pages[name]();
    } catch (error) {
      gus.say(error.message);
    }
  },

  start: async function () {
    var initialization = await gus.call('GET', 'Web/Login/GusInitialization');
    var type = ['None', 'Master', 'Slave', 'Standalone'][initialization.GusInitializationType];
    if (type !== 'None') {
      var form = document.getElementById('initialize');
      form.elements.MainGusAddress.value = initialization.MainGusAddress || '';
      document.getElementById('initialize-address').hidden = type !== 'Slave';
      document.getElementById('initialize-password').hidden = type === 'Slave';
      document.getElementById('initialize-kind').hidden = type !== 'Slave';
      document.getElementById('initialize-user').textContent = type === 'Master' ? 'Config Tool user' : type === 'Standalone' ? 'Windows user' : 'User';
      form.dataset.type = type;
      gus.show('initialize');
    } else if (gus.token) {
      gus.show('menu');
      gus.load();
    } else {
      gus.show('sign-in');
    }
  }
};

// The first set-up: the password of a main or standalone service, or the enrollment of a slave with its main one.
document.getElementById('initialize').onsubmit = async function (event) {
  event.preventDefault();
  var fields = event.target.elements, type = event.target.dataset.type, kind = type === 'Slave' ? fields.Kind.value : type;
  var body = { Password: fields.Password.value, MainGusAddress: fields.MainGusAddress.value };
  body[kind === 'Master' ? 'ConfigToolUsername' : 'DomainUsername'] = fields.Username.value;
  body[kind === 'Master' ? 'ConfigToolUserPassword' : 'DomainUserPassword'] = fields.UserPassword.value;
  try {
    var messages = await gus.call('POST', 'Web/Login/' + kind + (type === 'Slave' ? '/InitializeEnrollment' : '/InitializePassword'), body);
    gus.say(messages.join(' '));
    if (!messages.length) gus.start();
  } catch (error) {
    gus.say(error.message);
  }
};

document.getElementById('sign-in').onsubmit = async function (event) {
  event.preventDefault();
  var response = await fetch('/Token', {
    method: 'POST',
    headers: { 'Content-Type': 'application/x-www-form-urlencoded' },
    body: 'grant_type=password&username=admin&password=' + encodeURIComponent(event.target.elements.Password.value)
  });
  var answer = await response.json();
  if (!response.ok) return gus.say(answer.error_description || answer.error);
  gus.token = answer.access_token;
  sessionStorage.setItem('token', gus.token);
  event.target.reset();
  gus.start();
};

document.getElementById('sign-out').onclick = function (event) { event.preventDefault(); gus.signOut(); };
window.onhashchange = function () { if (gus.token) gus.load(); };
gus.start().catch(function (error) { gus.say(error.message); });
