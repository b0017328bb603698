using System;

#nullable disable
namespace Lantedor.Archiver.Common.Helpers;

public static class SerializationHelper
{
    /// Will call the delegate and fallback on a default instance on failure.
    /// <param name="xml">The XML string.</param>
    /// <param name="deserialize">The deserialize static method.</param>
    /// <typeparam name="T">The object type.</typeparam>
    public static T TryDeserialize<T>(string xml, Func<string, T> deserialize) where T : class, new()
    {
      // Null, empty or whitespace input gives a default instance without calling the delegate.
      if (string.IsNullOrWhiteSpace(xml))
        return new T();
      try
      {
        T result = deserialize(xml);
        // A delegate that returns null also gets a default instance, so callers never receive
        // null.
        if (result == null)
          result = new T();
        return result;
      }
      catch (Exception ex)
      {
        // Any parse failure is swallowed and replaced by defaults, so bad settings are silently
        // reset.
        return new T();
      }
    }
}
