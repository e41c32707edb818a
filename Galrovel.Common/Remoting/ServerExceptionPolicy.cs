/*
 * A server channel sink passes each request to the next sink and, when the reply carries an
 * exception, replaces the reply with a ReturnMessage holding an InternalServerException that wraps
 * the original. ProxyWrapper on the client lets such replies through without raising failure
 * events, keeping errors thrown by service code apart from transport failures. The provider builds
 * the sink around whatever sink its Next provider creates.
 */
using System;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Channels;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Remoting;
using System.Reflection;

namespace Galrovel.Common.Remoting
{
    public class ServerExceptionPolicySink : BaseChannelSinkWithProperties, IServerChannelSink
    {
        IServerChannelSink nextSink;
        public IServerChannelSink NextChannelSink
        {
            get { return nextSink; }
        }

        public ServerExceptionPolicySink(IServerChannelSink sink)
        {
            if (sink == null)
                throw new ArgumentNullException("sink");

            nextSink = sink;
        }
        #region IServerChannelSink Members

        /// <summary>
        /// Asynchronous responses are not handled; only the synchronous ProcessMessage path is
        /// supported.
        /// </summary>
        public void AsyncProcessResponse(IServerResponseChannelSinkStack sinkStack, object state, IMessage msg, ITransportHeaders headers, Stream stream)
        {
            throw new NotSupportedException();
        }

        public Stream GetResponseStream(IServerResponseChannelSinkStack sinkStack, object state, IMessage msg, ITransportHeaders headers)
        {
            return nextSink.GetResponseStream(sinkStack, state, msg, headers);
        }

        public ServerProcessing ProcessMessage(IServerChannelSinkStack sinkStack, IMessage requestMsg,
            ITransportHeaders requestHeaders, Stream requestStream, out IMessage responseMsg, out ITransportHeaders responseHeaders, out Stream responseStream)
        {

            ServerProcessing p = nextSink.ProcessMessage(sinkStack, requestMsg, requestHeaders, requestStream, out responseMsg, out responseHeaders, out responseStream);

            // A null reply casts to null and passes through unchanged, while a reply that is not
            // an IMethodReturnMessage makes this cast throw.
            IMethodReturnMessage m = (IMethodReturnMessage)responseMsg;
            if (m != null && m.Exception != null)
            {
                // The original exception becomes the inner exception, and the processing status p
                // from the next sink is still returned unchanged.
                responseMsg = new ReturnMessage(new InternalServerException(m), (IMethodCallMessage)requestMsg);
            }
            return p;
        }
        #endregion
    }

    /// <summary>
    /// Puts a ServerExceptionPolicySink after the server's formatter sink: set it as the
    /// formatter provider's Next.
    /// </summary>
    public class ServerExceptionPolicySinkProvider : IServerChannelSinkProvider
    {
        /// <summary>
        /// Must be set before CreateSink runs, since CreateSink calls it without a null check.
        /// </summary>
        public IServerChannelSinkProvider Next { get; set; }

        public IServerChannelSink CreateSink(IChannelReceiver channel)
        {
            return new ServerExceptionPolicySink(Next.CreateSink(channel));
        }

        public void GetChannelData(IChannelDataStore channelData)
        {
        }
    }

    [Serializable]
    public class InternalServerException : ApplicationException
    {
        public InternalServerException(IMethodReturnMessage responseMessage) :
            base(GetMessage(responseMessage), responseMessage.Exception)
        {
        }

        /// <summary>
        /// Serialization constructor, so the wrapped error can be rebuilt on the client after
        /// crossing the channel.
        /// </summary>
        public InternalServerException(SerializationInfo i, StreamingContext c) : base(i, c)
        { }

        /// <summary>
        /// Example: a failure in Orders.Save yields "Internal Server Exception occurred while
        /// trying to call Orders.Save", followed by a line pointing to the inner exception.
        /// </summary>
        private static string GetMessage(IMethodReturnMessage responseMessage)
        {
            return string.Format("Internal Server Exception occurred while trying to call {0}.{1}\r\n" +
                 " Check inner exception for actual server error",
                responseMessage.MethodBase.ReflectedType.Name, responseMessage.MethodName);
        }
    }

}
