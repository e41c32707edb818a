/*
 * Builds ExecuteExpression delegates from expression text or a prepared DynamicMethodState, and
 * can return that state so compiling and creating the delegate happen separately.
 */
namespace Galrovel.Common.DynamicExpression
{
	public interface IExpressionDelegateFactory
	{
		ExecuteExpression<R, P> CreateExpressionDelegate<R, P>(string expression, string parameterName, string[] extraUsings, string[] extraReferences);
		ExecuteExpression<R, P> CreateExpressionDelegate<R, P>(DynamicMethodState methodState);
		DynamicMethodState CreateExpressionMethodState<R, P>(string expression, string parameterName, string[] extraUsings, string[] extraReferences);
	}
}
