/*
 * Registers the app's routes in the shared route table when the application starts.
 */
using System.Web;
using System.Web.Routing;

namespace PreciseTime
{
    public class MvcApplication : HttpApplication
    {
        protected void Application_Start()
        {
            RouteConfig.RegisterRoutes(RouteTable.Routes);
        }
    }
}
