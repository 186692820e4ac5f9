/*
 * Route handler that ties a route to a controller type and the name of the method to dispatch; on
 * each request it creates the controller and passes it the matched route data.
 */
using System;

using System.Web;
using System.Web.Routing;

namespace ASNA.Palooza.Lab2014.JsonLib
{
  public class RouteAction : IRouteHandler
  {
    private Type _ControllerType;
    private string _MethodName;
    
    public string MethodName
    {
      get
      {
        return _MethodName;
      }
      set
      {
        _MethodName = value;
      }
    }
    
    public RouteAction(string Method, Type ControllerType)
      : base()
    {
      _ControllerType = ControllerType;
      _MethodName = Method;
    }
    
    public virtual IHttpHandler GetHttpHandler(RequestContext RequestContext)
    {
      // A new instance is made per request through the parameterless constructor, and only
      // Controller subclasses receive RouteData.
      IHttpHandler controller = Activator.CreateInstance(_ControllerType) as IHttpHandler;
      
      if (controller is Controller)
      {
        (controller as Controller).RouteData = RequestContext.RouteData;
      }
      return controller;
    }
    
  }
}
