/*
 * Holds the actions that the routes reach. Each action returns an anonymous object, and the tests
 * read it back as JSON. The object echoes the route values the action got, the request body or the
 * HTTP verb.
 */
using System;
using ASNA.Palooza.Lab2014.JsonLib;

namespace Example
{
  /// <summary>
  /// SetStatus gets this from a route segment, and ToString sends back the member name, so
  /// "Shipped" in the URL returns "Shipped".
  /// </summary>
  public enum Status
  {
    Open,
    Shipped
  }

  /// <summary>
  /// Actions reached through the routes that Global registers.
  /// </summary>
  public class OrdersController : Controller
  {
    public object Show(int Id, decimal Amount, bool Paid, Guid Token, DateTime Due)
    {
      return new { Id, Amount, Paid, Token, Due };
    }

    public object Create()
    {
      // This action reads the raw request body, so posting "pen" returns "PEN".
      return new { Created = GetRequestContent().ToUpper() };
    }

    public object Replace(int Id)
    {
      return new { Replaced = Id, Verb = Http.Request.HttpMethod };
    }

    public object SetStatus(int Id, Status Status)
    {
      return new { Id, Status = Status.ToString(), Verb = Http.Request.HttpMethod };
    }

    public object Remove(int Id)
    {
      return new { Removed = Id, Verb = Http.Request.HttpMethod };
    }

    public object Echo(string Text)
    {
      return new { Text, Verb = Http.Request.HttpMethod };
    }

    public object Missing()
    {
      // A null result is not an empty object: the tests expect a 404 status with the body "null".
      return null;
    }
  }
}
