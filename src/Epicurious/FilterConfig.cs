/*
 * Registers two global MVC filters: HandleErrorAttribute, and ActionNameFilter, which resets the
 * controller and action route values before every action.
 */
using System.Web;
using System.Web.Mvc;

namespace Epicurious
{
    public class FilterConfig
    {
        public static void RegisterGlobalFilters(GlobalFilterCollection filters)
        {
            filters.Add(new HandleErrorAttribute());
            filters.Add(new ActionNameFilter());
        }
    }

    public class ActionNameFilter : ActionFilterAttribute
    {
        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            filterContext.RouteData.Values["controller"] = filterContext.ActionDescriptor.ControllerDescriptor.ControllerName;
            // Default view lookup reads the action route value, so views resolve by the C# method
            // name even when the request's action text differs; the cast throws for non-reflected
            // descriptors.
            filterContext.RouteData.Values["action"] = ((ReflectedActionDescriptor)filterContext.ActionDescriptor).MethodInfo.Name;
        }
    }
}
