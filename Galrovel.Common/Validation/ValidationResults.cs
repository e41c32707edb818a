namespace Galrovel.Common.Validation
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;

    /// <summary>
    /// A list of validation results; valid when it holds none.
    /// </summary>
    [Serializable]
    public class ValidationResults : IEnumerable<ValidationResult>
    {
        private readonly List<ValidationResult> _results = new List<ValidationResult>();

        public ValidationResults()
        {
        }

        public ValidationResults(IEnumerable<ValidationResult> results)
        {
            _results.AddRange(results);
        }

        public bool IsValid
        {
            get { return _results.Count == 0; }
        }

        public int Count
        {
            get { return _results.Count; }
        }

        public void AddResult(ValidationResult result)
        {
            _results.Add(result);
        }

        public void AddAllResults(IEnumerable<ValidationResult> results)
        {
            _results.AddRange(results.ToList());
        }

        /// <summary>
        /// Every message followed by a line break.
        /// </summary>
        public string GetAllMessages()
        {
            var sb = new StringBuilder();
            foreach (var r in _results)
                sb.Append(r.Message).Append("\r\n");
            return sb.ToString();
        }

        public IEnumerator<ValidationResult> GetEnumerator()
        {
            return _results.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// The results that belong to one control.
    /// </summary>
    [Serializable]
    public class ControlValidationResults : ValidationResults
    {
        [NonSerialized]
        private readonly Control _control;

        public ControlValidationResults(ValidationResults results, Control control)
            : base(results)
        {
            _control = control;
        }

        public Control Control
        {
            get { return _control; }
        }
    }

    /// <summary>
    /// The outcome of validating an entity: its own results and those of the controls.
    /// </summary>
    public class EntityValidationResult
    {
        public EntityValidationResult(IValidatable entity, ValidationResults validationResults, ControlValidationResults[] controlValidationResults)
        {
            Entity = entity;
            ValidationResults = validationResults;
            ControlValidationResults = controlValidationResults;
        }

        public IValidatable Entity { get; private set; }

        public ValidationResults ValidationResults { get; private set; }

        public IEnumerable<ControlValidationResults> ControlValidationResults { get; private set; }

        public bool IsValid
        {
            get { return ValidationResults.IsValid && ControlValidationResults.All(c => c.IsValid); }
        }
    }

    /// <summary>
    /// Lets a CustomValidation handler add results of its own, for the entity or for controls.
    /// </summary>
    public class CustomValidationEventArgs : EventArgs
    {
        public CustomValidationEventArgs(IValidatable entity)
        {
            Entity = entity;
            MiscResults = new ValidationResults();
            ControlValidationResults = new List<ControlValidationResults>();
        }

        public IValidatable Entity { get; private set; }

        public ValidationResults MiscResults { get; private set; }

        public IList<ControlValidationResults> ControlValidationResults { get; private set; }
    }

    /// <summary>
    /// Validates several objects as one: the results of all of them together.
    /// </summary>
    public class ValidatableMerger : IValidatable
    {
        private readonly IValidatable[] _validatables;

        public ValidatableMerger(IValidatable[] validatables)
        {
            _validatables = validatables;
        }

        public ValidationResults Validate()
        {
            return Validate(null);
        }

        public ValidationResults Validate(string ruleSet)
        {
            return new ValidationResults(_validatables.SelectMany(v => v.Validate(ruleSet)));
        }

        public ValidationResults ValidateProperty(string propertyName)
        {
            return ValidateProperty(propertyName, null);
        }

        public ValidationResults ValidateProperty(string propertyName, string ruleSet)
        {
            return new ValidationResults(_validatables.SelectMany(v => v.ValidateProperty(propertyName, ruleSet)));
        }
    }
}
