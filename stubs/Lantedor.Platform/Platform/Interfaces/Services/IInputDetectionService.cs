// Stand-in for the host's Lantedor.Platform.Interfaces.Services.IInputDetectionService; the host is not shipped.
namespace Lantedor.Platform.Interfaces.Services
{
    public interface IInputDetectionService
    {
        void ResumeFromIdle();
    }
}
