/*
 * Carries the chosen menu type and the service collection through fluent registration calls.
 * AddMenuStore registers the given class as a scoped IMenuStore closed over MenuType, so a store
 * for LeftMenu is resolved as IMenuStore<LeftMenu>, and each call returns the same builder for
 * chaining.
 */
using System;
using Microsoft.Extensions.DependencyInjection;
using Evrerel.Core.Common;
using Evrerel.Core.Menu;

namespace Evrerel.Core.Menu
{
    public class MenuBuilder
    {
        public MenuBuilder(Type menu, IServiceCollection services)
        {
            MenuType = menu;
            Services = services;
        }

        /// <summary>当前菜单类型</summary>
        public Type MenuType { get; private set; }

        /// <summary>Gets the <see cref="IServiceCollection"/> services are attached to.</summary>
        public IServiceCollection Services { get; private set; }

        /// <summary>注册Scoped服务</summary>
        private MenuBuilder AddScoped(Type serviceType, Type concreteType)
        {
            Services.AddScoped(serviceType, concreteType);
            return this;
        }



        public virtual MenuBuilder AddMenuStore<T>() where T : class
        {
            return AddScoped(typeof(IMenuStore<>).MakeGenericType(MenuType), typeof(T));
        }
    }


}
