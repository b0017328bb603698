using System;
using System.Collections.Generic;
using TelroTo.Business.Model.Alerts;
using TelroTo.Business.Model.Products;
using TelroTo.Business.Model.Updates;

namespace TelroTo.Business.Model
{
    /// <summary>
    /// A machine enrolled on (or asking to enroll on) the master, with what it reported.
    /// </summary>
    public class Slave
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public DateTime LastSync { get; set; }

        public GusState State { get; set; }

        public List<Product> Products { get; set; }

        public List<Update> Updates { get; set; }

        public List<Alert> Alerts { get; set; }

        public SlaveEnrollmentState EnrollmentState { get; set; }

        public ConnectionState ConnectionState { get; set; }

        public ConnectionStatus ConnectionStatus { get; set; }
    }
}
