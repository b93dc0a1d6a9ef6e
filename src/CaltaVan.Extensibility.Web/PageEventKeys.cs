namespace CaltaVan.Extensibility.Web
{
    /// <summary>
    /// Event references used with the event broker for page lifecycle events. Each value must match
    /// a case in PageEventLifecycle.GetEventReferenceType, or recording that event throws.
    /// </summary>
    public static class PageEventKeys
    {
        /// <summary>
        /// Defines the PreInit event for a <see cref="System.Web.UI.Page"/>.
        /// </summary>
        public const string PreInit = "event://Page/PreInit";

        /// <summary>
        /// Defines the Init event for a <see cref="System.Web.UI.Page"/>.
        /// </summary>
        public const string Init = "event://Page/Init";

        /// <summary>
        /// Defines the InitComplete event for a <see cref="System.Web.UI.Page"/>.
        /// </summary>
        public const string InitComplete = "event://Page/InitComplete";

        /// <summary>
        /// Defines the PreLoad event for a <see cref="System.Web.UI.Page"/>.
        /// </summary>
        public const string PreLoad = "event://Page/PreLoad";

        /// <summary>
        /// Defines the Load event for a <see cref="System.Web.UI.Page"/>.
        /// </summary>
        public const string Load = "event://Page/Load";

        /// <summary>
        /// Defines the LoadComplete event for a <see cref="System.Web.UI.Page"/>.
        /// </summary>
        public const string LoadComplete = "event://Page/LoadComplete";
        
        /// <summary>
        /// Defines the PreRender event for a <see cref="System.Web.UI.Page"/>
        /// </summary>
        public const string PreRender = "event://Page/PreRender";

        /// <summary>
        /// Defines the PreRenderComplete event for a <see cref="System.Web.UI.Page"/>.
        /// </summary>
        public const string PreRenderComplete = "event://Page/PreRenderComplete";

        /// <summary>
        /// Defines the Unload event for a <see cref="System.Web.UI.Page"/>.
        /// </summary>
        public const string Unload = "event://Page/Unload";
    }
}
