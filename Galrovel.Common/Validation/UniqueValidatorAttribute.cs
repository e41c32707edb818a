/*
 * An Enterprise Library validator attribute for enumerable properties. It builds a UniqueValidator
 * closed over the property's type, passing Tag, Negated, the split Properties list and EmptyValue
 * to its constructor.
 */
using System;
using System.Collections;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using Microsoft.Practices.EnterpriseLibrary.Validation.Validators;
using System.Reflection;

namespace Galrovel.Common.Validation
{
    public class UniqueValidatorAttribute : ValueValidatorAttribute
    {
        public string Properties { get; set; }
        public string EmptyValue { get; set; }

        protected override Validator DoCreateValidator(Type targetType)
        {
            // A non-enumerable property type fails when the validator is created, not when a value
            // is validated.
            if (!typeof(IEnumerable).IsAssignableFrom(targetType))
                throw new InvalidOperationException("UniqueValidator cannot be applied to this property of type:" + targetType.ToString());
            Type genericValidatorType = typeof(UniqueValidator<>).MakeGenericType(new[] { targetType });
            // Example: "Name,Code;" gives ["Name", "Code"]. Whitespace is not trimmed, and a null
            // Properties makes Split throw.
            var attProperties = Properties.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
            return (Validator)Activator.CreateInstance(genericValidatorType, Tag, Negated, attProperties, EmptyValue);
        }
    }
}
