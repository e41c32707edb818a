using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Galrovel.Common.Validation;
using Xunit;

namespace AudioLogger.Tests.Common
{
    public class ValidationProviderTests
    {
        private class PersonForm : Form
        {
            /// <summary>
            /// The container owns the ErrorProvider and the ValidationProvider, and Dispose
            /// releases them with the form.
            /// </summary>
            private readonly IContainer components = new Container();
            public readonly ErrorProvider Errors;
            public readonly TextBox CodeBox = new TextBox();
            public readonly ValidationProvider Provider;

            public PersonForm(Person person)
            {
                Errors = new ErrorProvider(components);
                Controls.Add(CodeBox);
                CodeBox.DataBindings.Add("Text", person, "Code");
                // The form is given as the container. The tests expect errors for Code to appear
                // on CodeBox, the control bound to Code.
                Provider = new ValidationProvider(components) { ContainerControl = this };
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing) components.Dispose();
                base.Dispose(disposing);
            }
        }

        [Fact]
        public void ValidatesABoundEntityAndShowsItsResults()
        {
            var person = Person.Create();
            person.Name = "Sara";
            using (var form = new PersonForm(person))
            {
                form.Show();
                // Showing the form and pumping messages creates the controls, so the binding to
                // Code is in place before validating.
                Application.DoEvents();

                var result = form.Provider.Validate(person);

                Assert.False(result.IsValid);
                var message = Assert.Single(Assert.Single(result.ControlValidationResults)).Message;
                Assert.Contains("Code", message);
                // The text on the ErrorProvider may carry trailing whitespace after the message.
                Assert.Equal(message, form.Errors.GetError(form.CodeBox).TrimEnd());

                person.Code = "7";
                Assert.True(form.Provider.Validate(person).IsValid);
                // Once the entity is valid, the earlier error is cleared to an empty string.
                Assert.Equal("", form.Errors.GetError(form.CodeBox));
            }
        }

        [Fact]
        public void TwoCustomResultsForOneControlAreReportedOnce()
        {
            var person = Person.Create();
            person.Code = "7";
            using (var form = new PersonForm(person))
            {
                form.Show();
                Application.DoEvents();
                // The handler is added after the form is shown. It adds two separate results for
                // the same control.
                form.Provider.CustomValidation += (s, e) =>
                {
                    foreach (var text in new[] { "first", "second" })
                        e.ControlValidationResults.Add(new ControlValidationResults(new ValidationResults(new[] { new ValidationResult(text, null, "", "") }), form.CodeBox));
                };

                var result = form.Provider.Validate(person);

                // Both results end up under one entry for CodeBox, in the order they were added.
                Assert.Equal(new[] { "first", "second" }, Assert.Single(result.ControlValidationResults).Select(r => r.Message));
            }
        }
    }
}
