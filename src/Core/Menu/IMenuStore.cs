/*
 * Menu store contract: a computer whitelist table and a query for one user's menus in one system;
 * in the tests u1's own 13 and group 2 on m1 come back as 15.
 */
using System.Collections.Generic;
using Microsoft.EntityFrameworkCore;
using Evrerel.Core.Models;

namespace Evrerel.Core.Menu
{
    public interface IMenuStore<TMenu> where TMenu : class
    {
        DbSet<MenuComputerWhiteList> MenuComputerWhiteList { get; }

        /// <summary>
        /// 获取用户在指定系统中的菜单及操作权限, 名称取指定语言
        /// </summary>
        List<MenuPermission> GetMenus(string? systemId, string? lang, string userId);
    }
}
