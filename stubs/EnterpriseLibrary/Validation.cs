// Stand-in for Enterprise Library 5.0 Validation Application Block (Microsoft.Practices.EnterpriseLibrary.Validation):
// the validator base types, results and the factories that build a type's or a property's validator
// from validator attributes, System.ComponentModel.DataAnnotations attributes and configuration.
// Only the members Galrovel.Common calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Microsoft.Practices.EnterpriseLibrary.Validation
{
    [Flags]
    public enum ValidationSpecificationSource
    {
        Attributes = 1,
        Configuration = 2,
        DataAnnotations = 4,
        Both = Attributes | Configuration,
        All = Attributes | Configuration | DataAnnotations
    }

    public class ValidationResult
    {
        public ValidationResult(string message, object target, string key, string tag, Validator validator)
            : this(message, target, key, tag, validator, null)
        { }

        public ValidationResult(string message, object target, string key, string tag, Validator validator, IEnumerable<ValidationResult> nestedValidationResults)
        {
            Message = message;
            Target = target;
            Key = key;
            Tag = tag;
            Validator = validator;
            NestedValidationResults = nestedValidationResults;
        }

        public string Key { get; private set; }
        public string Message { get; private set; }
        public string Tag { get; private set; }
        public object Target { get; private set; }
        public Validator Validator { get; private set; }
        public IEnumerable<ValidationResult> NestedValidationResults { get; private set; }
    }

    public class ValidationResults : IEnumerable<ValidationResult>
    {
        private readonly List<ValidationResult> _results = new List<ValidationResult>();

        public bool IsValid { get { return _results.Count == 0; } }
        public int Count { get { return _results.Count; } }

        public void AddResult(ValidationResult result) { _results.Add(result); }

        public void AddAllResults(IEnumerable<ValidationResult> results) { _results.AddRange(results); }

        public IEnumerator<ValidationResult> GetEnumerator() { return _results.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public abstract class Validator
    {
        protected Validator(string messageTemplate, string tag)
        {
            MessageTemplate = messageTemplate;
            Tag = tag;
        }

        public string MessageTemplate { get; set; }
        public string Tag { get; set; }

        public ValidationResults Validate(object target)
        {
            var results = new ValidationResults();
            Validate(target, results);
            return results;
        }

        public void Validate(object target, ValidationResults validationResults)
        {
            if (validationResults == null) throw new ArgumentNullException("validationResults");
            DoValidate(target, target, null, validationResults);
        }

        public abstract void DoValidate(object objectToValidate, object currentTarget, string key, ValidationResults validationResults);

        protected void LogValidationResult(ValidationResults validationResults, string message, object target, string key)
        {
            validationResults.AddResult(new ValidationResult(message, target, key, Tag, this));
        }
    }

    /// <summary>Runs every inner validator on the same object.</summary>
    public class AndCompositeValidator : Validator
    {
        private readonly Validator[] _validators;

        public AndCompositeValidator(params Validator[] validators) : base(null, null)
        {
            _validators = validators;
        }

        public override void DoValidate(object objectToValidate, object currentTarget, string key, ValidationResults validationResults)
        {
            foreach (var v in _validators)
                v.DoValidate(objectToValidate, currentTarget, key, validationResults);
        }
    }

    /// <summary>Reads a member of the target and hands its value to the member's validator; the key is the member name.</summary>
    public class ValueAccessValidator : Validator
    {
        private readonly ValueAccess _valueAccess;
        private readonly Validator _valueValidator;

        public ValueAccessValidator(ValueAccess valueAccess, Validator valueValidator) : base(null, null)
        {
            _valueAccess = valueAccess;
            _valueValidator = valueValidator;
        }

        public override void DoValidate(object objectToValidate, object currentTarget, string key, ValidationResults validationResults)
        {
            if (objectToValidate == null) return;
            var value = _valueAccess.GetValue(objectToValidate);
            _valueValidator.DoValidate(value, objectToValidate, _valueAccess.Key, validationResults);
        }
    }

    public abstract class ValueAccess
    {
        public abstract string Key { get; }
        public abstract object GetValue(object source);
    }

    public abstract class MemberValueAccessBuilder
    {
        public abstract ValueAccess GetPropertyValueAccess(PropertyInfo propertyInfo);
    }

    public class ReflectionMemberValueAccessBuilder : MemberValueAccessBuilder
    {
        public override ValueAccess GetPropertyValueAccess(PropertyInfo propertyInfo)
        {
            return new PropertyValueAccess(propertyInfo);
        }

        private class PropertyValueAccess : ValueAccess
        {
            private readonly PropertyInfo _pi;
            public PropertyValueAccess(PropertyInfo pi) { _pi = pi; }
            public override string Key { get { return _pi.Name; } }
            public override object GetValue(object source) { return _pi.GetGetMethod().Invoke(source, null); }
        }
    }

    /// <summary>
    /// Builds the validator of a type: one value-access validator per public instance property
    /// that carries rules for the rule set (rules on the type itself validate the whole object).
    /// </summary>
    public static class ValidationFactory
    {
        public static Validator CreateValidator(Type targetType)
        {
            return CreateValidator(targetType, string.Empty);
        }

        public static Validator CreateValidator(Type targetType, string ruleset)
        {
            return CreateValidator(targetType, ruleset, ValidationSpecificationSource.All);
        }

        internal static Validator CreateValidator(Type targetType, string ruleset, ValidationSpecificationSource source)
        {
            var builder = new ReflectionMemberValueAccessBuilder();
            var validators = new List<Validator>();
            var own = Rules.ForMember(targetType, targetType, null, ruleset ?? string.Empty, source);
            if (own.Count > 0)
                validators.Add(new AndCompositeValidator(own.ToArray()));
            foreach (var pi in targetType.GetProperties(BindingFlags.Instance | BindingFlags.Public).Where(p => p.GetIndexParameters().Length == 0 && p.CanRead))
            {
                var v = Integration.PropertyValidationFactory.GetPropertyValidator(targetType, pi, ruleset, source, builder);
                if (v != null)
                    validators.Add(v);
            }
            return new AndCompositeValidator(validators.ToArray());
        }
    }

    internal static class Rules
    {
        /// <summary>
        /// The validators declared for one member (or for the type itself when member is null),
        /// from each source asked for. Attributes belong to the rule set named in their Ruleset;
        /// data annotations have no rule set, so they belong to the default (empty) one.
        /// </summary>
        internal static List<Validator> ForMember(Type ownerType, Type valueType, PropertyInfo member, string ruleset, ValidationSpecificationSource source)
        {
            var result = new List<Validator>();
            ICustomAttributeProvider provider = (ICustomAttributeProvider)member ?? ownerType;
            if ((source & ValidationSpecificationSource.Attributes) != 0)
            {
                foreach (Validators.ValueValidatorAttribute a in provider.GetCustomAttributes(typeof(Validators.ValueValidatorAttribute), true))
                    if ((a.Ruleset ?? string.Empty) == ruleset)
                        result.Add(a.CreateValidator(valueType));
            }
            if ((source & ValidationSpecificationSource.DataAnnotations) != 0 && ruleset.Length == 0)
            {
                foreach (System.ComponentModel.DataAnnotations.ValidationAttribute a in provider.GetCustomAttributes(typeof(System.ComponentModel.DataAnnotations.ValidationAttribute), true))
                    result.Add(new DataAnnotationsValidator(a, member == null ? ownerType.Name : member.Name));
            }
            if ((source & ValidationSpecificationSource.Configuration) != 0)
            {
                var settings = Common.Configuration.EnterpriseLibraryContainer.GetConfiguredSection("validation") as Configuration.ValidationSettings;
                if (settings != null)
                    result.AddRange(settings.Rules
                        .Where(r => r.TypeName == ownerType.FullName && r.Ruleset == ruleset && r.PropertyName == (member == null ? null : member.Name))
                        .Select(r => r.Data.CreateValidator(valueType)));
            }
            return result;
        }
    }

    internal class DataAnnotationsValidator : Validator
    {
        private readonly System.ComponentModel.DataAnnotations.ValidationAttribute _attribute;
        private readonly string _name;

        public DataAnnotationsValidator(System.ComponentModel.DataAnnotations.ValidationAttribute attribute, string name)
            : base(null, null)
        {
            _attribute = attribute;
            _name = name;
        }

        public override void DoValidate(object objectToValidate, object currentTarget, string key, ValidationResults validationResults)
        {
            if (!_attribute.IsValid(objectToValidate))
                LogValidationResult(validationResults, _attribute.FormatErrorMessage(_name), currentTarget, key);
        }
    }
}

namespace Microsoft.Practices.EnterpriseLibrary.Validation.Integration
{
    public static class PropertyValidationFactory
    {
        /// <summary>
        /// The validator of one property of targetType: validating an instance of targetType reads the
        /// property and checks its value. Null when the property has no rules in the rule set.
        /// </summary>
        public static Validator GetPropertyValidator(Type type, PropertyInfo propertyInfo, string ruleset, ValidationSpecificationSource validationSpecificationSource, MemberValueAccessBuilder memberValueAccessBuilder)
        {
            if (type == null) throw new ArgumentNullException("type");
            if (propertyInfo == null) throw new ArgumentNullException("propertyInfo");
            var rules = Rules.ForMember(type, propertyInfo.PropertyType, propertyInfo, ruleset ?? string.Empty, validationSpecificationSource);
            if (rules.Count == 0)
                return null;
            return new ValueAccessValidator(memberValueAccessBuilder.GetPropertyValueAccess(propertyInfo), new AndCompositeValidator(rules.ToArray()));
        }
    }
}

namespace Microsoft.Practices.EnterpriseLibrary.Validation.Validators
{
    public abstract class ValueValidator : Validator
    {
        protected ValueValidator(string messageTemplate, string tag, bool negated)
            : base(messageTemplate, tag)
        {
            Negated = negated;
        }

        public bool Negated { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public abstract class ValueValidatorAttribute : Attribute
    {
        public string Ruleset { get; set; }
        public string Tag { get; set; }
        public string MessageTemplate { get; set; }
        public bool Negated { get; set; }

        protected abstract Validator DoCreateValidator(Type targetType);

        internal Validator CreateValidator(Type targetType)
        {
            var v = DoCreateValidator(targetType);
            if (MessageTemplate != null)
                v.MessageTemplate = MessageTemplate;
            return v;
        }
    }
}
