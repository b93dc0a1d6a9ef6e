/*
 * UserControl base class that calls DependencyControl.Wrap on construction to get injection and
 * disposal.
 */
using System.ComponentModel;
using System.Web.UI;

namespace CaltaVan.Extensibility.Web
{
    [Browsable(false)]
    public class DependencyUserControl : UserControl
    {
        public DependencyUserControl()
        {
            DependencyControl.Wrap(this);
        }
    }
}
