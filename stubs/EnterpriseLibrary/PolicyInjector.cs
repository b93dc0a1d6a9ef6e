// Stand-in: policy injection is not rebuilt. With no policies configured, Wrap hands back the
// instance it was given. Only the members that CaltaVan.Soa calls.
using System;

using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

namespace Microsoft.Practices.EnterpriseLibrary.PolicyInjection
{
    public class PolicyInjector
    {
        public object Wrap(object instance, Type typeToReturn)
        {
            return instance;
        }
    }

    public class PolicyInjectorFactory
    {
        /// <summary>
        /// The stand-in reads no policies from the source.
        /// </summary>
        public PolicyInjectorFactory(IConfigurationSource configurationSource)
        {
        }

        public PolicyInjector Create()
        {
            return new PolicyInjector();
        }
    }
}
