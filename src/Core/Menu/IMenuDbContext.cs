/*
 * Lists the Entity Framework Core tables a menu context must expose: the menus of type TMenu,
 * their permissions and computer whitelist, translated names, per-user rights, and system groups
 * with their members and rights.
 */
using Microsoft.EntityFrameworkCore;

using Evrerel.Core.Models;

namespace Evrerel.Core.Menu
{
    public interface IMenuDbContext<TMenu> where TMenu :class
    {
        DbSet<TMenu> Menus { get; }
        DbSet<MenuPermission> MenuPermissions { get; }
        DbSet<MenuComputerWhiteList> MenuComputerWhiteList { get; }
        DbSet<MultiLanguage> MultiLanguages { get; }
        DbSet<UserOpPermission> UserOpPermissions { get; }


        DbSet<SystemGroup> SystemGroups { get; }
        DbSet<SystemGroupUser> SystemGroupUsers { get; }
        DbSet<SystemGroupPermission> SystemGroupPermissions { get; }



    }
}
