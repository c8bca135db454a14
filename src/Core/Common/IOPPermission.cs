/*
 * Contract for per-request page permission checks used by views and controllers. Callers first
 * choose a page with SetMainAction, then query the bit-mask Permission, the named Can flags or
 * CanDo. It also gives access to the user's menus, licence state and quota limits, and the
 * ResetCache overloads clear cached permission data for everyone or for the given user ids.
 */
using System;
using System.Collections.Generic;
using Evrerel.Core.Models;

namespace Evrerel.Core.Common
{
    public interface IOPPermission
    {
        bool CanRead { get; }
        bool CanAdd { get; }
        bool CanEdit { get; }
        bool CanDelete { get; }
        bool CanObsolete { get; }

        bool CanConfirm { get; }
        bool CanCancelConfirm { get; }
        bool CanSendApproval { get; }

        bool CanPrint { get; }

        bool CanExport { get; }
        /// <summary>
        /// 操作权限集合
        /// </summary>
        int Permission { get; }
        /// <summary>
        /// Positions run from 1 to 31; Parse turns a list of positions into a mask, and
        /// GetPositions lists the positions the current page grants.
        /// </summary>
        bool CanDo(int bitPos);
        void SetMainAction(string actionName);
        void SetMainAction(string actionName,string controllerName);
        int Parse(int[] positions);
        int[] GetPositions();

        /// <summary>
        /// 获取用户菜单
        /// </summary>
        /// <param name="pageCode"></param>
        /// <returns></returns>
        IEnumerable<MenuView> GetUserMenus(string pageCode);

        string GetPageCode();

        /// <summary>
        /// 获取限额
        /// </summary>
        /// <returns></returns>
        (int employeeLimit, int approverLimit, int computerLimit, int customerLimit) GetLimitQty();



        
        /// <summary>
        /// 重置所有缓存
        /// </summary>
        void ResetCache();
        /// <summary>
        /// 重置指定用户缓存
        /// </summary>
        /// <param name="userIds">用户ID</param>
        void ResetCache(IEnumerable<string> userIds);
        void ResetCache(string[] userIds);
        void ResetCache(string userId);
        /// <summary>
        /// 系统许可是否有效
        /// </summary>
        bool LicenseIsValid();

       /// <summary>
       /// 许可即将到期时返回true
       /// </summary>
       /// <returns></returns>
        bool LicenseExpireSoon();

        DateTimeOffset GetLicenseExpireTime();

    }
}
