/*
 * Injects dependencies into a control or page at the start of its lifecycle and disposes them at
 * its end. Wrap finds the page that will run the control. If there is one, it decorates at the
 * page's PreInit, or at the control's own Init if PreInit has already passed, and disposes at page
 * Unload. Otherwise it uses the control's own Init and Unload. Decorate and Dispose both resolve
 * IDependencyInjector through ComponentLocator and pass the object's runtime type.
 */
using System;
using System.ComponentModel;
using System.Web.UI;
using CaltaVan.Extensibility.ComponentModel;
using CaltaVan.Extensibility.ComponentModel.Contracts;

namespace CaltaVan.Extensibility.Web
{
    [Browsable(false)]
    public class DependencyControl : Control, INamingContainer
    {
        public DependencyControl()
        {
            Wrap(this);
        }

        public static void Wrap(Control control)
        {
            // The page is taken from the current handler first, because control.Page is normally
            // still null inside a constructor. HttpContext.Current is dereferenced, so a request
            // context must exist.
            var page = (System.Web.HttpContext.Current.Handler as Page ?? control as Page) ?? control.Page;

            if (page != null)
            {
                // The handler is kept in a variable so PreInit can unsubscribe it; a control
                // wrapped before PreInit is then decorated once, not again at Init.
                EventHandler initalizer = (sender, e) => Decorate(control);

                page.PreInit += delegate
                {
                    Decorate(control);
                    control.Init -= initalizer;
                };

                control.Init += initalizer;
                page.Unload += (sender, e) => Dispose(control);
            }
            else
            {
                // With no page to follow, the control's own Init and Unload bound the injected
                // lifetime.
                control.Init += (sender, e) => Decorate(control);
                control.Unload += (sender, e) => Dispose(control);
            }
        }

        public static void Decorate(object component)
        {
            var locator = ComponentLocator.Get();
            var injector = locator.Get<IDependencyInjector>();
            injector.Decorate(component, component.GetType());
        }

        public static void Dispose(object component)
        {
            var locator = ComponentLocator.Get();
            var injector = locator.Get<IDependencyInjector>();
            injector.Dispose(component, component.GetType());
        }
    }
}
