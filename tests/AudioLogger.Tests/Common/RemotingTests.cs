using System;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using Galrovel.Common.Remoting;
using Xunit;

namespace AudioLogger.Tests.Common
{
    public interface IEchoService
    {
        string Echo(string text);
    }

    public class EchoService : MarshalByRefObject, IEchoService
    {
        public string Echo(string text)
        {
            return "echo " + text;
        }
    }

    public class RemotingTests
    {
        private static int FreePort()
        {
            // Port 0 makes the system pick an unused port. The listener is stopped so the server
            // channel can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact]
        public void ProxyToAServerThatGoesAwayRaisesServerUnavailableAndCancels()
        {
            var port = FreePort();
            var server = new TcpServerChannel(new Hashtable { { "name", "echo-server-" + port }, { "port", port }, { "bindTo", "127.0.0.1" } }, null);
            ChannelServices.RegisterChannel(server, false);
            var service = new EchoService();
            RemotingServices.Marshal(service, "Echo");
            MethodCallFailureEventArgs failure = null;
            Action<MethodCallFailureEventArgs> handler = e =>
            {
                failure = e;
                // Cancel is what makes the second call end in ServiceCallCancelledException.
                e.ActionToTake = ServerUnavailableAction.Cancel;
            };
            // The client's own handler (asking the user), left by earlier tests, is set aside.
            var field = typeof(ActivatorHelper).GetField("ServerUnavailable", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
            var others = field.GetValue(null);
            // Clearing the static event leaves this handler as the only subscriber. The finally
            // block puts the earlier handlers back.
            field.SetValue(null, null);
            ActivatorHelper.ServerUnavailable += handler;
            try
            {
                var proxy = ActivatorHelper.GetService<IEchoService>("tcp://127.0.0.1:{0}/Echo", port.ToString());
                Assert.Equal("echo hi", proxy.Echo("hi"));

                // Disconnecting the object, stopping the listener and unregistering the channel
                // make the next call fail to reach the server.
                RemotingServices.Disconnect(service);
                server.StopListening(null);
                ChannelServices.UnregisterChannel(server);

                var ex = Assert.Throws<ServiceCallCancelledException>(() => proxy.Echo("again"));
                Assert.NotNull(failure);
                Assert.Equal("Echo", ex.Method.Name);
                // The exception handed to the handler is the same instance that is wrapped in the
                // thrown exception.
                Assert.Same(failure.Exception, ex.InnerException);
            }
            finally
            {
                field.SetValue(null, others);
            }
        }
    }
}
