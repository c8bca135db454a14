/*
 * Hosts the example with controllers, a memory cache, the SQLite menu database named by the Menu
 * connection string, a licence service that refuses every licence for the configured SystemId, and
 * the menu library over MenuDbContext.
 */
using Evrerel.Core.License;
using Example;
using Microsoft.EntityFrameworkCore;
using Stubs;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddControllers();
builder.Services.AddMemoryCache();
builder.Services.AddHttpContextAccessor();
builder.Services.AddDbContext<MenuDbContext>(o => o.UseSqlite(builder.Configuration.GetConnectionString("Menu")));
builder.Services.AddSingleton<ILicenseManage<SystemLicense>>(new RefusingLicenseManage(builder.Configuration["SystemId"]));
builder.Services.AddLeftMenu().AddEntityFrameworkStores<MenuDbContext>();

var app = builder.Build();
using (var scope = app.Services.CreateScope())
{
    scope.ServiceProvider.GetRequiredService<MenuDbContext>().Database.EnsureCreated();
}
app.UseHeaderSignIn();
app.MapDefaultControllerRoute();
app.Run();
