/*
 * Builds AutoMapper configuration from every Profile subclass found in the given assemblies.
 */
using System.Reflection;
using AutoMapper;
using AutoMapper.Configuration;

namespace BriteRen.Common.Configurations
{
    public static class MappingConfiguration
    {
        public static MapperConfiguration Configuration(params Assembly[] assembliesToScan)
        {
            var configExpression = new MapperConfigurationExpression();
            configExpression.AddProfiles(assembliesToScan);
            return new MapperConfiguration(configExpression);
        }

        /// <summary>
        /// Each call builds a fresh MapperConfiguration before creating the mapper, so repeated
        /// calls repeat the assembly scan.
        /// </summary>
        public static IMapper CreateMapper(params Assembly[] assembliesToScan)
        {
            return Configuration(assembliesToScan).CreateMapper();
        }
    }
}
