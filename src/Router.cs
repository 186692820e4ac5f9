/*
 * Registers routes on a RouteCollection. Page maps a URL pattern to a physical page, and Action
 * sends any HTTP verb to a controller method. Get, Post, Put, Patch and Delete add the same kind
 * of route but restrict it to one verb. Routes match in registration order, so specific patterns
 * belong before general ones.
 */
using System;
using System.Collections.Generic;
using System.Web.Routing;
using System.Web;
namespace ASNA.Palooza.Lab2014.JsonLib
{
  public class Router
  {
    private System.Web.Routing.RouteCollection _Routes;
    
    
    
    public Router(System.Web.Routing.RouteCollection Routes)
      : base()
    {
      _Routes = Routes;
    }
    
    public void Page(string Pattern, string RouteName, string PagePath)
    {
      _Routes.MapPageRoute(RouteName, Pattern, PagePath);
    }
    
    public void Action(string Pattern, string Method, Type ControllerType)
    {
      _Routes.Add(new Route(Pattern, new RouteAction(Method, ControllerType)));
    }
    
    public void Get(string Pattern, string Method, Type ControllerType)
    {
      // Defaults are null; because of the verb constraint, a PUT to a pattern registered only with
      // Get does not match this route, and routing moves on to later routes.
      _Routes.Add(new Route(Pattern, null, CreateMethodConstraint("GET"), new RouteAction(Method, ControllerType)));
    }
    
    public void Post(string Pattern, string Method, Type ControllerType)
    {
      _Routes.Add(new Route(Pattern, null, CreateMethodConstraint("POST"), new RouteAction(Method, ControllerType)));
    }
    
    public void Put(string Pattern, string Method, Type ControllerType)
    {
      _Routes.Add(new Route(Pattern, null, CreateMethodConstraint("PUT"), new RouteAction(Method, ControllerType)));
    }
    
    public void Patch(string Pattern, string Method, Type ControllerType)
    {
      _Routes.Add(new Route(Pattern, null, CreateMethodConstraint("PATCH"), new RouteAction(Method, ControllerType)));
    }
    
    public void Delete(string Pattern, string Method, Type ControllerType)
    {
      _Routes.Add(new Route(Pattern, null, CreateMethodConstraint("DELETE"), new RouteAction(Method, ControllerType)));
    }
    
    /// <summary>
    /// Stores the constraint under the key "httpMethod" so the Route evaluates it as an
    /// HttpMethodConstraint that allows only the given verb.
    /// </summary>
    protected RouteValueDictionary CreateMethodConstraint(string Method)
    {
      Dictionary<string, object> constraints;
      HttpMethodConstraint httpMethodConstraint;
      httpMethodConstraint = new HttpMethodConstraint(new String[]{Method});
      constraints = new Dictionary<string, object>();
      constraints.Add("httpMethod", httpMethodConstraint);
      return new RouteValueDictionary(constraints);
    }
  }
}
