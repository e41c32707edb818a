/*
 * Choices for how to respond when a remote server is unavailable.
 */
namespace Galrovel.Common.Remoting
{
	public enum ServerUnavailableAction { Cancel, Retry, DoNothing, ReplaceReturnMessage, ReplaceRecoveredProxyAndRetry };

}
