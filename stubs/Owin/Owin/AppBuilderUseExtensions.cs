// Stand-in for Owin's AppBuilderUseExtensions (the OWIN libraries are not served here).
namespace Owin
{
    public static class AppBuilderUseExtensions
    {
        public static IAppBuilder Use<T>(this IAppBuilder app, params object[] args)
        {
            return app.Use(typeof(T), args);
        }
    }
}
