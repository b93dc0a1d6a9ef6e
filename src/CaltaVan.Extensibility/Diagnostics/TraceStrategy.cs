/*
 * Weaver strategy that writes trace lines around calls to methods that carry TraceAttribute.
 * GetAspects yields one aspect. It pairs TracePointcut, which selects concerns whose method has
 * that attribute, with TraceAdvice. TraceAdvice writes a Begin line, runs the rest of the chain
 * through previous, and writes an End line. The two consumer interfaces are implemented with empty
 * bodies.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using CaltaVan.Extensibility.ComponentModel;
using CaltaVan.Extensibility.ComponentModel.Contracts;

namespace CaltaVan.Extensibility.Diagnostics
{
    public class TraceStrategy : IWeaverStrategy, IComponentConfigurationConsumer, IComponentLocatorConsumer
    {
        IEnumerable<Aspect> IWeaverStrategy.GetAspects()
        {
            yield return new Aspect(TracePointcut, TraceAdvice);
        }

        private object TraceAdvice(Concern concern, Func<Concern, object> previous)
        {
            var concernName = string.Format("{0}.{1}", concern.ComponentType.Name, concern.ComponentMethod.Name);
            var message = concernName;

            var traceAttribute = concern.MethodAttribute<TraceAttribute>();

            // In verbose mode each argument is listed as name = value. For example, id 5 and a
            // null name give "Save (id = 5, name = null)" once the trailing comma and space are
            // trimmed.
            if (traceAttribute.Verbose)
            {
                var builder = new StringBuilder();
                foreach (var argument in concern.Arguments())
                {
                    builder.AppendFormat("{0} = {1}, ", argument.Parameter.Name, argument.Value != null ? argument.Value.ToString() : "null");
                }
                message = string.Format("{0} ({1})", concernName, builder.ToString().TrimEnd(new char[] { ',', ' ' }));
            }

            try
            {
                Trace.Write(string.Format("Begin {0}", message));
                return previous(concern);
            }
            finally
            {
                // Runs in finally, so the End line is written when the call throws as well. It
                // names only the type and method, without arguments.
                Trace.Write(string.Format("End {0}", concernName));
            }
        }

        void IComponentConfigurationConsumer.SetConfiguration(IComponentConfiguration configuration)
        {
        }

        void IComponentLocatorConsumer.SetLocator(IComponentLocator locator)
        {
        }

        /// <summary>
        /// True when the concern's method carries at least one TraceAttribute.
        /// </summary>
        public bool TracePointcut(Concern concern)
        {
            return concern.MethodAttributes<TraceAttribute>().Any();
        }
    }
}
