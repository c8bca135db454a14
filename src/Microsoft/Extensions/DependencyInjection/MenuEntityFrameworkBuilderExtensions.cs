using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Evrerel.Core.Common;
using Evrerel.Core.Menu;
using Evrerel.Core.Models;

namespace Microsoft.Extensions.DependencyInjection
{
    /// <summary>
    /// Extension methods for Menu framework operations.
    /// </summary>
    public static class MenuEntityFrameworkBuilderExtensions
    {
        /// <summary>
        /// Adds an Entity Framework implementation of Menu information stores.
        /// </summary>
        /// <typeparam name="TContext">The Entity Framework database context to use.</typeparam>
        /// <param name="builder">The <see cref="MenuBuilder"/> instance this method extends.</param>
        /// <returns>The <see cref="MenuBuilder"/> instance this method extends.</returns>
        public static MenuBuilder AddEntityFrameworkStores<TContext>(this MenuBuilder builder)
            where TContext : DbContext, IMenuDbContext<LeftMenu>
        {
            // Fixes the menu type to LeftMenu, so TContext must expose a DbSet of LeftMenu through
            // IMenuDbContext.
            return builder.AddEntityFrameworkStores<TContext,LeftMenu>();
        }
        
        /// <summary>
        /// Adds an Entity Framework implementation of Menu information stores.
        /// </summary>
        /// <typeparam name="TContext">The Entity Framework database context to use.</typeparam>
        /// <typeparam name="TMenu">The type of Menu.</typeparam>
        /// <param name="builder">The <see cref="MenuBuilder"/> instance this method extends.</param>
        /// <returns>The <see cref="MenuBuilder"/> instance this method extends.</returns>
        public static MenuBuilder AddEntityFrameworkStores<TContext, TMenu>(this MenuBuilder builder)
            where TMenu : class
            where TContext : DbContext, IMenuDbContext<TMenu>
        {
            // Registers against builder.MenuType, not TMenu; the two differ if the builder was
            // made for another menu type, and the store is then built for MenuType.
            AddStores(builder.Services,builder.MenuType, typeof(TContext));
            return builder;
        }
        
        private static void AddStores(IServiceCollection services,Type menuType, Type contextType)
        {
            // Closes the open generic store over the runtime menu and context types, so the
            // context type must satisfy the store's DbContext constraint or MakeGenericType
            // throws.
            var storeType = typeof(MenuStore<,>).MakeGenericType(menuType,contextType);
            var serviceType = typeof(IMenuStore<>).MakeGenericType(menuType);
            // TryAdd keeps any store registered earlier, such as one added through
            // MenuBuilder.AddMenuStore before this call.
            services.TryAddScoped(serviceType, storeType);
            // The permission service is always LeftMenuPermission, whatever menu type was chosen,
            // unless an IOPPermission was registered first.
            services.TryAddScoped<IOPPermission,LeftMenuPermission>();
            

        }
        /// <summary>
        /// 添加左侧菜单
        /// </summary>
        /// <param name="services"></param>
        /// <returns></returns>
        public static MenuBuilder AddLeftMenu(this IServiceCollection services)
        {
            return services.AddMenu<LeftMenu>();
        }

        /// <summary>
        /// 用自定义菜单类型添加菜单
        /// </summary>
        /// <typeparam name="TMenu"></typeparam>
        /// <param name="services"></param>
        /// <returns></returns>
        public static MenuBuilder AddMenu<TMenu>(this IServiceCollection services) where TMenu : class
        {
            // Only captures the type and collection; nothing is registered until a store method is
            // called on the returned builder.
            return new MenuBuilder(typeof(TMenu), services);
        }

    }
    
    
}
