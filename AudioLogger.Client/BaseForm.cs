/*
 * Base dialog form that checks registered objects together when OK is clicked, and either closes
 * with OK or reports what failed. Subclasses register their validatable objects. The OK handler
 * merges and validates them, and on failure passes the result to ShowInvalidInputMessageBox. That
 * method keeps the result, so the error-list link can later rebuild the full error text from it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using AudioLogger.Common;
using Galrovel.Common;
using Galrovel.Common.Validation;
using MultiLang;

namespace AudioLogger.Client
{
    public partial class BaseForm : KryptonForm 
    {
        /// <summary>
        /// Last failed result from ShowInvalidInputMessageBox; stays null until a validation fails,
        /// which makes the error link do nothing.
        /// </summary>
        private EntityValidationResult _latestValidationResult;

        protected KryptonPanel pnlContent;
        protected KryptonPanel pnlFooter;
        protected KryptonPanel pnlErrorHint;
        protected KryptonButton btnOk;
        protected KryptonButton btnCancel;
        private KryptonBorderEdge kryptonBorderEdge1;
        protected Galrovel.Common.Validation.ValidationProvider validationProvider1;
        protected PictureBox picXBox;
        protected KryptonLinkLabel lnkShowErrors;
        protected KryptonLabel lblX1;
        protected KryptonLabel lblX2;
        protected KryptonLabel lblX3;
        protected CustomErrorProvider customErrorProvider1;

        /// <summary>
        /// Objects checked on each OK click, in registration order.
        /// </summary>
        private List<IValidatable> _validatables = new List<IValidatable>();

        public BaseForm()
        {
            InitializeComponent();
        }

        protected void RegisterObjectForValidation(IValidatable obj)
        {
            _validatables.AddUnique(obj);
        }

        protected void UnRegisterObjectForValidation(IValidatable obj)
        {
            _validatables.Remove(obj);
        }

        /// <summary>
        /// Entity-level failures get a message box; control-level failures only show the hint
        /// panel. If both fail, the box adds a note pointing to the other problems.
        /// </summary>
        protected virtual void ShowInvalidInputMessageBox(EntityValidationResult validationResults)
        {
            _latestValidationResult = validationResults;
            var sb = new StringBuilder();

            if (!validationResults.ValidationResults.IsValid)
            {
                sb.Append(validationResults.ValidationResults.GetAllMessages());
                if (validationResults.ControlValidationResults.Any(c => !c.IsValid))
                    sb.Append(ml.ml_string(440, @"

همچنین اشکالات دیگری روی فرم وجود دارد."));
                KryptonMessageBox.Show(this,
                                       sb.ToString(),
                                       ml.ml_string(441, "خطا در ورودی"),
                                       MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Set whether or not the message box was shown, so an entity-valid result with control
            // errors still reveals the hint panel.
            pnlErrorHint.Visible = validationResults.ControlValidationResults.Any(it => !it.IsValid);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // All registered objects are validated in one call through a single merged
            // validatable.
            IValidatable merger = new ValidatableMerger(_validatables.ToArray());

            if (merger != null)
            {
                var results = validationProvider1.Validate(merger);
                if (!results.IsValid)
                {
                    ShowInvalidInputMessageBox(results);
                    return;
                }

                // Edits are committed only after the whole set validates; registered objects that
                // are not IEditableObject are skipped.
                foreach (var o in _validatables.OfType<IEditableObject>())
                    o.EndEdit();
            }

            // Setting DialogResult closes a modally shown form with OK.
            DialogResult = DialogResult.OK;
        }

        private void lnkShowErrors_LinkClicked(object sender, EventArgs e)
        {
            if (_latestValidationResult == null)
                return;
            var errors = new StringBuilder();

            if (_latestValidationResult.ControlValidationResults.Any(it => !it.IsValid))
            {
                errors.AppendLine(ml.ml_string(442, "اشکالات زیر در فرم مشخص شده اند:")).AppendLine();
                foreach (var it in _latestValidationResult.ControlValidationResults.Where(it => !it.IsValid))
                    errors.Append('-').AppendLine(it.GetAllMessages().Trim('\r', '\n').Replace("\r\n", "-\r\n"));
            }
            if (!_latestValidationResult.ValidationResults.IsValid)
            {
                // The "other problems" heading is added only when control errors were listed
                // first.
                if (errors.Length > 0)
                    errors.AppendLine().AppendLine(ml.ml_string(443, "اشکالات دیگر:"));

                errors.Append('-').AppendLine(_latestValidationResult.ValidationResults.GetAllMessages().Trim('\r', '\n').Replace("\r\n", "-\r\n"));
            }

            KryptonMessageBox.Show(this, errors.ToString(), ml.ml_string(444, "لیست اشکالات"),
                                   MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

    }
}
