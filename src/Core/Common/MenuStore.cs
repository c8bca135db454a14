/*
 * Entity Framework Core store that exposes the menu and permission tables of a DbContext and
 * builds a user's menu permission list. LeftMenuStore and MenuStore<TMenu> only fix the generic
 * arguments of MenuStore<TMenu, TContext>, which does the work. Each DbSet property calls
 * Context.Set every time it is read.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Evrerel.Core.Menu;
using Evrerel.Core.Models;

namespace Evrerel.Core.Common
{
    public class LeftMenuStore: MenuStore<LeftMenu>
    {
        public LeftMenuStore(DbContext context) : base(context)
        {

        }
    }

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

        /// <summary>
        /// Language rows and rights are read into memory first, so the per-menu lookups below run
        /// in memory. A menu with no matching rights gets mask 0, and a menu with no translation
        /// keeps its own Name.
        /// </summary>
        public List<MenuPermission> GetMenus(string? systemId, string? lang, string userId)
        {
            // 用户本人的权限与所属用户组的权限按位合并
            var groupIds = SystemGroupUsers.Where(f => f.UserId == userId).Select(s => s.SystemGroupId);
            // groupIds stays a query, so the Contains inside it becomes part of the same database
            // query; Concat keeps duplicate rows, and the OR below absorbs them.
            var rights = UserOpPermissions.Where(f => f.UserId == userId).Select(s => new { s.LeftMenuId, s.Permission })
                .Concat(SystemGroupPermissions.Where(f => groupIds.Contains(f.SystemGroupId)).Select(s => new { s.LeftMenuId, s.Permission }))
                .ToList();
            var names = MultiLanguages.Where(f => f.Language == lang).ToList();

            // AsEnumerable switches to in-memory evaluation after the system filter, because the
            // projection uses the in-memory lists. Example: a direct right of 3 and a group right
            // of 4 on one menu give 0 | 3 | 4 = 7.
            return Menus.Where(f => f.SystemCatalogId == systemId).AsEnumerable()
                .Select(s => new MenuPermission()
                {
                    Id = s.Id,
                    Code = s.Code,
                    Name = names.FirstOrDefault(f => f.LeftMenuId == s.Id)?.Name ?? s.Name,
                    Path = s.Path,
                    Icon = s.Icon,
                    PageIndex = s.PageIndex,
                    ParentMenuId = s.ParentMenuId,
                    SystemCatalogId = s.SystemCatalogId,
                    IsLeaf = s.IsLeaf,
                    LimitComputer = s.LimitComputer,
                    Permission = rights.Where(f => f.LeftMenuId == s.Id).Aggregate(0, (p, r) => p | r.Permission)
                }).ToList();
        }
    }
}
