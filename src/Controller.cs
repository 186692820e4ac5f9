/*
 * Serves routed HTTP requests as JSON by calling a public method, chosen by name, on the handler
 * itself. ProcessRequest takes the method name from the RouteAction that matched the route.
 * ExecuteMethod finds that method by reflection and fills each parameter from the route value of
 * the same name. StringToTypedValue converts those route strings to the parameter types using the
 * current culture. The result is serialized with JavaScriptSerializer, and a null result becomes a
 * 404; RouteData must be set before ProcessRequest runs, which RouteAction does when it creates
 * the handler.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Globalization;
using System.Web.Routing;
using System.Web;
using System.Web.Script.Serialization;
using System.Reflection;

using ASNA.VisualRPG.Runtime;

namespace ASNA.Palooza.Lab2014.JsonLib
{
  public class Controller : IHttpHandler
  {
    private string _MethodName;
    private RouteData _RouteData = null;
    /// <summary>
    /// Request context for the current call, assigned at the start of ProcessRequest;
    /// GetRequestContent depends on it, so call that only from within a dispatched method.
    /// </summary>
    protected HttpContext Http;

    public Controller()
      :base()
    {
    }
    
    /// <summary>
    /// Route data of the matched request; ExecuteMethod reads parameter values from it, so it must
    /// be assigned before dispatch.
    /// </summary>
    public RouteData RouteData
    {
      get
      {
        return _RouteData;
      }
      set
      {
        _RouteData = value;
      }
    }
    
    /// <summary>
    /// Returns false, so ASP.NET does not reuse an instance across requests, which the per-request
    /// RouteData and Http fields rely on.
    /// </summary>
    public virtual bool IsReusable
    {
      get
      {
        
        return false;
      }
    }
    
    public virtual void ProcessRequest(HttpContext Context)
    {
      
      JavaScriptSerializer serializer;
      object serviceResult = null;
      
      Http = HttpContext.Current;
      serializer = new JavaScriptSerializer();
      
      // Without route data nothing is invoked and serviceResult stays null, which leads to the 404
      // below.
      if (this.RouteData != null)
      {
        _MethodName = (RouteData.RouteHandler as RouteAction).MethodName;
        serviceResult = ExecuteMethod(_MethodName, this);
      }
      
      // A null result serializes to the JSON literal null and sets status 404; this includes void
      // methods, whose Invoke returns null, and methods that return null.
      string json = serializer.Serialize(serviceResult);
      if( serviceResult == null)
      {
        Http.Response.StatusCode = 404;
      }
      Http.Response.ContentType = "application/json";
      Http.Response.Write(json);
    }
    

    /// <summary>
    /// Reads the request body from the stream's current position to its end as one string, decoded
    /// with the request's ContentEncoding, for methods that take posted content.
    /// </summary>
    protected String GetRequestContent()
    {
      StreamReader streamReader;
      Stream stream = Http.Request.InputStream;
      Encoding encoding = Http.Request.ContentEncoding;
      streamReader = new StreamReader(stream, encoding);
      return streamReader.ReadToEnd();
    }
    
    /// <summary>
    /// Looks up a public method by name on the controller's runtime type; an unknown name throws
    /// InvalidOperationException, and GetMethod throws AmbiguousMatchException for an overloaded
    /// name. Each parameter is filled by name from the route values, so for pattern "orders/{id}"
    /// an int parameter named id receives the parsed URL segment.
    /// </summary>
    protected object ExecuteMethod(string Method, object Controller)
    {
      Type controllerType;
      MethodInfo methodInfo;
      int argumentCounter = 0;
      
      
      controllerType = Controller.GetType();
      methodInfo = controllerType.GetMethod(Method);
      
      if (methodInfo == null)
      {
        throw new System.InvalidOperationException("Invalid controller method");
      }
      ParameterInfo[] parameters = methodInfo.GetParameters();
      // Stays null for a parameterless method, which Invoke accepts.
      Object[] arguments = null;
      foreach (var parameter in parameters)
      {
        string argumentAsString;
        // A parameter with no matching route value gets null here, which becomes the zero value
        // for the numeric, date, bool and Guid types below.
        argumentAsString = _RouteData.Values[parameter.Name] as string;
        
        if (arguments == null)
        arguments = new object[parameters.Length];
        
        arguments[argumentCounter] = StringToTypedValue(argumentAsString, parameter.ParameterType);
        argumentCounter++;
        
      }
      
      return methodInfo.Invoke(Controller,arguments);
    }
    
    /// <summary>
    /// Converts a route string to the parameter type by testing types in a fixed chain, and passes
    /// strings through unchanged. For the listed types, empty or null input yields a default: 0,
    /// DateTime.MinValue, false or Guid.Empty. Numbers parse with NumberStyles.Any under the
    /// current culture, so under en-US "1,234" becomes 1234 for int.
    /// </summary>
    private Object StringToTypedValue(string SourceString, System.Type TargetType)
    {
      object result, temp1;
      bool isEmpty = string.IsNullOrEmpty(SourceString);
      CultureInfo cultureInfo = CultureInfo.CurrentCulture;
      if (TargetType == typeof(string))
      {
        temp1 = SourceString;
      }
      else
      {
        if (TargetType == typeof(int))
        {
          if (isEmpty)
          {
            temp1 = 0;
          }
          else
          {
            temp1 = int.Parse(SourceString, NumberStyles.Any, cultureInfo.NumberFormat);
          }
        }
        else
        {
          if (TargetType == typeof(long))
          {
            if (isEmpty)
            {
              temp1 = 0L;
            }
            else
            {
              temp1 = long.Parse(SourceString, NumberStyles.Any, cultureInfo.NumberFormat);
            }
          }
          else
          {
            if (TargetType == typeof(short))
            {
              if (isEmpty)
              {
                temp1 = (short)0;
              }
              else
              {
                temp1 = short.Parse(SourceString, NumberStyles.Any, cultureInfo.NumberFormat);
              }
            }
            else
            {
              if (TargetType == typeof(decimal))
              {
                if (isEmpty)
                {
                  temp1 = 0m;
                }
                else
                {
                  temp1 = decimal.Parse(SourceString, NumberStyles.Any, cultureInfo.NumberFormat);
                }
              }
              else
              {
                if (TargetType == typeof(DateTime))
                {
                  if (isEmpty)
                  {
                    temp1 = DateTime.MinValue;
                  }
                  else
                  {
                    temp1 = Convert.ToDateTime(SourceString, cultureInfo.DateTimeFormat);
                  }
                }
                else
                {
                  if (TargetType == typeof(byte))
                  {
                    if (isEmpty)
                    {
                      temp1 = (byte)0;
                    }
                    else
                    {
                      // Byte parsing uses Convert.ToByte without the culture passed to the other
                      // numeric parsers.
                      temp1 = Convert.ToByte(SourceString);
                    }
                  }
                  else
                  {
                    if (TargetType == typeof(double))
                    {
                      if (isEmpty)
                      {
                        temp1 = 0d;
                      }
                      else
                      {
                        temp1 = double.Parse(SourceString, NumberStyles.Any, cultureInfo.NumberFormat);
                      }
                    }
                    else
                    {
                      if (TargetType == typeof(float))
                      {
                        if (isEmpty)
                        {
                          temp1 = 0f;
                        }
                        else
                        {
                          temp1 = float.Parse(SourceString, NumberStyles.Any, cultureInfo.NumberFormat);
                        }
                      }
                      else
                      {
                        if (TargetType == typeof(bool))
                        {
                          // True when HelperFunctions.CompareStrings returns 0 for the lowercased
                          // input against "true" or "on", or for the raw input against "1";
                          // anything else, including empty input, gives false.
                          if (!isEmpty && (HelperFunctions.CompareStrings(SourceString.ToLower(), "true") == 0 || HelperFunctions.CompareStrings(SourceString.ToLower(), "on") == 0 || HelperFunctions.CompareStrings(SourceString, "1") == 0))
                          {
                            temp1 = true;
                          }
                          else
                          {
                            temp1 = false;
                          }
                        }
                        else
                        {
                          if (TargetType == typeof(Guid))
                          {
                            if (isEmpty)
                            {
                              temp1 = System.Guid.Empty;
                            }
                            else
                            {
                              temp1 = new Guid(SourceString);
                            }
                          }
                          else
                          {
                            if (TargetType.IsEnum)
                            {
                              temp1 = Enum.Parse(TargetType, SourceString);
                            }
                            else
                            {
                              temp1 = Convert.ChangeType(SourceString, TargetType);
                            }
                          }
                        }
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }
      result = temp1;
      return result;
    }
    
  }
}
