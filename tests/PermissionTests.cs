/*
 * Checks the permission service that Db builds over its seeded SQLite data: the services that
 * registration yields, the rights left under a refused licence, the menu list, caching, the
 * computer whitelist and position parsing. Each Request makes a new scope and HttpContext for one
 * user and page, so a stale right seen after Change comes from the cache.
 */
using System.Net;
using System.Security.Claims;
using Evrerel.Core.Common;
using Evrerel.Core.Menu;
using Evrerel.Core.Models;
using Example;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Security.Tests;

public class PermissionTests
{
    /// <summary>
    /// The admin role claim: with it even "boss", who has no permission rows, holds all 31
    /// positions on a page that has a menu.
    /// </summary>
    private static readonly Claim Admin = new(ClaimTypes.Role, "admin");

    [Fact]
    public void Registration_GivesLeftMenuPermissionOverTheStore_AndKeepsAStoreAddedFirst()
    {
        using var db = new Db();
        var services = db.Services.CreateScope().ServiceProvider;
        Assert.IsType<LeftMenuPermission>(services.GetRequiredService<IOPPermission>());
        Assert.IsType<MenuStore<LeftMenu, MenuDbContext>>(services.GetRequiredService<IMenuStore<LeftMenu>>());

        // LeftMenuStore is registered before AddEntityFrameworkStores, which then keeps it and
        // adds no MenuStore.
        using var custom = new Db(leftMenuStore: true);
        var store = custom.Services.CreateScope().ServiceProvider.GetRequiredService<IMenuStore<LeftMenu>>();
        Assert.IsType<LeftMenuStore>(store);
        // The store combines u1's own 13 with g1's 2 into 15 and does not apply the refused
        // licence, which cuts the same page to read only, 1, in the next test.
        Assert.Equal(15, store.GetMenus("S1", null, "u1").Single(m => m.Id == "m1").Permission);
    }

    [Fact]
    public void Rights_RefusedLicenceLeavesReadOnly_AdminHoldsAll_PageWithNoMenuNone()
    {
        using var db = new Db();
        var user = db.Request("Home.Index", "u1");
        Assert.Equal(1, user.Permission);
        Assert.True(user.CanRead);
        Assert.False(user.CanEdit);

        var admin = db.Request("Home.Index", "boss", Admin);
        Assert.True(admin.CanRead && admin.CanAdd && admin.CanEdit && admin.CanDelete && admin.CanObsolete && admin.CanConfirm
            && admin.CanCancelConfirm && admin.CanSendApproval && admin.CanPrint && admin.CanExport);
        Assert.Equal(Enumerable.Range(1, 31), admin.GetPositions());

        // Nope.Index has no menu, so even an admin holds no position and u1 holds 0.
        Assert.Empty(db.Request("Nope.Index", "boss", Admin).GetPositions());
        Assert.Equal(0, db.Request("Nope.Index", "u1").Permission);
    }

    [Fact]
    public void Menus_OfTheLicencedSystem_InPageOrder_WithRightsAndNamesInTheUsersLanguage()
    {
        using var db = new Db();
        var menus = db.Request("Home.Index", "u1", new Claim("locale", "en")).GetUserMenus("Home.Index").ToList();
        // m3 belongs to S2, not the licensed S1, so it is left out; the rest follow PageIndex 1,
        // 2, 3.
        Assert.Equal(new[] { "m2", "m1", "m4" }, menus.Select(m => m.Id));
        Assert.Equal(new[] { false, true, false }, menus.Select(m => m.IsActive));
        // The listed rights are not cut by the licence: m1 shows 15, and m2, on which u1 has no
        // row, still appears with 0.
        Assert.Equal(new[] { 0, 15, 1 }, menus.Select(m => m.Permission));
        Assert.Equal(new[] { "列表", "Home", "安全" }, menus.Select(m => m.Name));
    }

    [Fact]
    public void Cache_ShowsAChangedRightOnlyAfterItsReset()
    {
        using var db = new Db();
        Assert.True(db.Request("Home.Index", "u1").CanRead);
        // 12 clears bit 0 (read) from 13, yet the next request still sees the cached 13.
        db.Change(d => d.UserOpPermissions.Find("p1")!.Permission = 12);
        Assert.True(db.Request("Home.Index", "u1").CanRead);
        db.Request("Home.Index", "u1").ResetCache("u1");
        Assert.False(db.Request("Home.Index", "u1").CanRead);

        db.Change(d => d.UserOpPermissions.Find("p1")!.Permission = 13);
        Assert.False(db.Request("Home.Index", "u1").CanRead);
        db.Request("Home.Index", "u1").ResetCache();
        Assert.True(db.Request("Home.Index", "u1").CanRead);
    }

    [Fact]
    public void ComputerWhitelist_OpensALimitedPageOnlyToAComputerListedOnThatMenu()
    {
        using var db = new Db();
        var name = Dns.GetHostEntry(IPAddress.Loopback).HostName;
        Assert.False(db.Request("Home.Secure", "u1").CanRead);
        db.Change(d => d.MenuComputerWhiteList.Add(new MenuComputerWhiteList { Id = "w1", LeftMenuId = "m1", ComputerName = name }));
        Assert.False(db.Request("Home.Secure", "u1").CanRead);
        db.Change(d => d.MenuComputerWhiteList.Add(new MenuComputerWhiteList { Id = "w2", LeftMenuId = "m4", ComputerName = name }));
        Assert.True(db.Request("Home.Secure", "u1").CanRead);

        // 192.0.2.1 (TEST-NET-1) has no reverse DNS record: the page is refused, not failed.
        var unnamed = db.Request("Home.Secure", "u1");
        // The address changes after Request and the page is still refused, so the whitelist is
        // checked against the address that holds when CanRead is read.
        db.Services.GetRequiredService<IHttpContextAccessor>().HttpContext!.Connection.RemoteIpAddress = IPAddress.Parse("192.0.2.1");
        Assert.False(unnamed.CanRead);
    }

    [Fact]
    public void Parse_SetsTheBitOfEachPosition_AndRefusesOnePast31()
    {
        var permission = LeftMenuPermission.NoPermission();
        // Position n sets bit n−1, so {1, 3} gives 1 + 4 = 5; no positions give 0, and 32, one
        // past the last position, throws.
        Assert.Equal(5, permission.Parse(new[] { 1, 3 }));
        Assert.Equal(0, permission.Parse(new int[0]));
        Assert.Throws<Exception>(() => permission.Parse(new[] { 32 }));
    }

    [Fact]
    public void NoPermission_HoldsNoRightAndNoMenu()
    {
        var none = LeftMenuPermission.NoPermission();
        Assert.Equal(0, none.Permission);
        Assert.False(none.CanRead);
        Assert.Empty(none.GetUserMenus("Home.Index"));
    }
}
