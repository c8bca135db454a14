/*
 * Runs three controllers through a test server to check how the page code and ViewBag.PageName are
 * set. An action of a BaseController gets Controller.Action for both, with the area put in front.
 * A Permission attribute replaces the action, or both controller and action, in the page code
 * only. Putting the attribute on a controller that does not derive from BaseController makes the
 * request fail with the library's message.
 */
using Evrerel;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Security.Tests;

public class PagesController : BaseController
{
    public string Index() => $"{Permission.GetPageCode()}|{ViewBag.PageName}";

    [Permission(ActionName = "Index")]
    public string Other() => Index();

    [Permission(ActionName = "Edit", ControllerName = "Orders")]
    public string Both() => Index();
}

[Area("Admin")]
public class UsersController : BaseController
{
    public string List() => $"{Permission.GetPageCode()}|{ViewBag.PageName}";
}

public class PlainController : Controller
{
    [Permission(ActionName = "Index")]
    public string Index() => "";
}

public class PageCodeTests
{
    [Fact]
    public async Task BaseControllerSetsThePageCode_AndThePermissionAttributeChangesIt()
    {
        var builder = WebApplication.CreateBuilder();
        builder.WebHost.UseTestServer();
        builder.Services.AddControllers().AddApplicationPart(typeof(PageCodeTests).Assembly);
        Db.AddSecurity(builder.Services, new SqliteConnection("Data Source=:memory:")).AddEntityFrameworkStores<Example.MenuDbContext>();
        await using var app = builder.Build();
        // The area route comes ahead of the default route so that /Admin/Users/List reaches the
        // area controller, and its page code becomes Admin.Users.List.
        app.MapControllerRoute("areas", "{area:exists}/{controller}/{action}");
        app.MapDefaultControllerRoute();
        await app.StartAsync();
        var client = app.GetTestClient();

        Assert.Equal("Pages.Index|Pages.Index", await client.GetStringAsync("/Pages/Index"));
        Assert.Equal("Admin.Users.List|Admin.Users.List", await client.GetStringAsync("/Admin/Users/List"));
        Assert.Equal("Pages.Index|Pages.Other", await client.GetStringAsync("/Pages/Other"));
        Assert.Equal("Orders.Edit|Pages.Both", await client.GetStringAsync("/Pages/Both"));
        var error = await Assert.ThrowsAnyAsync<Exception>(() => client.GetStringAsync("/Plain/Index"));
        Assert.Equal("必须继承BaseController才能使用Permission属性", error.Message);
    }
}
