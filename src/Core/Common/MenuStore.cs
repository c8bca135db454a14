using Microsoft.EntityFrameworkCore;
using Evrerel.Core.Menu;
using Evrerel.Core.Models;

namespace Evrerel.Core.Common
{
    /// <summary>
    /// Takes the plain DbContext, so any context registered as DbContext must hold these entity
    /// sets.
    /// </summary>
    public class LeftMenuStore: MenuStore<LeftMenu>
    {
        public LeftMenuStore(DbContext context) : base(context)
        {

        }
    }

    /// <summary>
    /// Binds the context type to the base DbContext, so the store works through Context.Set for
    /// each entity.
    /// </summary>
    public class MenuStore<TMenu> : MenuStore<TMenu, DbContext> where TMenu : LeftMenu
    {

        public MenuStore(DbContext context) : base(context)
        {

        }

    }

    /// <summary>
    /// menuStore
    /// </summary>
    /// <typeparam name="TMenu"></typeparam>
    /// <typeparam name="TContext"></typeparam>
    public class MenuStore<TMenu, TContext> : IMenuStore<TMenu>, IMenuDbContext<TMenu>
        where TContext : DbContext
        where TMenu : LeftMenu
    {


        #region Database



        /// <summary>
        /// Each set is fetched through Set on every access; an entity type missing from the model
        /// throws only when the set is queried.
        /// </summary>
        public TContext Context { get; private set; }
        public DbSet<TMenu> Menus => Context.Set<TMenu>();

        public DbSet<MenuPermission> MenuPermissions => Context.Set<MenuPermission>();

        public DbSet<MenuComputerWhiteList> MenuComputerWhiteList => Context.Set<MenuComputerWhiteList>();
        public DbSet<MultiLanguage> MultiLanguages => Context.Set<MultiLanguage>();

        public DbSet<UserOpPermission> UserOpPermissions => Context.Set<UserOpPermission>();



        public DbSet<SystemGroup> SystemGroups => Context.Set<SystemGroup>();

        public DbSet<SystemGroupUser> SystemGroupUsers => Context.Set<SystemGroupUser>();

        public DbSet<SystemGroupPermission> SystemGroupPermissions => Context.Set<SystemGroupPermission>();




        public MenuStore(TContext context)
        {
            Context = context;
        }




        #endregion


    }
}
