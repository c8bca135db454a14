/*
 * Concrete IOPPermission that loads each user's menu permission list from the menu store and keeps
 * it in the memory cache under the user's id. An entry lasts for one day of sliding expiration and
 * is dropped sooner when that user's key is removed or when the shared reset token is cancelled.
 * It also enforces per-menu computer limits by matching the caller's resolved host name against a
 * whitelist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Caching.Memory;
using Evrerel.Core.License;
using Evrerel.Core.Menu;
using Evrerel.Core.Models;

namespace Evrerel.Core.Common
{
    public class LeftMenuPermission : AbstractOPPermission
    {
        private readonly IMemoryCache _cache;

        private readonly IMenuStore<LeftMenu> _db;

        /// <summary>
        /// 无权限对象
        /// </summary>
        /// <returns></returns>
        public static LeftMenuPermission NoPermission()
        {
            // With no cache, context or license manager, UserPermissions is empty and User is
            // null, so Permission is 0 and every CanDo returns false.
            return new LeftMenuPermission(null, null, null, null);
        }

        public LeftMenuPermission(IMemoryCache memoryCache, IMenuStore<LeftMenu> menuStore, ILicenseManage<SystemLicense> licenseManage,IHttpContextAccessor context) : base(context, licenseManage)
        {
            _cache = memoryCache;
            _db = menuStore;
        }







        public override void ResetCache(IEnumerable<string> userIds)
        {
            if (_cache != null && userIds != null)
            {
                foreach (var userId in userIds)
                {
                    _cache.Remove(userId);
                }
            }
        }




        public override List<MenuPermission> UserPermissions
        {
            get
            {
                if (User == null || _cache == null)
                {
                    return new List<MenuPermission>();
                }


                var userId = User.GetUserId();
                var systemId = LicenseManage.CurrentLicense?.SystemId;  

                // The key is the user id alone, so the language and system id captured when the
                // entry was created stay in use until it expires or is reset.
                var value = _cache.GetOrCreate(userId, entry =>
                {
                    var lang=User.UserLanguage();

                    var op = new MemoryCacheEntryOptions()
                            .SetPriority(CacheItemPriority.High)
                            .SetSlidingExpiration(TimeSpan.FromDays(1))
                            .AddExpirationToken(new Microsoft.Extensions.Primitives.CancellationChangeToken(ResetCacheToken.Token));
                    entry.SetOptions(op);

                    
                     return _db.GetMenus( systemId, lang, userId!);
                    

                });


                return value;
            }
        }

        public override bool ValidPowerComputer()
        {
            var pageCode = $"{ControllerName}.{ActionName}";
            if (pageCode == ".")
            {
                return false;
            }
            var res = UserPermissions.FirstOrDefault(f => f.Code == pageCode);
            if (res != null)
            {
                // Menus without a computer limit pass. Limited ones pass only when the remote
                // address reverse-resolves to a name whitelisted for this menu's Id, and an empty
                // name never matches.
                if (!res.LimitComputer)
                {
                    return true;
                }
                else
                {
                    var ip = Context?.HttpContext.Connection.RemoteIpAddress.ToString();
                    string computerName = NetTools.DetermineCompName(ip);//电脑名称
                    var whiteListed = !string.IsNullOrEmpty(computerName) && _db.MenuComputerWhiteList.Any(f => f.ComputerName == computerName && f.LeftMenuId == res.Id);
                    if (whiteListed)
                        return true;
                    else
                        return false;
                }

            }
            else
                return false;
        }
    }
}
