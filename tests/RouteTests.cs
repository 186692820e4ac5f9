/*
 * Runs end-to-end checks against the example app, which must already be listening at the base
 * address. Each test sends a real HTTP request through Send. Most tests then pass the response to
 * Json, which checks the status and media type before it parses the body into a dictionary.
 * Together the tests cover typed route values, verb-limited routes, the any-verb route, request
 * bodies, null results, the page route, bool parsing, missing values and values that fail to
 * parse.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Web.Script.Serialization;
using Xunit;

namespace Tests
{
  /// <summary>
  /// Sends real requests to the example app as example/serve.sh serves it.
  /// </summary>
  public class RouteTests
  {
    /// <summary>
    /// One static client is shared by all tests, and paths such as "orders" resolve against this
    /// base address.
    /// </summary>
    private static readonly HttpClient Client = new HttpClient { BaseAddress = new Uri("http://127.0.0.1:8080/") };
    private const string Token = "6f9619ff-8b86-d011-b42d-00c04fc964ff";

    private static HttpResponseMessage Send(string Verb, string Path, string Body = null)
    {
      HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(Verb), Path);
      if (Body != null)
      {
        request.Content = new StringContent(Body);
      }
      // The test methods are synchronous, so .Result blocks until the response arrives.
      return Client.SendAsync(request).Result;
    }

    private static Dictionary<string, object> Json(HttpResponseMessage Response)
    {
      // Every test that calls Json fails here first if the app answered with an error status or a
      // non-JSON body.
      Assert.Equal(HttpStatusCode.OK, Response.StatusCode);
      Assert.Equal("application/json", Response.Content.Headers.ContentType.MediaType);
      return new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(Response.Content.ReadAsStringAsync().Result);
    }

    [Fact]
    public void GetRouteAnswersJsonFromTypedRouteValues()
    {
      var result = Json(Send("GET", "orders/5/12.5/on/" + Token + "/2026-12-13"));
      Assert.Equal(5, result["Id"]);
      Assert.Equal(12.5m, result["Amount"]);
      Assert.Equal(true, result["Paid"]);
      Assert.Equal(Token, result["Token"]);
      // JavaScriptSerializer reads dates back as UTC, so ToLocalTime turns the value back into the
      // local date that was sent.
      Assert.Equal(new DateTime(2026, 12, 13), ((DateTime)result["Due"]).ToLocalTime());
    }

    [Fact]
    public void OneVerbRoutesAnswerOnlyTheirOwnVerb()
    {
      Assert.Equal("PUT", Json(Send("PUT", "orders/5"))["Verb"]);
      var patched = Json(Send("PATCH", "orders/5/Shipped"));
      Assert.Equal("PATCH", patched["Verb"]);
      Assert.Equal("Shipped", patched["Status"]);
      Assert.Equal("DELETE", Json(Send("DELETE", "orders/5"))["Verb"]);
      HttpResponseMessage other = Send("GET", "orders/5");
      // A GET on this PUT/DELETE path is expected to get a 404 that isn't JSON, unlike the JSON
      // 404 from the Missing action.
      Assert.Equal(HttpStatusCode.NotFound, other.StatusCode);
      Assert.NotEqual("application/json", other.Content.Headers.ContentType.MediaType);
    }

    [Fact]
    public void ActionRouteAnswersAnyVerb()
    {
      Assert.Equal("GET", Json(Send("GET", "echo/hi"))["Verb"]);
      Assert.Equal("POST", Json(Send("POST", "echo/hi"))["Verb"]);
    }

    [Fact]
    public void PostActionReturnsWhatItMadeOfTheBody()
    {
      Assert.Equal("PEN", Json(Send("POST", "orders", "pen"))["Created"]);
    }

    [Fact]
    public void NullResultGives404WithNullBody()
    {
      HttpResponseMessage response = Send("GET", "missing");
      Assert.Equal(HttpStatusCode.NotFound, response.StatusCode);
      Assert.Equal("application/json", response.Content.Headers.ContentType.MediaType);
      Assert.Equal("null", response.Content.ReadAsStringAsync().Result);
    }

    [Fact]
    public void PageRouteServesThePage()
    {
      HttpResponseMessage response = Send("GET", "page");
      Assert.Equal(HttpStatusCode.OK, response.StatusCode);
      Assert.Contains("Served by the Page route.", response.Content.ReadAsStringAsync().Result);
    }

    [Fact]
    public void BoolIsTrueOnlyForTrueOnOrOne()
    {
      foreach (string value in new[] { "TRUE", "On", "1", "yes", "0" })
      {
        // "TRUE", "On" and "1" should give true, and "yes" and "0" should give false, so the match
        // ignores case.
        bool expected = value != "yes" && value != "0";
        Assert.Equal(expected, Json(Send("GET", "orders/5/1/" + value + "/" + Token + "/2026-12-13"))["Paid"]);
      }
    }

    [Fact]
    public void MissingRouteValuesGiveTheTypesEmptyValue()
    {
      var result = Json(Send("GET", "orders"));
      Assert.Equal(0, result["Id"]);
      // The serializer turns the default decimal 0 back into an integer, so it is compared with 0,
      // not 0m.
      Assert.Equal(0, result["Amount"]);
      Assert.Equal(false, result["Paid"]);
      // A Guid comes back as a string, so the empty Guid is compared in its text form.
      Assert.Equal(Guid.Empty.ToString(), result["Token"]);
    }

    [Fact]
    public void ValueThatDoesNotParseGivesServerError()
    {
      HttpResponseMessage response = Send("GET", "orders/abc/1/true/" + Token + "/2026-12-13");
      // "abc" can't become the int Id, and the expected result is a server error rather than a
      // default value.
      Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
    }
  }
}
