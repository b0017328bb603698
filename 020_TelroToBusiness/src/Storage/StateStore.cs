using System;

namespace TelroTo.Business.Storage
{
    /// <summary>
    /// One kind of the service's state, kept in its file of the data folder. Every change is
    /// written at once, so a restart reads it back.
    /// </summary>
    public abstract class StateStore<TState> where TState : new()
    {
        private readonly object _lock = new object();
        private readonly string _fileName;
        private readonly TState _state;

        protected StateStore(DataStore dataStore, string fileName)
        {
            DataStore = dataStore;
            _fileName = fileName;
            _state = dataStore.Read<TState>(fileName);
        }

        /// <summary>
        /// The data folder, where the other kinds of state are kept too.
        /// </summary>
        public DataStore DataStore { get; }

        public T Read<T>(Func<TState, T> read)
        {
            lock (_lock)
            {
                return read(_state);
            }
        }

        public void Update(Action<TState> change)
        {
            lock (_lock)
            {
                change(_state);
                DataStore.Write(_fileName, _state);
            }
        }
    }
}
