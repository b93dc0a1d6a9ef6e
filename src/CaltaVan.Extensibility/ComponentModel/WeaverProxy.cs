/*
 * Intercepts calls made through a transparent proxy for a contract type and runs them through
 * advice chosen by the weaver before they reach the wrapped component. For each call, Invoke wraps
 * the call message in a concern and builds an innermost handler that invokes the method on the
 * component by reflection. Every advice returned by Crosscut then wraps the handler built so far.
 * A call whose signature matches Dispose skips the advice and disposes the component instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using CaltaVan.Extensibility.ComponentModel.Contracts;

namespace CaltaVan.Extensibility.ComponentModel {

  internal sealed class WeaverProxy : RealProxy, IRemotingTypeInfo, IDisposable {

    Weaver _weaver;

    object _component;

    string _typeName;

    Type _componentType;

    Type _contractType;

    /// <summary>
    /// Used only for its signature: calls matching the name, return type and parameter types of
    /// this Dispose are routed to it.
    /// </summary>
    MethodInfo _disposeMethodInfo;



    /// <summary>
    /// The base proxy is built for the contract type, while casts and the type name report the
    /// component type.
    /// </summary>
    public WeaverProxy(Weaver weaver, object component, Type componentType, Type contractType)
      : base(contractType) {
      _weaver = weaver;
      _component = component;
      _componentType = componentType;
      _contractType = contractType;
      _typeName = componentType.FullName;
      _disposeMethodInfo = new DisposeDelegate(Dispose).Method;
    }


    
    /// <summary>
    /// Compares name, return type and parameter types only, not the declaring type; for example any
    /// contract's void Dispose() matches, but bool Dispose() or Dispose(bool) does not.
    /// </summary>
    private static bool MethodEquals(MethodInfo a, MethodInfo b) {
      if (string.Equals(a.Name, b.Name, StringComparison.InvariantCulture)) {
        if (a.ReturnType == b.ReturnType) {
          ParameterInfo[] aParameters = a.GetParameters();
          ParameterInfo[] bParameters = b.GetParameters();
          if (aParameters.Length == bParameters.Length) {
            for (int i = 0; i < aParameters.Length; i++) {
              if (aParameters[i].ParameterType != bParameters[i].ParameterType) {
                return false;
              }
            }
            return true;
          }
        }
      }
      return false;
    }

    private static Concern CreateConcern(Type componentType, IMessage message) {
      return new WeaverConcern(componentType, message);
    }

    /// <summary>
    /// Returns null when there is no component, so the innermost advice then receives null as its
    /// previous handler.
    /// </summary>
    private static Func<Concern, object> CreateAdviceHandler(object component, IMessage message) {
      if (component == null) {
        return null;
      }
      IMethodCallMessage methodCallMessage = message as IMethodCallMessage;
      MethodInfo methodInfo = (MethodInfo)methodCallMessage.MethodBase;
      // Argument values are read from the call message in order, so the component receives the
      // caller's original values.
      return (concern) => methodInfo.Invoke(
        component, concern.Arguments().Select(a => a.Value).ToArray());
    }

    /// <summary>
    /// Chains one advice around the previous handler; the advice decides whether and when to call
    /// it.
    /// </summary>
    private static Func<Concern, object> CreateAdviceHandler(Advice advice, Func<Concern, object> previous) {
      return (concern) => advice(concern, previous);
    }

    public override IMessage Invoke(IMessage message) {
      IMethodCallMessage methodCallMessage = message as IMethodCallMessage;
      if (methodCallMessage != null) {
        MethodInfo methodInfo = (MethodInfo)methodCallMessage.MethodBase;
        if (MethodEquals(_disposeMethodInfo, methodInfo)) {

          
          Dispose();
          return new ReturnMessage(null, null, 0, methodCallMessage.LogicalCallContext, methodCallMessage);
        }
        else {
          try {
            
            Concern concern = CreateConcern(_componentType, message);
            Func<Concern, object> adviceHandler = CreateAdviceHandler(_component, message);
            var advisors = _weaver.Crosscut(concern);

            // Each advisor wraps the handler built before it, so the last one in Crosscut's order
            // ends up outermost and runs first.
            foreach (Advice advisor in advisors) {
              adviceHandler = CreateAdviceHandler(advisor, adviceHandler);
            }

            object value = adviceHandler(concern);
            return new ReturnMessage(value, null, 0, methodCallMessage.LogicalCallContext, methodCallMessage);
          }
          catch (TargetInvocationException ex) {
            return new ReturnMessage(ex.InnerException, methodCallMessage);
          }
        }
      }

      // Messages that are not method calls get no reply.
      return null;
    }

    /// <summary>
    /// Reports castability only for IDisposable and the component type; any other requested type
    /// gets false.
    /// </summary>
    bool IRemotingTypeInfo.CanCastTo(Type fromType, object o) {
      if (fromType == typeof(IDisposable)) {
        return true;
      }
      else if (fromType == _componentType) {
        return true;
      }
      return false;
    }

    string IRemotingTypeInfo.TypeName {
      get { return _typeName; }
      set { _typeName = value; }
    }

    /// <summary>
    /// Disposes the component only when it implements IDisposable; otherwise does nothing.
    /// </summary>
    public void Dispose() {
      IDisposable disposable = _component as IDisposable;
      if (disposable != null) {
        disposable.Dispose();
      }
    }



    /// <summary>
    /// Reads its value and parameter from the call message on each access instead of copying them
    /// at construction.
    /// </summary>
    private sealed class WeaverConcernArgument : ConcernArgument {

      int _index;

      IMessage _message;



      public WeaverConcernArgument(IMessage message, int index) {
        _message = message;
        _index = index;
      }



      public override ParameterInfo Parameter {
        get { return ((MethodInfo)((IMethodCallMessage)_message).MethodBase).GetParameters()[_index]; }
      }

      public override object Value {
        get { return ((IMethodCallMessage)_message).GetArg(_index); }
      }

    }

    private sealed class WeaverConcern : Concern {

      IMessage _message;

      Type _componentType;



      internal WeaverConcern(Type componentType, IMessage message) {
        _componentType = componentType;
        _message = message;
      }
      
  

      /// <summary>
      /// Despite its name, returns the component type's implementation of the called method when
      /// one is found, and the called contract method otherwise.
      /// </summary>
      public override System.Reflection.MethodInfo ContractMethod {
        get {
          MethodInfo methodInfo = (MethodInfo)((IMethodCallMessage)_message).MethodBase;
          if (methodInfo.IsGenericMethod) {
            methodInfo = methodInfo.GetGenericMethodDefinition();
          }
          // First looks for an explicit interface implementation with the same parameter types,
          // named after the declaring type and method, e.g. 'Ns.IFoo.Bar'.
          var specMethodInfo = _componentType.GetMethod(
            string.Concat(methodInfo.DeclaringType, ".", methodInfo.Name),
            BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy, null,
            methodInfo.GetParameters().Select(p => p.ParameterType).ToArray(), null);
          if (specMethodInfo == null) {
            // Falls back to a public or non-public instance method with the plain name and the
            // same parameter types.
            specMethodInfo = _componentType.GetMethod(
              methodInfo.Name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic |
              BindingFlags.FlattenHierarchy, null,
              methodInfo.GetParameters().Select(p => p.ParameterType).ToArray(), null);
          }
          if (specMethodInfo != null) {
            methodInfo = specMethodInfo;
          }
          return methodInfo;
        }
      }

      public override MethodInfo ComponentMethod {
        get { return (MethodInfo)((IMethodCallMessage)_message).MethodBase; }
      }

      public override Type ComponentType {
        get { return _componentType; }
      }



      /// <summary>
      /// Lazy sequence with one argument per message argument, in call order.
      /// </summary>
      public override IEnumerable<ConcernArgument> Arguments() {

        IMethodCallMessage methodCallMessage = (IMethodCallMessage)_message;
        for (int i = 0; i < methodCallMessage.ArgCount; i++) {
          yield return new WeaverConcernArgument(_message, i);
        }

      }

    }

    private delegate void DisposeDelegate();

  }

}
