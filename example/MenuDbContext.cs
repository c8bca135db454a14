/*
 * Entity Framework context over the menu, menu-language, computer whitelist and user and group
 * permission tables; implementing IMenuDbContext<LeftMenu> lets
 * AddEntityFrameworkStores<MenuDbContext> build the menu store on it.
 */
using Evrerel.Core.Menu;
using Evrerel.Core.Models;
using Microsoft.EntityFrameworkCore;

namespace Example
{
    public class MenuDbContext : DbContext, IMenuDbContext<LeftMenu>
    {
        public MenuDbContext(DbContextOptions<MenuDbContext> options) : base(options)
        {
        }

        public DbSet<LeftMenu> Menus { get; set; }
        public DbSet<MenuPermission> MenuPermissions { get; set; }
        public DbSet<MenuComputerWhiteList> MenuComputerWhiteList { get; set; }
        public DbSet<MultiLanguage> MultiLanguages { get; set; }
        public DbSet<UserOpPermission> UserOpPermissions { get; set; }
        public DbSet<SystemGroup> SystemGroups { get; set; }
        public DbSet<SystemGroupUser> SystemGroupUsers { get; set; }
        public DbSet<SystemGroupPermission> SystemGroupPermissions { get; set; }
    }
}
