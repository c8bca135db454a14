using System.Net;
using System.Security.Claims;
using Evrerel.Core.Common;
using Evrerel.Core.License;
using Evrerel.Core.Menu;
using Evrerel.Core.Models;
using Example;
using Microsoft.AspNetCore.Http;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Stubs;

namespace Security.Tests;

/// <summary>
/// The library joined as the README says, over an in-memory SQLite database holding menus m1
/// Home.Index (index 2, named "Home" in en), m2 Home.List (index 1), m3 Other.Index of system S2
/// and m4 Home.Secure (index 3, whitelisted computers only). u1 holds 13 on m1 and 1 on m4, and 2
/// on m1 through group g1; u2 and group g2 hold rights on m1 that are not u1's.
/// </summary>
public sealed class Db : IDisposable
{
    private readonly SqliteConnection connection = new("Data Source=:memory:");
    public readonly ServiceProvider Services;

    public Db(bool leftMenuStore = false)
    {
        connection.Open();
        var services = new ServiceCollection();
        var menu = AddSecurity(services, connection);
        if (leftMenuStore)
        {
            services.AddScoped<DbContext>(sp => sp.GetRequiredService<MenuDbContext>());
            menu.AddMenuStore<LeftMenuStore>();
        }
        menu.AddEntityFrameworkStores<MenuDbContext>();
        Services = services.BuildServiceProvider();
        Change(db =>
        {
            db.Database.EnsureCreated();
            db.Menus.AddRange(
                new LeftMenu { Id = "m1", Code = "Home.Index", Name = "首页", PageIndex = 2, SystemCatalogId = "S1" },
                new LeftMenu { Id = "m2", Code = "Home.List", Name = "列表", PageIndex = 1, SystemCatalogId = "S1" },
                new LeftMenu { Id = "m3", Code = "Other.Index", Name = "其他", PageIndex = 0, SystemCatalogId = "S2" },
                new LeftMenu { Id = "m4", Code = "Home.Secure", Name = "安全", PageIndex = 3, SystemCatalogId = "S1", LimitComputer = true });
            db.MultiLanguages.Add(new MultiLanguage { Id = "l1", LeftMenuId = "m1", Language = "en", Name = "Home" });
            db.UserOpPermissions.AddRange(
                new UserOpPermission { Id = "p1", UserId = "u1", LeftMenuId = "m1", Permission = 13 },
                new UserOpPermission { Id = "p2", UserId = "u1", LeftMenuId = "m4", Permission = 1 },
                new UserOpPermission { Id = "p3", UserId = "u2", LeftMenuId = "m1", Permission = 32 });
            db.SystemGroupUsers.Add(new SystemGroupUser { Id = "gu1", SystemGroupId = "g1", UserId = "u1" });
            db.SystemGroupPermissions.AddRange(
                new SystemGroupPermission { Id = "gp1", SystemGroupId = "g1", LeftMenuId = "m1", Permission = 2 },
                new SystemGroupPermission { Id = "gp2", SystemGroupId = "g2", LeftMenuId = "m1", Permission = 16 });
        });
    }

    /// <summary>
    /// What the application registers before AddEntityFrameworkStores, with the licence stand-in for system S1.
    /// </summary>
    public static MenuBuilder AddSecurity(IServiceCollection services, SqliteConnection connection)
    {
        services.AddMemoryCache();
        services.AddHttpContextAccessor();
        services.AddDbContext<MenuDbContext>(o => o.UseSqlite(connection));
        services.AddSingleton<ILicenseManage<SystemLicense>>(new RefusingLicenseManage("S1"));
        return services.AddLeftMenu();
    }

    public void Change(Action<MenuDbContext> change)
    {
        using var scope = Services.CreateScope();
        var db = scope.ServiceProvider.GetRequiredService<MenuDbContext>();
        change(db);
        db.SaveChanges();
    }

    /// <summary>
    /// The permission of a request from 127.0.0.1 by the user, on the page "Controller.Action".
    /// </summary>
    public IOPPermission Request(string page, string user, params Claim[] claims)
    {
        var scope = Services.CreateScope();
        var context = new DefaultHttpContext { RequestServices = scope.ServiceProvider };
        context.User = new ClaimsPrincipal(new ClaimsIdentity(claims.Append(new Claim(ClaimTypes.NameIdentifier, user)), "test"));
        context.Connection.RemoteIpAddress = IPAddress.Loopback;
        Services.GetRequiredService<IHttpContextAccessor>().HttpContext = context;
        var permission = scope.ServiceProvider.GetRequiredService<IOPPermission>();
        var names = page.Split('.');
        permission.SetMainAction(names[1], names[0]);
        return permission;
    }

    public void Dispose()
    {
        Services.Dispose();
        connection.Dispose();
    }
}
