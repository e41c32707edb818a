/*
 * Defines validation of a whole entity or of one property, optionally by rule set, and a
 * disposable validator bound to a Windows Forms control that validates it on demand.
 */
using System;
using System.Windows.Forms;

namespace Galrovel.Common.Validation
{
	public interface IValidatable
	{
		ValidationResults Validate();
		ValidationResults Validate(string ruleSet);
		ValidationResults ValidateProperty(String propertyName);
		ValidationResults ValidateProperty(String propertyName, String ruleSet);
	}

	public interface IControlCustomValidator : IDisposable
	{
		void SetControl(Control c);
		Control Control { get; }
		ControlValidationResults ForceValidate();

		String RuleSet { get; set; }
	}
}
