// The certificate page (Base/Certificates): lists this machine's certificates (GET Web/Certificates) and makes the
// one chosen the update service's HTTPS certificate (POST Web/Certificates).
(async function () {
  var form = document.getElementById('certificates'), list = document.getElementById('list'), message = document.getElementById('message');
  var answer = async function (response) {
    var text = await response.text();
    if (!response.ok) throw new Error(response.status + ' ' + response.statusText + ': ' + text);
    return text ? JSON.parse(text) : null;
  };
  form.onsubmit = async function (event) {
    event.preventDefault();
    try {
      await answer(await fetch('/Web/Certificates', {
        method: 'POST',
        headers: { 'Content-Type': 'application/json' },
        body: JSON.stringify({ Thumbprint: new FormData(form).get('Thumbprint') })
      }));
      message.textContent = 'The certificate is set; the HTTPS port takes it when the service starts again.';
    } catch (error) {
      message.textContent = error.message;
    }
  };
  try {
    (await answer(await fetch('/Web/Certificates'))).forEach(function (certificate) {
      var label = document.createElement('label'), radio = document.createElement('input');
      radio.type = 'radio';
      radio.name = 'Thumbprint';
      radio.value = certificate.Thumbprint;
      label.append(radio, ' ' + certificate.Name + ' (' + certificate.Thumbprint + ')', document.createElement('br'));
      list.append(label);
    });
  } catch (error) {
    message.textContent = error.message;
  }
})();
