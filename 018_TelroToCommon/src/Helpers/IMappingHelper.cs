namespace TelroTo.Common.Helpers
{
    /// <summary>
    /// Maps objects between the layers (web, business, online service) with the AutoMapper profiles
    /// of the update service.
    /// </summary>
    public interface IMappingHelper
    {
        TDestination Map<TSource, TDestination>(TSource source);

        /// <summary>
        /// Maps onto an existing destination object and returns it.
        /// </summary>
        TDestination Map<TSource, TDestination>(TSource source, TDestination destination);
    }
}
