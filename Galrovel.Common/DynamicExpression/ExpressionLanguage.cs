using System;

namespace Galrovel.Common.DynamicExpression
{
	/// <summary>
	/// Expression Compiler and Expression Evaluator supports following languages
	/// </summary>
	public enum ExpressionLanguage
	{
		/// <summary>
		/// Members take values 0 to 2 in declaration order; CSharp, as zero, is the default for an
		/// unassigned ExpressionLanguage.
		/// </summary>
		CSharp,
		VisualBasic,
		JScript
	};

	/// <summary>
	/// Delegate Generic type to represent method with one parameter and return value that is used for executing any string Expression  that would be Compiled
	/// a) R - return type by execution of the Expression.
	/// b) P - Parameter type on which conditional Expression applies.
	/// </summary>
	/// <param name="parameter">Parameter of the Expression on which the Expression holds and should be executed.</param>
	/// <returns>Return type by execution of Expression Method</returns>
	public delegate R ExecuteExpression<R, P>(P parameter);
}
