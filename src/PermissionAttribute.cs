/*
 * Action filter that changes which page an action is checked against. MVC runs a controller's own
 * OnActionExecuting before attribute filters, so SetMainAction here replaces the route-derived
 * names set by BaseController. With no ActionName it does nothing, and without a ControllerName
 * only the action part changes.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using System;

namespace Evrerel;

[AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
public class PermissionAttribute : ActionFilterAttribute
{
    public string? ActionName { get; set; }
    public string? ControllerName { get; set; }

    public override void OnActionExecuting(ActionExecutingContext filterContext)
    {
        if (!string.IsNullOrWhiteSpace(ActionName))
        {
            if (filterContext.Controller is BaseController controller)
            {

                if (!string.IsNullOrWhiteSpace(ControllerName))
                {
                    controller.Permission.SetMainAction(ActionName, ControllerName);
                }
                else
                {
                    controller.Permission.SetMainAction(ActionName);
                }
            }
            else
                throw new Exception("必须继承BaseController才能使用Permission属性");
        }



    }
}
