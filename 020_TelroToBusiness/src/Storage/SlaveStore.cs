namespace TelroTo.Business.Storage
{
    /// <summary>
    /// The slaves of the main update service (<see cref="StoredSlaves"/>).
    /// </summary>
    public class SlaveStore : StateStore<StoredSlaves>
    {
        private const string FileName = "slaves.json";

        public SlaveStore(DataStore dataStore) : base(dataStore, FileName)
        {
        }
    }
}
