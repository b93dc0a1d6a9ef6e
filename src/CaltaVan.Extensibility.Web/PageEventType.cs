namespace CaltaVan.Extensibility.Web
{
    /// <summary>
    /// Defines the type of page events a page is raising. Useful when determining whether or not an injected component is ready to be used in detecting a <see cref="System.Web.UI.Page"/> event.
    /// </summary>
    public enum PageEventType
    {
        /// <summary>
        /// Defines the PreInit event for a <see cref="System.Web.UI.Page"/>.
        /// </summary>
        PreInit = 0,
        /// <summary>
        /// Defines the Init event for a <see cref="System.Web.UI.Page"/>.
        /// </summary>
        Init,
        /// <summary>
        /// Defines the InitComplete event for a <see cref="System.Web.UI.Page"/>.
        /// </summary>
        InitComplete,
        /// <summary>
        /// Defines the PreLoad event for a <see cref="System.Web.UI.Page"/>.
        /// </summary>
        PreLoad,
        /// <summary>
        /// Defines the Load event for a <see cref="System.Web.UI.Page"/>.
        /// </summary>
        Load,
        /// <summary>
        /// Defines the LoadComplete event for a <see cref="System.Web.UI.Page"/>.
        /// </summary>
        LoadComplete,
        /// <summary>
        /// Defines the PreRender event for a <see cref="System.Web.UI.Page"/>
        /// </summary>
        PreRender,
        /// <summary>
        /// Defines the PreRenderComplete event for a <see cref="System.Web.UI.Page"/>.
        /// </summary>
        PreRenderComplete,
        /// <summary>
        /// Defines the Unload event for a <see cref="System.Web.UI.Page"/>.
        /// </summary>
        Unload
    }
}
