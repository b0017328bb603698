using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace TelroTo.Business.Storage
{
    /// <summary>
    /// Keeps the service's state as JSON files in its data folder, one file per kind of state.
    /// </summary>
    public class DataStore
    {
        /// <summary>
        /// Versions as text, and the class of a value kept where its base class is declared (the
        /// kinds of updates).
        /// </summary>
        private static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Auto,
            Converters = { new VersionConverter() }
        };

        private readonly object _lock = new object();
        private readonly string _folder;

        public DataStore(string folder)
        {
            _folder = folder;
            Directory.CreateDirectory(folder);
        }

        /// <summary>
        /// The state kept in the file, or a new one when the file is not there yet.
        /// </summary>
        public T Read<T>(string fileName) where T : new()
        {
            lock (_lock)
            {
                var path = Path.Combine(_folder, fileName);
                return File.Exists(path) ? JsonConvert.DeserializeObject<T>(File.ReadAllText(path), JsonSettings) ?? new T() : new T();
            }
        }

        /// <summary>
        /// Writes the state to a new file first, so a failed write leaves the former state whole.
        /// </summary>
        public void Write<T>(string fileName, T value)
        {
            lock (_lock)
            {
                var path = Path.Combine(_folder, fileName);
                File.WriteAllText(path + ".new", JsonConvert.SerializeObject(value, Formatting.Indented, JsonSettings));
                if (File.Exists(path))
                {
                    File.Delete(path);
                }

                File.Move(path + ".new", path);
            }
        }
    }
}
