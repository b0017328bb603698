namespace Lantedor.Playback.Interfaces.Cloud
{
    /// <summary>
    /// Marks a service that an <see cref="ICloudFactory{T}"/> builds.
    /// </summary>
    public interface ICloudService
    {
    }

    /// <summary>
    /// A cloud factory whatever service it builds; the generic form names the service.
    /// </summary>
    public interface ICloudFactory
    {
    }
}
