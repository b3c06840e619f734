/*
 * Registers the busy indicator, dialog and toast services as scoped, so each DI scope gets its own
 * instance and its own JS reference.
 */
using Microsoft.Extensions.DependencyInjection;

namespace AlreMex
{
    public static class ServiceCollectionExtensions
    {
        public static IServiceCollection AddAlreMex(this IServiceCollection services)
        {
            services.AddScoped<RenriraBusyIndicator>();
            services.AddScoped<RenriraDialog>();
            services.AddScoped<RenriraToast>();
            return services;
        }
    }
}
