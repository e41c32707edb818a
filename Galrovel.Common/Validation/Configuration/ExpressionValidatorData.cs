/*
 * A validation-block configuration element that stores an expression and optional extra usings and
 * references as strings. At build time it closes ExpressionValidator over the validated member's
 * type and passes these settings to its constructor.
 */
using System;
using System.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.Design;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using Microsoft.Practices.EnterpriseLibrary.Validation.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Validation.Validators;
using Galrovel.Common.Properties;

namespace Galrovel.Common.Validation.Configuration
{
    [ResourceDescription(typeof(Resources), "ExpressionValidatorDescription")]
    [ResourceDisplayName(typeof(Resources), "ExpressionValidatorName")]
    public class ExpressionValidatorData : ValueValidatorData
    {
        public ExpressionValidatorData() : base("Expression Validator", typeof(ExpressionValidator<>)) { }
        public ExpressionValidatorData(string name) : base(name, typeof(ExpressionValidator<>)) { }

        [ConfigurationProperty("expression")]
        [ResourceDescription(typeof(Resources), "ExpressionDescription")]
        [ResourceDisplayName(typeof(Resources), "ExpressionName")]
        public string Expression
        {
            // Calls ToString on the stored configuration value.
            get { return base["expression"].ToString(); }
            set { base["expression"] = value; }
        }

        [ConfigurationProperty("extraUsings")]
        [ResourceDescription(typeof(Resources), "ExtraUsingsDescription")]
        [ResourceDisplayName(typeof(Resources), "ExtraUsingsName")]
        public string ExtraUsings
        {
            get { return base["extraUsings"].ToString(); }
            set { base["extraUsings"] = value; }
        }

        [ConfigurationProperty("extraReferences")]
        [ResourceDescription(typeof(Resources), "ExtraReferencesDescription")]
        [ResourceDisplayName(typeof(Resources), "ExtraReferencesName")]
        public string ExtraReferences
        {
            get { return base["extraReferences"].ToString(); }
            set { base["extraReferences"] = value; }
        }

        protected override Validator DoCreateValidator(Type targetType)
        {
            var concreteBuilderType = typeof(ExpressionValidator<>).MakeGenericType(targetType);
            // The whole string is trimmed, then split on commas and semicolons, and empty entries
            // are dropped. For example, "System.Linq; System.Text," gives ["System.Linq", "
            // System.Text"]: the inner space stays because only the ends are trimmed. When IsEmpty
            // is true, null is passed instead of an array.
            var extraUsings = ExtraUsings.IsEmpty() ? null : ExtraUsings.Trim().Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
            var extraReferences = ExtraReferences.IsEmpty() ? null : ExtraReferences.Trim().Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
            // Activator matches a constructor by argument order (Tag, Negated, Expression, usings,
            // references). If the closed validator type has no matching constructor, this throws
            // MissingMethodException at runtime.
            return (Validator)Activator.CreateInstance(concreteBuilderType, Tag, Negated, Expression, extraUsings, extraReferences);
        }
    }
}
