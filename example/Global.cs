/*
 * Registers the app's routes once at application start, when a Router is built over the shared
 * route table. Each route maps a URL pattern to an OrdersController action, except one that maps
 * to a Web Forms page.
 */
using System;
using System.Web;
using System.Web.Routing;
using ASNA.Palooza.Lab2014.JsonLib;

namespace Example
{
  /// <summary>
  /// Registers the example's routes with each of Router's calls.
  /// </summary>
  public class Global : HttpApplication
  {
    protected void Application_Start(object Sender, EventArgs E)
    {
      Router router = new Router(RouteTable.Routes);
      router.Get("orders/{Id}/{Amount}/{Paid}/{Token}/{Due}", "Show", typeof(OrdersController));
      // This route maps to the same Show action as the route above it but carries no values, and
      // the tests expect each parameter to get its type's default.
      router.Get("orders", "Show", typeof(OrdersController));
      router.Post("orders", "Create", typeof(OrdersController));
      router.Put("orders/{Id}", "Replace", typeof(OrdersController));
      router.Patch("orders/{Id}/{Status}", "SetStatus", typeof(OrdersController));
      router.Delete("orders/{Id}", "Remove", typeof(OrdersController));
      // The tests expect this route, unlike the one-verb routes above it, to answer both GET and
      // POST.
      router.Action("echo/{Text}", "Echo", typeof(OrdersController));
      // Missing returns null, which the tests expect to come back as a 404 with a JSON null body.
      router.Get("missing", "Missing", typeof(OrdersController));
      router.Page("page", "page", "~/Page.aspx");
    }
  }
}
