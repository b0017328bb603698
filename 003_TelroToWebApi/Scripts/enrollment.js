// The enrollment page (Enrollment/Index): the slaves of this main update service, the number waiting for approval,
// and the details of the one chosen.
gus.pages.Enrollment = function () {
  var pending = document.getElementById('pending');
  gus.call('GET', 'Web/Enrollments/Pending/Count').then(function (count) { pending.textContent = count; }, function (error) { pending.textContent = error.message; });
  var cells = function (slave) {
    var button = document.createElement('button');
    button.textContent = 'Details';
    button.onclick = async function () {
      var details = document.getElementById('details');
      try {
        var slaveDetails = await gus.call('GET', 'Web/Enrollments/Slaves/' + encodeURIComponent(slave.Id) + '/Details') || {};
        details.replaceChildren.apply(details, Object.keys(slaveDetails).flatMap(function (key) {
          var term = document.createElement('dt'), value = document.createElement('dd');
          term.textContent = key;
          value.textContent = slaveDetails[key];
          return [term, value];
        }));
      } catch (error) {
        details.textContent = error.message;
      }
    };
    return [slave.Name, ['None', 'Pending', 'Approved', 'Rejected'][slave.EnrollmentState], slave.LastSync, button];
  };
  gus.rows('enrollment-servers', 'Web/Enrollments/Slaves/Servers', cells);
  gus.rows('enrollment-workstations', 'Web/Enrollments/Slaves/Workstations', cells);
};
