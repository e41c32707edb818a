/*
 * A client formatter sink that sits in front of another formatter sink and forwards each call to
 * it. On a synchronous reply, it replaces every transparent proxy whose RealProxy is not exactly
 * ProxyWrapper with the transparent proxy of a new ProxyWrapper. It looks in the return value, in
 * by-ref arguments and in the fields reachable from them. When it changes anything, it builds a
 * new ReturnMessage; otherwise the original reply is returned. Asynchronous messages pass through
 * unchanged, and all IClientChannelSink members throw NotSupportedException.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Serialization;

namespace Galrovel.Common.Remoting
{
    public class ProxyManagerClientFormatterSink : BaseChannelSinkWithProperties, IClientFormatterSink
    {
        private IClientFormatterSink nextSink;

        /// <summary>
        /// Accepts any IMessageSink, but throws unless that sink is also an IClientFormatterSink.
        /// </summary>
        public ProxyManagerClientFormatterSink(IMessageSink nextSink)
        {
            if (nextSink == null)
            {
                throw new ArgumentNullException("next sink cannot be null", "nextsink");
            }

            this.nextSink = nextSink as IClientFormatterSink;
            if (this.nextSink == null)
            {
                throw new ArgumentException("Next sink provided to ProxyManagerClientFormatterSink must be a formatter sink.");
            }
        }

        #region IClientFormatterSink Members

        /// <summary>
        /// Async replies are not inspected, so proxies in them stay unwrapped.
        /// </summary>
        public IMessageCtrl AsyncProcessMessage(IMessage msg, IMessageSink replySink)
        {
            return nextSink.AsyncProcessMessage(msg, replySink);
        }

        public IMessageSink NextSink { get { return nextSink; } }

        public IMessage SyncProcessMessage(IMessage msg)
        {
            var rm = (IMethodReturnMessage)nextSink.SyncProcessMessage(msg);
            // Replies that carry an exception are returned untouched.
            if (rm.Exception != null) return rm;
            var mcm = (IMethodCallMessage)msg;
            object returnValue = null;
            object[] outArgs = null;
            // This check has side effects: CheckAndModifyObjectGraph wraps proxies in place while
            // it runs. Any stops at the first true, so the loop below handles the graphs of the
            // remaining arguments.
            if (rm.OutArgs.Any(p => p != null && (IsUnwrappedProxy(p) || CheckAndModifyObjectGraph(p))))
            {
                // The array has one slot per parameter, but rm.OutArgs holds only the by-ref
                // values, in order. So the enumerator advances only on by-ref parameters. Example:
                // for (int a, ref object b, out object c), ArgCount is 3 and OutArgs is [b, c];
                // slot 0 stays null, slot 1 gets b and slot 2 gets c.
                outArgs = new object[mcm.ArgCount];
                var parameterInfos = mcm.MethodBase.GetParameters();
                var argEnumerator = rm.OutArgs.GetEnumerator();
                argEnumerator.MoveNext(); //Must be called once before fiers
                for (int i = 0; i < outArgs.Length; i++)
                {
                    if (parameterInfos[i].ParameterType.IsByRef)
                    {
                        if (argEnumerator.Current != null)
                        {
                            if (IsUnwrappedProxy(argEnumerator.Current))
                            {
                                outArgs[i] = Wrap(argEnumerator.Current);
                            }
                            else
                            {
                                CheckAndModifyObjectGraph(argEnumerator.Current);
                                outArgs[i] = argEnumerator.Current;
                            }
                        }
                        // Stops once every out value has been used.
                        if (!argEnumerator.MoveNext()) break;
                    }
                }
            }

            if (rm.ReturnValue != null)
            {
                if (IsUnwrappedProxy(rm.ReturnValue))
                {
                    returnValue = Wrap(rm.ReturnValue);
                }
                else
                {
                    // The return value's graph is modified in place. returnValue is set only when
                    // something changed, so an unchanged reply keeps its original message.
                    if (CheckAndModifyObjectGraph(rm.ReturnValue))
                        returnValue = rm.ReturnValue;
                }
            }
            if (returnValue != null || outArgs != null)
            {
                // When only the return value changed, the out arguments are still copied into a
                // full-size array, because the new ReturnMessage replaces rm entirely.
                if (rm.OutArgCount > 0 && outArgs == null) // meaning all out args are not proxies
                {
                    outArgs = new object[mcm.ArgCount];
                    var parameterInfos = mcm.MethodBase.GetParameters();
                    var argEnumerator = rm.OutArgs.GetEnumerator();
                    argEnumerator.MoveNext(); //Must be called once before fiers
                    for (int i = 0; i < outArgs.Length; i++)
                    {
                        if (parameterInfos[i].ParameterType.IsByRef)
                        {
                            outArgs[i] = argEnumerator.Current;
                            if (!argEnumerator.MoveNext()) break;
                        }
                    }
                }
                // If only the out arguments changed, returnValue is null and the original return
                // value is used.
                return new ReturnMessage(returnValue ?? rm.ReturnValue, outArgs, rm.OutArgCount, rm.LogicalCallContext, mcm);
            }
            return rm;
        }

        static bool CheckAndModifyObjectGraph(object p)
        {
            return CheckAndModifyObjectGraph(p, new ObjectIDGenerator());
        }

        /// <summary>
        /// Walks the object graph depth-first and reports whether any field was replaced.
        /// ObjectIDGenerator marks visited objects, so cycles and shared references are walked
        /// once. Nulls, transparent proxies and boxed value types are not descended into, so
        /// proxies held inside struct fields are left alone. GetFields without DeclaredOnly does
        /// not return private fields declared on base classes, so those are not walked either.
        /// </summary>
        private static bool CheckAndModifyObjectGraph(object p, ObjectIDGenerator visited)
        {
            if (p == null || RemotingServices.IsTransparentProxy(p) || p.GetType().IsValueType)
                return false;

            bool firstTime;
            visited.GetId(p, out firstTime);
            if (!firstTime)
                return false;

            var modified = false;
            object v;

            var fields = p.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
            foreach (var field in fields)
            {
                v = field.GetValue(p);
                if (v != null)
                {
                    if (IsUnwrappedProxy(v))
                    {
                        // Overwrites the field on the original object, so callers see the wrapped
                        // proxy through their existing references.
                        field.SetValue(p, Wrap(v));
                        modified = true;
                    }
                    else if (CheckAndModifyObjectGraph(v, visited))
                        modified = true;
                }
            }

            return modified;
        }

        static object Wrap(object p)
        {
            return new ProxyWrapper(p).GetTransparentProxy();
        }

        /// <summary>
        /// Compares the RealProxy type with ProxyWrapper by exact equality, so a proxy that is
        /// already wrapped is not wrapped again. A subclass of ProxyWrapper would still count as
        /// unwrapped.
        /// </summary>
        static bool IsUnwrappedProxy(object value)
        {
            return (value != null) && (RemotingServices.IsTransparentProxy(value)) && (!RemotingServices.GetRealProxy(value).GetType().Equals(typeof(ProxyWrapper)));
        }


        #endregion

        #region IClientChannelSink Members

        /// <summary>
        /// The byte-stream channel path is unsupported; only the message-sink path above does any
        /// work.
        /// </summary>
        public void AsyncProcessRequest(IClientChannelSinkStack sinkStack, IMessage msg, ITransportHeaders headers, System.IO.Stream stream)
        {
            throw new NotSupportedException();
        }

        public void AsyncProcessResponse(IClientResponseChannelSinkStack sinkStack, object state, ITransportHeaders headers, System.IO.Stream stream)
        {
            throw new NotSupportedException();
        }

        public Stream GetRequestStream(IMessage msg, ITransportHeaders headers)
        {
            throw new NotSupportedException();
        }

        public IClientChannelSink NextChannelSink
        {
            get { throw new NotSupportedException(); }
        }

        public void ProcessMessage(IMessage msg, ITransportHeaders requestHeaders, System.IO.Stream requestStream, out ITransportHeaders responseHeaders, out System.IO.Stream responseStream)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
