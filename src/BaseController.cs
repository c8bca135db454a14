/*
 * Base MVC controller that, before every action, points the request's scoped IOPPermission at the
 * current page and exposes it to views. The page key comes from route values as
 * area.controller.action, or as controller.action when there is no area, so area Sys, controller
 * User and action Index give Sys.User.Index.
 */
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Evrerel.Core.Common;

namespace Evrerel
{
    public class BaseController : Controller
    {
        private IOPPermission? _permission;

        public IOPPermission Permission
        {
            get
            {
                // Resolved once per controller instance from request services and then reused, so
                // the SetMainAction call below and any later checks in the request act on the same
                // object.
                return this._permission ?? (this._permission = HttpContext.RequestServices.GetService<IOPPermission>());
            }
        }
        
        #region 属性
        public string? AreaName
        {
            get { return ControllerContext.RouteData.Values["area"]?.ToString();}
        }
        public string ControllerName
        {
            get
            {
                var areaName= ControllerContext.RouteData.Values["area"]?.ToString();
                var controlName= ControllerContext.RouteData.Values["controller"].ToString();
                return string.IsNullOrEmpty(areaName) ? controlName : $"{areaName}.{controlName}";
                
            }
        }
        protected string ActionName
        {
            get
            {
                return ControllerContext.RouteData.Values["action"].ToString();
            }
        }
        #endregion
        public override void OnActionExecuting(ActionExecutingContext context)
        {
            base.OnActionExecuting(context);
            Permission.SetMainAction(ActionName, ControllerName);
            ViewBag.PageName = GetPageName();
            ViewBag.Permission = Permission;

        }
        
        /// <summary>
        /// 获取用于匹配角色权限集合的页面名(主要包括受限访问的页面)
        /// 有些特别特定的情况下需要改变这里的返回值
        /// </summary>
        /// <returns></returns>
        private string GetPageName()
        {
            return ControllerName + "." + ActionName;
        }
    }
}
