// Stand-in for RazorEngine's RazorEngine.Engine (RazorEngine is not served here): the shared template service.
using RazorEngine.Templating;

namespace RazorEngine
{
    public static class Engine
    {
        public static IRazorEngineService Razor { get; } = new RazorEngineService();
    }
}
