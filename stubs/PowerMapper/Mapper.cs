// Stand-in for the PowerMapper library, which the package registry doesn't serve; it hands the
// real work on to Mapster. Only the members LicenceDb uses are here.
using Mapster;

namespace PowerMapper
{
    public enum MemberMapOptions
    {
        Diagnostics
    }

    public interface IMapperConfiguration
    {
        void WithOptions(MemberMapOptions options);
    }

    public interface IMapperContainer
    {
        IMapperConfiguration Configure<TSource, TTarget>();
        TTarget Map<TSource, TTarget>(TSource source);
    }

    public static class Mapper
    {
        public static IMapperContainer CreateContainer()
        {
            return new MapsterContainer();
        }

        // Each container has its own Mapster configuration, so settings never leak between containers.
        private class MapsterContainer : IMapperContainer
        {
            private readonly TypeAdapterConfig _config = new TypeAdapterConfig();

            public IMapperConfiguration Configure<TSource, TTarget>()
            {
                _config.ForType<TSource, TTarget>();
                return new MapsterConfiguration();
            }

            public TTarget Map<TSource, TTarget>(TSource source)
            {
                if (source == null) return default(TTarget);
                return source.Adapt<TSource, TTarget>(_config);
            }
        }

        private class MapsterConfiguration : IMapperConfiguration
        {
            public void WithOptions(MemberMapOptions options)
            {
                // Mapster's errors already name the failing member, so Diagnostics needs nothing
                // more; the mapping is still built on the first Map, where LicenceDb catches errors.
            }
        }
    }
}
