/*
 * A serializable copy of an Enterprise Library validation result. The key, message, tag, target
 * and nested results are copied into plain properties. The original result and its validator are
 * kept only in NonSerialized fields, so they are null after deserialization. Nested results are
 * wrapped recursively with the same constructor.
 */
namespace Galrovel.Common.Validation
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Serializing an instance also serializes Target, so a Target whose type isn't serializable
    /// makes serialization fail.
    /// </summary>
    [Serializable]
    public class ValidationResult
    {
        /// <summary>
        /// Built without a library result, so InternalResult, Validator and NestedValidationResults
        /// stay null.
        /// </summary>
        public ValidationResult(string message, object target, string key, string tag)
        {
            this.Key = key;
            this.Message = message;
            this.Tag = tag;
            this.Target = target;
        }

        public ValidationResult(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResult result)
        {
            this.Key = result.Key;
            this.Message = result.Message;
            if (result.NestedValidationResults != null && result.NestedValidationResults.Any())
            {
                // NestedValidationResults stays null, not empty, when there are none. The wrappers
                // are built once here and held in a list.
                this.NestedValidationResults = result.NestedValidationResults.Select(p => new ValidationResult(p)).ToList();
            }

            this.Tag = result.Tag;
            this.Target = result.Target;
            this.Validator = result.Validator;
            this.InternalResult = result;
        }

        /// <summary>
        /// The field: target puts NonSerialized on the compiler-generated backing field, because
        /// the attribute can't be applied to a property.
        /// </summary>
        [field: NonSerialized]
        internal Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResult InternalResult { get; private set; }

        public string Key { get; private set; }

        public string Message { get; private set; }

        public IEnumerable<ValidationResult> NestedValidationResults { get; private set; }

        public string Tag { get; private set; }

        public object Target { get; private set; }

        /// <summary>
        /// DataGridViewValidators checks this validator's type for UniqueValidator&lt;&gt;; it is
        /// null for results built from strings and after deserialization.
        /// </summary>
        [field: NonSerialized]
        internal Microsoft.Practices.EnterpriseLibrary.Validation.Validator Validator { get; private set; }
    }
}
