using System.Collections.Generic;

using AutoMapper;

namespace TelroTo.Common.Helpers
{
    /// <summary>
    /// Maps through the static AutoMapper <see cref="Mapper"/>, which the profiles' own converters
    /// also call. The first helper built initialises it with its profiles; later helpers use the
    /// mapper as it is.
    /// </summary>
    public class MappingHelper : IMappingHelper
    {
        private static readonly object InitializationLock = new object();
        private static bool _initialized;

        public MappingHelper(IEnumerable<Profile> profiles)
        {
            lock (InitializationLock)
            {
                if (_initialized)
                {
                    return;
                }

                Mapper.Initialize(configuration =>
                {
                    foreach (var profile in profiles)
                    {
                        configuration.AddProfile(profile);
                    }
                });
                _initialized = true;
            }
        }

        public TDestination Map<TSource, TDestination>(TSource source)
        {
            return Mapper.Map<TSource, TDestination>(source);
        }

        public TDestination Map<TSource, TDestination>(TSource source, TDestination destination)
        {
            return Mapper.Map(source, destination);
        }
    }
}
