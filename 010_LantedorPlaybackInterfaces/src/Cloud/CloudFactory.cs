/*
 * Declares an attribute that marks cloud factory classes, and a generic, disposable factory
 * contract that builds a cloud service from a parameter dictionary.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Playback.Interfaces.Cloud
{
    /// <summary>
    /// The attribute may be applied several times to one class and is not inherited. IsDefault
    /// starts true, and Type starts as the base ICloudService interface.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public class CloudFactoryAttribute : Attribute
    {
        public bool IsDefault { get; set; } = true;
        public Type Type = typeof(ICloudService);
    }

    public interface ICloudFactory<T> : ICloudFactory, IDisposable where T : ICloudService
    {
        Task<T> Build(IDictionary<string, object> parameters, CancellationToken ct = default);
        
        IDictionary<string, object> DefaultParameters { get; }
    }
}
