/*
 * Creates a transparent proxy that makes a WCF service contract interface callable as a local
 * object. The constructor builds a ClientBase-derived client for the contract by reflection.
 * Invoke receives every call made on the proxy: a call matching this class's Dispose signature
 * disposes that client, and any other call is forwarded to the client's channel, with the result
 * or thrown exception packed into a return message. CanCastTo lets the proxy be cast only to the
 * contract and to IDisposable.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.ServiceModel;

namespace CaltaVan.Extensibility.ComponentModel
{
    /// <summary>
    /// WCF client proxy
    /// </summary>
    internal sealed class WebServiceProxy : RealProxy, IRemotingTypeInfo, IDisposable
    {
        private IWebServiceClient _serviceClient;

        private string _typeName;

        private Type _contractType;

        private MethodInfo _disposeMethodInfo;

        public WebServiceProxy(Type contractType)
            : base(contractType)
        {
            _contractType = contractType;

            // The client type is closed over the contract at run time because the contract is
            // known only as a Type value.
            Type genericWebServiceClientType = typeof(WebServiceClient<>).MakeGenericType(new Type[] { contractType });
            _serviceClient = (IWebServiceClient)Activator.CreateInstance(genericWebServiceClientType);

            _typeName = contractType.FullName;

            // The MethodInfo of this Dispose is taken from a delegate so that Invoke can compare
            // call signatures against it.
            _disposeMethodInfo = new DisposeDelegate(Dispose).Method;
        }

        private static bool MethodEquals(MethodInfo a, MethodInfo b)
        {
            // Only name, return type and parameter types are compared, not the declaring type. For
            // example, IDisposable.Dispose matches because both methods are void Dispose() with no
            // parameters, and so would any contract method of that shape.
            if (string.Equals(a.Name, b.Name, StringComparison.InvariantCulture))
            {
                if (a.ReturnType == b.ReturnType)
                {
                    ParameterInfo[] aParms = a.GetParameters();
                    ParameterInfo[] bParms = b.GetParameters();

                    if (aParms.Length == bParms.Length)
                    {
                        for (int p = 0; p < aParms.Length; p++)
                        {
                            if (aParms[p].ParameterType != bParms[p].ParameterType)
                            {
                                return false;
                            }
                        }

                        return true;
                    }
                }
            }

            return false;
        }

        public override IMessage Invoke(IMessage msg)
        {
            IMethodCallMessage methodCallMsg = msg as IMethodCallMessage;
            if (methodCallMsg != null)
            {
                MethodInfo methodInfo = (MethodInfo)methodCallMsg.MethodBase;

                if (MethodEquals(_disposeMethodInfo, methodInfo))
                {
                    Dispose();
                    // Dispose returns void, so the reply carries a null return value and no out
                    // arguments.
                    return new ReturnMessage(null, null, 0, methodCallMsg.LogicalCallContext, methodCallMsg);
                }
                else
                {
                    try
                    {
                        object returnValue = _serviceClient.Invoke(methodInfo, methodCallMsg.Args);
                        return new ReturnMessage(returnValue, null, 0, methodCallMsg.LogicalCallContext, methodCallMsg);
                    }
                    catch (TargetInvocationException e)
                    {
                        // Reflection wraps the service's exception in TargetInvocationException,
                        // and returning the inner exception lets the caller see the original.
                        // Other exceptions from Invoke are not caught here.
                        return new ReturnMessage(e.InnerException, methodCallMsg);
                    }
                }
            }
            else
            {
                // Messages that are not method calls get no reply message.
                return null;
            }
        }

        bool IRemotingTypeInfo.CanCastTo(Type fromType, object o)
        {
            if (fromType == typeof(IDisposable))
            {
                return true;
            }
            else if (fromType == _contractType)
            {
                return true;
            }

            return false;
        }

        string IRemotingTypeInfo.TypeName
        {
            get
            {
                return _typeName;
            }
            set
            {
                _typeName = value;
            }
        }

        public void Dispose()
        {
            IDisposable disposable = (IDisposable) _serviceClient;
            if (disposable != null)
            {
                disposable.Dispose();
            }
        }

        private interface IWebServiceClient
        {
            object Invoke(MethodInfo methodInfo, object[] parameters);
        }

        private sealed class WebServiceClient<TChannel> : ClientBase<TChannel>, IWebServiceClient where TChannel : class
        {
            object IWebServiceClient.Invoke(MethodInfo methodInfo, object[] parameters)
            {
                // Channel is the ClientBase's typed channel, so the contract method runs on the
                // WCF channel with the caller's arguments.
                return methodInfo.Invoke(Channel, parameters);
            }
        }

        private delegate void DisposeDelegate();
    }
}
