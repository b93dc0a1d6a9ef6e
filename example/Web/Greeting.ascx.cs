/*
 * Code-behind for a user control that renders a greeting with the located greeter, using the
 * optional name that the NameEvent handler receives.
 */
using System.Web.UI;
using CaltaVan.Extensibility.ComponentModel;
using CaltaVan.Extensibility.ComponentModel.Contracts;
using CaltaVan.Extensibility.Web;

namespace CaltaVan.Example.Web
{
    /// <summary>
    /// Greets the optional name from the query string with the injected greeter.
    /// </summary>
    [QueryString("name", Required = false, EventReference = GreetingControl.NameEvent)]
    public class GreetingControl : DependencyUserControl
    {
        public const string NameEvent = "event://Example/Name";

        [Locator] protected IGreeter _greeter;

        private string _name;

        /// <summary>
        /// A null name, as when the query value is absent, is replaced by guest before it reaches
        /// Greet.
        /// </summary>
        [Event(NameEvent)]
        protected void Name(object sender, EventArgs<string> e) { _name = e.Data ?? "guest"; }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write("greeting: {0}<br/>", _greeter.Greet(_name));
        }
    }
}
