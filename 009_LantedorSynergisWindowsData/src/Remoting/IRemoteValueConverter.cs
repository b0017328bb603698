using System;
using Lantedor.Epsilon.Common.Interfaces.Workspace;

namespace Lantedor.Synergis.Windows.Data.Remoting
{
    /// <summary>
    /// This interface is designed to be implemented by an object that represent a switch patern for the remoting converters.
    /// It also correspond to the specific methods to call according to wich excpetion type has been raised.
    /// 
    /// For exemple: Derived class could re-implement <see cref="Convert"/> when a FaultException is thrown,
    ///              etc..
    ///              
    /// You can chain as many public converter as you want (i.e.: (XXXX)RemoteConverter -> (AAAA->YYYY)Converter -> (BBBB)RemoteConverter ...).
    /// but such a design would be very hard to debug and dificult to use because we don't use this for convertion type but for type of converter.
    /// </summary>
    public interface IRemoteValueConverter
    {
        /// <summary>
        /// Called in order to initialize additional information needed for the conversions.
        /// </summary>
        /// <param name="workspace">The workspace used by the conversions</param>
        void Initialize(IWorkspace workspace);

        /// <summary>
        /// Converts a target object into a the matching CLR serialize data.
        /// </summary>
        /// <param name="value">The object to convert</param>
        /// <returns>An array of serialization data containing the key and the value</returns>
        Byte[] Convert(object value);

        /// <summary>
        /// Converts back a switch CLR serialize data into target object.
        /// </summary>
        /// <param name="data">The data that was serialized</param>
        /// <returns>An instance of the matching value</returns>
        Object ConvertBack(Byte[] data);
    }
}
