/*
 * A validation-block configuration element for UniqueValidator. It stores a list of property names
 * and an empty-value string, and builds the validator only for target types that implement
 * IEnumerable.
 */
using System;
using System.Collections;
using System.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.Design;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using Microsoft.Practices.EnterpriseLibrary.Validation.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Validation.Validators;
using Galrovel.Common.Properties;

namespace Galrovel.Common.Validation.Configuration
{
    [ResourceDescription(typeof(Resources), "UniqueValidatorDescription")]
    [ResourceDisplayName(typeof(Resources), "UniqueValidatorName")]
    public class UniqueValidatorData : ValueValidatorData
    {
        public UniqueValidatorData() : base("Unique Validator", typeof(UniqueValidator<>)) { }
        public UniqueValidatorData(string name) : base(name, typeof(UniqueValidator<>)) { }

        [ConfigurationProperty("properties")]
        [ResourceDescription(typeof(Resources), "PropertiesDescription")]
        [ResourceDisplayName(typeof(Resources), "PropertiesName")]
        public string Properties
        {
            // Calls ToString on the stored configuration value.
            get { return base["properties"].ToString(); }
            set { base["properties"] = value; }
        }

        [ConfigurationProperty("emptyValue")]
        [ResourceDescription(typeof(Resources), "EmptyValueDescription")]
        [ResourceDisplayName(typeof(Resources), "EmptyValueName")]
        public string EmptyValue
        {
            get { return base["emptyValue"].ToString(); }
            set { base["emptyValue"] = value; }
        }

        protected override Validator DoCreateValidator(Type targetType)
        {
            // string implements IEnumerable, so string-typed members also pass this check.
            if ( !typeof(IEnumerable).IsAssignableFrom(targetType))
                throw new InvalidOperationException("UniqueValidator cannot be applied to this property of type:"+targetType);
            var concreteBuilderType = typeof(UniqueValidator<>).MakeGenericType(targetType);
            // The string is split on commas and semicolons with no trimming. For example, "Name;
            // Code" gives ["Name", " Code"]. An empty string gives an empty array rather than
            // null, unlike ExpressionValidatorData.
            var props = Properties.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
            // The arguments must match a UniqueValidator constructor in the order Tag, Negated,
            // property names, empty value.
            return (Validator)Activator.CreateInstance(concreteBuilderType, Tag, Negated, props, EmptyValue);
        }

    }
}
