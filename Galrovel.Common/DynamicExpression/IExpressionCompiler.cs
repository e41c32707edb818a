using System;

namespace Galrovel.Common.DynamicExpression
{
  /// <summary>
  /// IExpression Compiler interface for expression compiler that facilate in compiling string conditional expression.
  /// </summary>
  public interface IExpressionCompiler
  {
	/// <summary>
	/// Accepts string conditional expression and compiles it. 
	/// </summary>
	/// <param name="expression">string conditional expression </param>
	/// <param name="extraUsings">Additional namespaces to import</param>
	/// <param name="extraReferences">Additional assemblies to reference</param>
	/// <returns>DynamicMethodState Object</returns>
	  DynamicMethodState CompileExpression(string expression, Type returnType, Type parameterType, string parameterName, string[] extraUsings, string[] extraReferences);
  }
}
