// Stand-in for EmbedIO: a web server over HttpListener that routes requests to WebApiController methods marked with Route.
using System;
using System.Collections.Generic;
using System.Net;
using System.Reflection;
using System.Threading.Tasks;
using EmbedIO.Routing;
using EmbedIO.WebApi;

namespace EmbedIO
{
    /// <summary>
    /// Only Post is defined here. EmbedIO's HttpVerbs also has Get, Put, Delete, Patch and the
    /// other methods.
    /// </summary>
    public enum HttpVerbs { Post }

    public class WebServer
    {
        private readonly HttpListener _listener = new HttpListener();
        private WebApiModule _module;

        /// <summary>urlPrefix as HttpListener takes it, e.g. http://127.0.0.1:port/</summary>
        public WebServer(string urlPrefix) { _listener.Prefixes.Add(urlPrefix); }

        public WebServer WithWebApi(string baseRoute, Action<WebApiModule> configure)
        {
            // A second call replaces the module here, unlike EmbedIO, which keeps every module
            // added to the server.
            _module = new WebApiModule(baseRoute);
            configure(_module);
            return this;
        }

        public void Start() => _ = RunAsync();

        private async Task RunAsync()
        {
            _listener.Start();
            while (_listener.IsListening)
            {
                var context = await _listener.GetContextAsync();
                _ = HandleAsync(context);
            }
        }

        private async Task HandleAsync(HttpListenerContext context)
        {
            try
            {
                context.Response.StatusCode = await _module.HandleAsync(context) ? 200 : 404;
            }
            catch (Exception)
            {
                context.Response.StatusCode = 500;
            }
            context.Response.Close();
        }
    }
}

namespace EmbedIO.Routing
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class RouteAttribute : Attribute
    {
        public RouteAttribute(HttpVerbs verb, string route) { Verb = verb; Route = route; }
        public HttpVerbs Verb { get; }
        public string Route { get; }
    }
}

namespace EmbedIO.WebApi
{
    public abstract class WebApiController
    {
        internal HttpListenerContext HttpContext;
        protected HttpListenerRequest Request => HttpContext.Request;
    }

    public class WebApiModule
    {
        private readonly string _baseRoute;
        private readonly List<(HttpVerbs Verb, string Path, MethodInfo Method, Func<WebApiController> Create)> _routes
            = new List<(HttpVerbs, string, MethodInfo, Func<WebApiController>)>();

        public WebApiModule(string baseRoute) { _baseRoute = baseRoute.TrimEnd('/'); }

        public WebApiModule WithController<TController>() where TController : WebApiController, new()
        {
            foreach (var method in typeof(TController).GetMethods())
                foreach (var route in method.GetCustomAttributes<RouteAttribute>())
                    _routes.Add((route.Verb, _baseRoute + route.Route, method, () => new TController()));
            return this;
        }

        /// <summary>Runs the first route matching the request's verb and path on a new controller; false when none matches.</summary>
        internal async Task<bool> HandleAsync(HttpListenerContext context)
        {
            foreach (var r in _routes)
            {
                // Paths match only exactly here, with none of EmbedIO's route parameters. The
                // method is invoked with no arguments, so a controller method that takes
                // parameters throws and the request gets 500.
                if (string.Equals(r.Verb.ToString(), context.Request.HttpMethod, StringComparison.OrdinalIgnoreCase) && r.Path == context.Request.Url.AbsolutePath)
                {
                    var controller = r.Create();
                    controller.HttpContext = context;
                    if (r.Method.Invoke(controller, null) is Task task) await task;
                    return true;
                }
            }
            return false;
        }
    }
}
