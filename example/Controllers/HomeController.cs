/*
 * Returns the signed-in user's rights, menus, licence state and limits for the Home pages as JSON,
 * and lets a caller reset the cached rights. Index and Export share one report, and Export differs
 * only in which page code the rights are looked up for.
 */
using Evrerel;
using Microsoft.AspNetCore.Mvc;

namespace Example.Controllers
{
    public class HomeController : BaseController
    {
        public IActionResult Index()
        {
            return Report();
        }

        /// <summary>
        /// 使用 Home.Index 页面的权限
        /// </summary>
        [Permission(ActionName = "Index")]
        public IActionResult Export()
        {
            return Report();
        }

        public IActionResult Reset(string? userId)
        {
            // With no userId the parameterless reset is used, and with one only that user's entry
            // is reset; a right changed in the database shows only after such a reset.
            if (string.IsNullOrEmpty(userId))
                Permission.ResetCache();
            else
                Permission.ResetCache(userId);
            return Ok();
        }

        private IActionResult Report()
        {
            var (employeeLimit, approverLimit, computerLimit, customerLimit) = Permission.GetLimitQty();
            // PageCode and PageName may differ: on Export the page code becomes Home.Index while
            // PageName, from the ViewBag, stays Home.Export, as PageCodeTests shows for
            // Pages.Other.
            return Json(new
            {
                PageCode = Permission.GetPageCode(),
                PageName = (string)ViewBag.PageName,
                Permission.Permission,
                Permission.CanRead,
                Permission.CanAdd,
                Permission.CanEdit,
                Permission.CanDelete,
                Permission.CanObsolete,
                Permission.CanConfirm,
                Permission.CanCancelConfirm,
                Permission.CanSendApproval,
                Permission.CanPrint,
                Permission.CanExport,
                Positions = Permission.GetPositions(),
                Menus = Permission.GetUserMenus(Permission.GetPageCode()),
                LicenseIsValid = Permission.LicenseIsValid(),
                LicenseExpireTime = Permission.GetLicenseExpireTime(),
                LicenseExpireSoon = Permission.LicenseExpireSoon(),
                Limits = new { employeeLimit, approverLimit, computerLimit, customerLimit }
            });
        }
    }
}
