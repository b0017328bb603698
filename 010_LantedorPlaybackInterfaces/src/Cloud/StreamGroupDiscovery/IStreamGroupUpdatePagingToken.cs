namespace Lantedor.Playback.Interfaces.Cloud.StreamGroupDiscovery
{
    /// <summary>
    /// Where a stream group update query resumes; serialized by the discoverer that made it.
    /// </summary>
    public interface IStreamGroupUpdatePagingToken
    {
    }
}
