namespace CaltaVan.Extensibility.ComponentModel
{
    using System;

    /// <summary>
    /// Represents an aspect to be weaved.
    /// </summary>
    public sealed class Aspect
    {
        private Pointcut _pointcut = null;
        /// <summary>
        /// Both fields are set only in the constructor and have no setters, so an aspect keeps the
        /// same pointcut and advice for its whole life.
        /// </summary>
        private Advice _advice = null;

        /// <summary>
        /// Creates a new instance of the aspect class.
        /// </summary>
        /// <param name="poincut">Represents the point of attachment of the aspect.</param>
        /// <param name="advice">Represents the action to perform in the point of attachment.</param>
        public Aspect(Pointcut poincut, Advice advice)
        {
            // Neither argument is checked for null, so callers must give both a pointcut and an
            // advice before the aspect is used.
            this._pointcut = poincut;
            this._advice = advice;
        }

        /// <summary>
        /// Gets the point of attachment of the aspect.
        /// </summary>
        public Pointcut Pointcut
        {
            get { return this._pointcut; }
        }

        /// <summary>
        /// Gets the action to perform in the aspect point of attachment.
        /// </summary>
        public Advice Advice
        {
            // The advice receives the concern together with the previous step in the chain; it can
            // call that step and then change or replace the result.
            get { return this._advice; }
        }
    }

    /// <summary>
    /// Maps a point of an aspect.
    /// </summary>
    /// <param name="concern">Specifies the component realizing the concern.</param>
    /// <returns>A value indicating if the concern is really aspect.</returns>
    public delegate bool Pointcut(Concern concern);

    /// <summary>
    /// Maps an action to perform on an aspect.
    /// </summary>
    /// <param name="concern">Specifies the component realizing the concern.</param>
    /// <param name="previous">Specifies the next advice in the chain.</param>
    /// <returns>The modified or not component realizing the concern.</returns>
    public delegate object Advice(Concern concern, Func<Concern, object> previous);
}
