/*
 * HTTP module that forwards each lifecycle event of the page handling a request to the
 * IEventBroker. Once the handler is mapped, it subscribes to all nine Page events, keyed by their
 * PageEventKeys strings. Each handler raises the event on the broker and then records it in
 * PageEventLifecycle. Requests whose handler is not a Page are left alone.
 */
using System;
using System.Web;
using CaltaVan.Extensibility.ComponentModel;
using CaltaVan.Extensibility.ComponentModel.Contracts;

namespace CaltaVan.Extensibility.Web
{
    /// <summary>
    /// Defines an ASP.NET module that raises events in a page's lifecycle.
    /// </summary>
    public class PageEventModule : IHttpModule
    {
        void IHttpModule.Dispose()
        {
        }

        void IHttpModule.Init(HttpApplication application)
        {
            // After PostMapRequestHandler the handler instance exists, but the page has not yet
            // started its lifecycle, so every subscription here is in time.
            application.PostMapRequestHandler += delegate(object sender, EventArgs e)
            {
                // The broker is resolved afresh for each request.
                var broker = ComponentLocator.Get().Get<IEventBroker>();
                var page = HttpContext.Current.Handler as System.Web.UI.Page;

                if (page == null)
                    return;

                page.PreInit += Raise(broker, PageEventKeys.PreInit);
                page.Init += Raise(broker, PageEventKeys.Init);
                page.InitComplete += Raise(broker, PageEventKeys.InitComplete);
                page.PreLoad += Raise(broker, PageEventKeys.PreLoad);
                page.Load += Raise(broker, PageEventKeys.Load);
                page.LoadComplete += Raise(broker, PageEventKeys.LoadComplete);
                page.PreRender += Raise(broker, PageEventKeys.PreRender);
                page.PreRenderComplete += Raise(broker, PageEventKeys.PreRenderComplete);
                page.Unload += Raise(broker, PageEventKeys.Unload);
            };
        }

        /// <summary>
        /// The broker is raised before the event is recorded, so subscribers still see the previous
        /// event as the current lifecycle position.
        /// </summary>
        private static EventHandler Raise(IEventBroker broker, object eventReference)
        {
            return (sender, e) =>
            {
                broker.Raise(eventReference, sender, e);
                PageEventLifecycle.HandleEvent(eventReference);
            };
        }
    }
}
