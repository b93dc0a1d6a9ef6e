/*
 * Code-behind for a page that gathers what it receives through handlers bound by their Event
 * marks. The query-string id arrives on IdEvent as an int, and each lifecycle handler appends its
 * step name. At PreRender all of it is formatted into the Output literal. The literal also shows
 * lifecycle completion flags, a second read of the id through QueryStringGuard, and values from
 * the located counter.
 */
using System.Collections.Generic;
using System.Web.UI.WebControls;
using CaltaVan.Extensibility.ComponentModel;
using CaltaVan.Extensibility.ComponentModel.Contracts;
using CaltaVan.Extensibility.Web;

namespace CaltaVan.Example.Web
{
    /// <summary>
    /// Shows what the page received: the id from the query string, the page events, and the
    /// counter injected through the service locator.
    /// </summary>
    [QueryString("id", DataType = typeof(int), EventReference = DefaultPage.IdEvent)]
    public class DefaultPage : DependencyPage
    {
        public const string IdEvent = "event://Example/Id";

        protected Literal Output;

        [Locator] protected ICounter _counter;

        private int _id;
        /// <summary>
        /// Records the order in which the lifecycle handlers ran. It is read only at PreRender, so
        /// no later step can appear in the output.
        /// </summary>
        private List<string> _events = new List<string>();

        [Event(IdEvent)]
        protected void PageId(object sender, EventArgs<int> e) { _id = e.Data; }

        [Event(PageEventKeys.PreInit)]
        protected void PagePreInit(object sender, System.EventArgs e) { _events.Add("PreInit"); }

        [Event(PageEventKeys.Init)]
        protected void PageInit(object sender, System.EventArgs e) { _events.Add("Init"); }

        [Event(PageEventKeys.Load)]
        protected void PageLoad(object sender, System.EventArgs e) { _events.Add("Load"); }

        [Event(PageEventKeys.PreRender)]
        protected void PagePreRender(object sender, System.EventArgs e)
        {
            _events.Add("PreRender");
            // Current is called twice here so the output shows whether the second call came from
            // cache. Without the cache, the counter increments on every call, and the second
            // Current would read one higher than the first, for example #3 then #4.
            Output.Text = string.Format(
                "id: {0}<br/>events: {1}<br/>init complete: {2}<br/>prerender complete: {3}<br/>cast: {4}<br/>first: {5}<br/>current: {6} {7}<br/>",
                _id, string.Join(" ", _events), PageEventLifecycle.IsComplete(PageEventType.Init), PageEventLifecycle.IsComplete(PageEventType.PreRender),
                QueryStringGuard.Cast<int>("id"), _counter.First(), _counter.Current(), _counter.Current());
        }
    }
}
