using System;

namespace TelroTo.Business.Storage
{
    /// <summary>
    /// The slaves of the main update service (<see cref="StoredSlaves"/>). Every change is written at
    /// once, so a restart reads it back.
    /// </summary>
    public class SlaveStore
    {
        private const string FileName = "slaves.json";

        private readonly object _lock = new object();
        private readonly DataStore _dataStore;
        private readonly StoredSlaves _slaves;

        public SlaveStore(DataStore dataStore)
        {
            _dataStore = dataStore;
            _slaves = dataStore.Read<StoredSlaves>(FileName);
        }

        public T Read<T>(Func<StoredSlaves, T> read)
        {
            lock (_lock)
            {
                return read(_slaves);
            }
        }

        public void Update(Action<StoredSlaves> change)
        {
            lock (_lock)
            {
                change(_slaves);
                _dataStore.Write(FileName, _slaves);
            }
        }
    }
}
