namespace Galrovel.Common.Validation
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Microsoft.Practices.EnterpriseLibrary.Validation;
    using Microsoft.Practices.EnterpriseLibrary.Validation.Validators;
    using EntLibValidationResults = Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults;

    /// <summary>
    /// Fails a collection when two of its items have the same values in the listed properties,
    /// compared in order. Items whose listed values are all empty (null or EmptyValue) are not
    /// compared.
    /// </summary>
    public class UniqueValidator<T> : ValueValidator
    {
        public UniqueValidator(string tag, bool negated, string[] properties, string emptyValue)
            : base(null, tag, negated)
        {
            Properties = properties;
            EmptyValue = emptyValue;
        }

        public string[] Properties { get; private set; }

        public string EmptyValue { get; private set; }

        public override void DoValidate(object objectToValidate, object currentTarget, string key, EntLibValidationResults validationResults)
        {
            var items = objectToValidate as IEnumerable;
            var hasDuplicates = items != null && items.Cast<object>()
                .Where(i => i != null)
                .Select(i => Properties.Select(p => ReadValue(i, p)).ToArray())
                .Where(values => values.Any(v => v != null && !Equals(v.ToString(), EmptyValue)))
                .GroupBy(values => string.Join("\u0001", values.Select(v => v == null ? "\u0002" : v.ToString())))
                .Any(g => g.Count() > 1);

            if (hasDuplicates != Negated)
                LogValidationResult(validationResults,
                    MessageTemplate ?? (Negated ? "The values of {0} must repeat." : "The values of {0} must not repeat.").F(string.Join(", ", Properties)),
                    currentTarget, key);
        }

        private static object ReadValue(object item, string propertyName)
        {
            var pi = item.GetType().GetProperty(propertyName.Trim());
            if (pi == null)
                throw new InvalidOperationException("UniqueValidator: {0} has no property {1}".F(item.GetType(), propertyName));
            // Invoked, not PropertyInfo.GetValue, which on Mono bypasses an entity proxy.
            return pi.GetGetMethod().Invoke(item, null);
        }
    }

    /// <summary>
    /// Fails a value when the C# Boolean expression is false; $value in the expression stands for
    /// the value being validated.
    /// </summary>
    public class ExpressionValidator<T> : ValueValidator
    {
        private const string ParameterName = "value";
        private readonly DynamicExpression.Function<bool, T> _function;

        public ExpressionValidator(string tag, bool negated, string expression, string[] extraUsings, string[] extraReferences)
            : base(null, tag, negated)
        {
            Expression = expression;
            _function = new DynamicExpression.Function<bool, T>(expression.Replace("$value", ParameterName), ParameterName, false, extraUsings, extraReferences);
        }

        public string Expression { get; private set; }

        public override void DoValidate(object objectToValidate, object currentTarget, string key, EntLibValidationResults validationResults)
        {
            if (_function.Eval((T)objectToValidate) == Negated)
                LogValidationResult(validationResults, MessageTemplate ?? "The value does not satisfy {0}".F(Expression), currentTarget, key);
        }
    }
}
