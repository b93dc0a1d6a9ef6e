/*
 * Tracks, per request, the last page lifecycle event raised and answers whether a given event
 * comes before it. PageEventModule calls HandleEvent after each event is raised. HandleEvent maps
 * the event's PageEventKeys string to a PageEventType through GetEventReferenceType and stores it
 * in HttpContext.Items. IsComplete then compares positions in the ordered Events array.
 */
using System;
using System.Linq;
using System.Web;

namespace CaltaVan.Extensibility.Web
{
    /// <summary>
    /// Defines a series of helper methods that determnies where in a page's lifecyle an event is (incomplete, current or complete).
    /// </summary>
    public static class PageEventLifecycle
    {
        /// <summary>
        /// A private object key cannot clash with any string key in HttpContext.Items, and Items
        /// holds the recorded event for the current request only.
        /// </summary>
        private static object ContextKey = new object();

        /// <summary>
        /// Array order is the lifecycle order that IsComplete relies on; it matches the enum's
        /// declaration order.
        /// </summary>
        private static PageEventType[] Events = new PageEventType[]
        {
            PageEventType.PreInit, PageEventType.Init, PageEventType.InitComplete, PageEventType.PreLoad, PageEventType.Load, PageEventType.LoadComplete,
            PageEventType.PreRender, PageEventType.PreRenderComplete, PageEventType.Unload
        };

        /// <summary>
        /// Only events strictly before the recorded one count as complete. With Load recorded
        /// (index 4), PreInit through PreLoad return true, while Load and Unload return false.
        /// </summary>
        public static bool IsComplete(PageEventType pageEventType)
        {
            var context = HttpContext.Current;
            var currentEventType = context.Items[ContextKey];

            // Before any event is recorded, the item is null and every event reports incomplete.
            if (currentEventType != null)
            {
                var currentIndex = Array.IndexOf(Events, (PageEventType)currentEventType);

                for (var i = 0; i < currentIndex; i++)
                    if (Events[i] == pageEventType)
                        return true;
            }

            return false;
        }

        internal static void HandleEvent(object eventReference)
        {
            var context = HttpContext.Current;
            // This runs after the broker has raised the event, so while Load handlers run, the
            // recorded event is still PreLoad.
            context.Items[ContextKey] = GetEventReferenceType(eventReference);
        }

        internal static PageEventType GetEventReferenceType(object eventReference)
        {
            if (eventReference != null)
            {
                // The match uses ToString, so any object whose string form equals a key is
                // accepted. A null or unknown reference falls through to the exception.
                switch (eventReference.ToString())
                {
                    case PageEventKeys.PreInit:
                        return PageEventType.PreInit;
                    case PageEventKeys.Init:
                        return PageEventType.Init;
                    case PageEventKeys.InitComplete:
                        return PageEventType.InitComplete;
                    case PageEventKeys.PreLoad:
                        return PageEventType.PreLoad;
                    case PageEventKeys.Load:
                        return PageEventType.Load;
                    case PageEventKeys.LoadComplete:
                        return PageEventType.LoadComplete;
                    case PageEventKeys.PreRender:
                        return PageEventType.PreRender;
                    case PageEventKeys.PreRenderComplete:
                        return PageEventType.PreRenderComplete;
                    case PageEventKeys.Unload:
                        return PageEventType.Unload;
                }
            }

            throw new Exception(string.Concat("Could not find event for event reference ", eventReference));
        }
    }
}
