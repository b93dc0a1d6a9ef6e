/*
 * Page base class that calls DependencyControl.Wrap on construction, injecting at PreInit.
 */
using System.ComponentModel;
using System.Web.UI;

namespace CaltaVan.Extensibility.Web
{
    [Browsable(false)]
    public class DependencyPage : Page
    {
        public DependencyPage()
        {
            DependencyControl.Wrap(this);
        }
    }
}
