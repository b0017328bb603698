// Stand-in for Microsoft.Owin.IOwinResponse and OwinResponse (the OWIN libraries are not served here): the
// response side of the OWIN environment.
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Owin
{
    public interface IOwinResponse
    {
        int StatusCode { get; set; }

        string ReasonPhrase { get; set; }

        IDictionary<string, string[]> Headers { get; }

        string ContentType { get; set; }

        long? ContentLength { get; set; }

        Stream Body { get; }
    }

    public class OwinResponse : IOwinResponse
    {
        private readonly IDictionary<string, object> _environment;

        public OwinResponse(IDictionary<string, object> environment)
        {
            _environment = environment;
        }

        public int StatusCode
        {
            get { return _environment.TryGetValue(OwinKeys.ResponseStatusCode, out var value) ? (int)value : 200; }
            set { _environment[OwinKeys.ResponseStatusCode] = value; }
        }

        public string ReasonPhrase
        {
            get { return _environment.TryGetValue(OwinKeys.ResponseReasonPhrase, out var value) ? (string)value : null; }
            set { _environment[OwinKeys.ResponseReasonPhrase] = value; }
        }

        public IDictionary<string, string[]> Headers => (IDictionary<string, string[]>)_environment[OwinKeys.ResponseHeaders];

        public string ContentType
        {
            get { return Headers.TryGetValue("Content-Type", out var values) ? values[0] : null; }
            set { Headers["Content-Type"] = new[] { value }; }
        }

        public long? ContentLength
        {
            get { return Headers.TryGetValue("Content-Length", out var values) ? long.Parse(values[0]) : (long?)null; }
            set
            {
                if (value.HasValue)
                {
                    Headers["Content-Length"] = new[] { value.Value.ToString() };
                }
                else
                {
                    Headers.Remove("Content-Length");
                }
            }
        }

        public Stream Body => (Stream)_environment[OwinKeys.ResponseBody];
    }
}
