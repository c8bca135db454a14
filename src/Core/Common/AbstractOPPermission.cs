/*
 * Base permission logic shared by IOPPermission implementations. Each page's rights are an int bit
 * mask in which position n, from 1 to 31, is bit 1 << (n - 1), and the named Can properties read
 * fixed positions, such as 1 for read, 2 for add and 10 for export. SetMainAction chooses the
 * page, and its controller.action code is matched against the Code of the subclass's
 * UserPermissions list; CanDo also needs the subclass's ValidPowerComputer check to pass. Cache
 * resets go through a static token shared by all instances, and licence queries are forwarded to
 * the injected license manager.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using Microsoft.AspNetCore.Http;
using System;
using Evrerel.Core.Models;
using System.Threading;
using Evrerel.Core.License;

namespace Evrerel.Core.Common
{


    public abstract class AbstractOPPermission : IOPPermission
    {
        private readonly IHttpContextAccessor _context;
        protected string ActionName;
        protected string ControllerName;
        private int? permission;
        /// <summary>
        /// Static, so it is shared by every instance and request; subclasses attach it to cache
        /// entries so that ResetCache() expires all of them at once.
        /// </summary>
        protected static CancellationTokenSource ResetCacheToken = new CancellationTokenSource();

        protected IPrincipal User
        {
            get { return _context?.HttpContext.User; }
        }

        protected IHttpContextAccessor Context => _context;

        protected readonly ILicenseManage<SystemLicense> LicenseManage;
        public AbstractOPPermission(IHttpContextAccessor context, ILicenseManage<SystemLicense> licenseManage)
        {
            _context = context;
            LicenseManage = licenseManage;

        }


        /// <summary>
        /// 重置所有缓存
        /// </summary>
        public  void ResetCache()
        {
            // Swaps in a fresh token first, so entries cached after the reset attach to the new
            // token and each old token is cancelled by one reset only; then cancels it if live.
            var old = Interlocked.Exchange(ref AbstractOPPermission.ResetCacheToken, new CancellationTokenSource());
            // Only a live, cancellable source is cancelled, and cancelling it expires every cache
            // entry whose expiration token was built from it.
            if (old != null && !old.IsCancellationRequested &&
                old.Token.CanBeCanceled)
            {
                old.Cancel();
                old.Dispose();
            }
        }
        /// <summary>
        /// 重置指定用户缓存
        /// </summary>
        /// <param name="userIds">用户ID</param>
        public abstract void ResetCache(IEnumerable<string> userIds);


        #region 公开属性


        public bool CanAdd
        {
            get { return CanDo(2); }
        }

        public bool CanCancelConfirm
        {
            get { return CanDo(7); }
        }

        public bool CanConfirm
        {
            get { return CanDo(6); }
        }

        public bool CanDelete
        {
            get { return CanDo(4); }
        }

        public bool CanEdit
        {
            get { return CanDo(3); }
        }

        public bool CanObsolete
        {
            get { return CanDo(5); }
        }

        public bool CanRead
        {
            get { return CanDo(1); }
        }

        public bool CanSendApproval
        {
            get { return CanDo(8); }
        }

        public bool CanPrint
        {
            get { return CanDo(9); }
        }
        public bool CanExport
        {
            get { return CanDo(10); }
        }

        #endregion


        /// <summary>
        /// Returns false whenever the computer check fails, before the mask is read. Example:
        /// CanDo(3) builds bit 1 &lt;&lt; 2 = 4, and a mask of 6 (binary 110) gives 4 &amp; 6 = 4,
        /// so the result is true; a position above 31 always gives false.
        /// </summary>
        public bool CanDo(int bitPos)
        {
            if (!ValidPowerComputer())
            {
                return false;
            }

            if (bitPos <= 31)
            {
                var bit = 1 << (bitPos - 1);
                return (bit & Permission) == bit;
            }

            return false;
        }


        //操作权限集合 默认不带任何权限
        public virtual int Permission
        {
            get
            {
                // With no permission list or no signed-in principal, no bit is set; a user in the
                // admin role gets int.MaxValue, which sets all 31 positions.
                if (UserPermissions == null || User == null)
                    return 0;
                if (User.IsInRole("admin"))
                {
                    return int.MaxValue;
                }

                var pageCode = $"{ControllerName}.{ActionName}";
                // Both names unset give the code ".", which matches no page.
                if (pageCode == ".")
                {
                    permission = 0;
                    return 0;
                }

                var p = UserPermissions
                    .Where(f => f.Code == pageCode)
                    .Select(s => new
                    {
                        s.Permission
                    }).FirstOrDefault();

                if (p != null)
                {
                    // With an invalid licence only bit 1 survives, so a stored mask of 7 becomes 7
                    // & 1 = 1: read stays, while add and edit are dropped.
                    if (!LicenseIsValid())
                    {
                        permission = p.Permission&1;
                    }
                    else
                    {
                        permission = p.Permission;
                    }
                }
                else
                {
                    permission = 0;
                }

                return permission.Value;
            }

        }

        public virtual void SetMainAction(string actionName, string controllerName)
        {
            ActionName = actionName;
            ControllerName = controllerName;
        }

        public virtual void SetMainAction(string actionName)
        {
            ActionName = actionName;
        }

        /// <summary>
        /// Inverse of GetPositions: each position sets its bit, so [1, 3] gives 1 | 4 = 5. Null or
        /// empty input gives 0, a repeated position changes nothing, and any position outside 1 to
        /// 31 throws.
        /// </summary>
        public virtual int Parse(int[] positions)
        {
            if (positions == null || positions.Count() <= 0)
                return 0;
            int value = 0;
            foreach (var p in positions)
            {
                if (p >= 1 && p <= 31)
                {
                    var bit = 1 << (p - 1);
                    value |= bit;
                }
                else

                    throw new Exception("位置必须在1到31之间");
            }
            return value;
        }

        /// <summary>
        /// Probes every position through CanDo, so each of the 31 calls repeats the computer check
        /// and the Permission lookup; a mask of 5 yields [1, 3].
        /// </summary>
        public virtual int[] GetPositions()
        {
            var res = new List<int>();
            for (var i = 1; i <= 31; i++)
            {
                if (CanDo(i))
                {
                    res.Add(i);
                }
            }
            return res.ToArray();

        }


        /// <summary>
        /// Every permission row becomes a MenuView that is marked active when its Code equals
        /// pageCode. Only rows of the current licence's system are kept, ordered by PageIndex, and
        /// the mask is copied as stored, without the licence reduction that Permission applies.
        /// </summary>
        public IEnumerable<MenuView> GetUserMenus(string pageCode)
        {
            return (from s in UserPermissions
                    select new MenuView()
                    {
                        Id = s.Id,
                        Icon = s.Icon,
                        Code = s.Code,
                        ParentMenuId = s.ParentMenuId,
                        SystemCatalogId = s.SystemCatalogId,
                        Name = s.Name,
                        PageIndex = s.PageIndex,
                        Path = s.Path,
                        Permission = s.Permission,
                        IsLeaf = s.IsLeaf,
                        IsActive = s.Code == pageCode
                    }).Where(f => f.SystemCatalogId == LicenseManage.CurrentLicense.SystemId).OrderBy(o => o.PageIndex).AsEnumerable(); //分类菜单
        }

        public abstract List<MenuPermission> UserPermissions { get; }

        public abstract bool ValidPowerComputer();

        public string GetPageCode()
        {
            return $"{ControllerName}.{ActionName}";
        }

        /// <summary>
        /// Both overloads forward to the abstract IEnumerable overload, so a subclass only has to
        /// implement that one.
        /// </summary>
        public void ResetCache(string[] userIds)
        {
            ResetCache(userIds.AsEnumerable());
        }

        public void ResetCache(string userId)
        {
            ResetCache(new string[] { userId });
        }


        public bool LicenseIsValid()
        {
            return LicenseManage.LicenseValid() && LicenseManage.CurrentLicense?.SystemId == LicenseManage.CurrentLicense?.SystemId;
        }

        public DateTimeOffset GetLicenseExpireTime()
        {
            return LicenseManage.GetStopDate();
        }

        /// <summary>
        /// 许可即将到期提示
        /// </summary>
        /// <returns></returns>
        public bool LicenseExpireSoon()
        {
            return LicenseManage.LicenseExpireSoon();
        }


        public (int employeeLimit, int approverLimit, int computerLimit, int customerLimit) GetLimitQty()
        {
            return LicenseManage.GetLimitQty();
        }
    }
}
