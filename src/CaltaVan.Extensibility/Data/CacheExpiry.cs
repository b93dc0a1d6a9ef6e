/*
 * Wraps a TimeSpan duration and offers factories that build one from a whole number of seconds,
 * minutes or hours.
 */
#region Using Directives

using System;

#endregion

namespace CaltaVan.Extensibility.Data
{
    /// <summary>
    /// A time span after which the cached output
    /// of a method expires.
    /// </summary>
    public sealed class CacheExpiry
    {
        #region Properties

        public TimeSpan Duration { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Uses the TimeSpan(hours, minutes, seconds) constructor, so values past 59 carry over:
        /// Seconds(90) gives 1 minute 30 seconds, and a negative value gives a negative duration.
        /// </summary>
        public static CacheExpiry Seconds( int duration )
        {
            //
            // Instantiation
            //

            var expiry = new CacheExpiry { Duration = new TimeSpan( 0, 0, duration ) };

            return expiry;
        }

        public static CacheExpiry Minutes( int duration )
        {
            //
            // Instantiation
            //

            var expiry = new CacheExpiry { Duration = new TimeSpan( 0, duration, 0 ) };

            return expiry;
        }

        public static CacheExpiry Hours( int duration )
        {
            //
            // Instantiation
            //

            var expiry = new CacheExpiry { Duration = new TimeSpan( duration, 0, 0 ) };

            return expiry;
        }

        #endregion
    }
}
