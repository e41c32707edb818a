/*
 * Holds a C# expression and a parameter name and evaluates them as a function from P to R through
 * a delegate built by ExpressionDelegateFactory. The delegate is built in the constructor when
 * compiled is true, otherwise on the first Eval, and is then reused for every later call.
 */
namespace Galrovel.Common.DynamicExpression
{
    public class Function<R, P>
    {
        public Function(string expression, string parameterName)
            : this(expression, parameterName, false, null, null)
        {
        }

        public Function(string expression, string parameterName, bool compiled)
            : this(expression, parameterName, compiled, null, null)
        {
        }

        /// <summary>
        /// extraUsings and extraReferences are null when either shorter constructor is used, and
        /// they are handed unchanged to the factory.
        /// </summary>
        public Function(string expression, string parameterName, bool compiled, string[] extraUsings,
                        string[] extraReferences)
        {
            this.extraReferences = extraReferences;
            this.extraUsings = extraUsings;
            this.expression = expression;
            this.parameterName = parameterName;
            if (compiled)
            {
                CreateDelegate();
            }
        }


        /// <summary>
        /// Builds the delegate here only if construction did not, so a failing expression surfaces
        /// either in the constructor or on the first call.
        /// </summary>
        public R Eval(P parameter)
        {
            if (deleg == null)
            {
                CreateDelegate();
            }
            return deleg(parameter);
        }

        private void CreateDelegate()
        {
            IExpressionDelegateFactory df = new ExpressionDelegateFactory(ExpressionLanguage.CSharp);
            deleg = df.CreateExpressionDelegate<R, P>(expression, parameterName, extraUsings, extraReferences);
        }

        private ExecuteExpression<R, P> deleg = null;
        private string[] extraUsings;
        private string[] extraReferences;
        private string expression;
        private string parameterName;
    }
}
