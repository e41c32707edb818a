/*
 * Attaches data-binding validation to the controls inside a form or user control and reports
 * errors through ErrorProvider components found on those controls or their parents. Once
 * ContainerControl is set, the container's Load event (or Enabled turning true) walks the control
 * tree, subscribes to each control's Validating, ControlAdded and ControlRemoved events, and
 * creates an instance of each registered custom validator whose control type matches. Validating
 * runs ValidateControl off the UI thread; it resolves each binding down to an IValidatable and
 * marshals error text back with Invoke. Validate checks a whole entity, merges control,
 * custom-validator and CustomValidation handler failures, and returns the remaining entity results
 * separately.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;
using System.ComponentModel.Design;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using System.Reflection;
using Microsoft.Practices.EnterpriseLibrary.Validation.Validators;
using System.Threading;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Validation.Configuration;

namespace Galrovel.Common.Validation
{
    public class ValidationProvider : Component
    {
        private System.ComponentModel.IContainer components;

        #region Constants

        /// <summary>
        /// UI culture of the constructing thread; ValidateControl copies it onto whichever thread
        /// runs it, so messages built on pool threads use the same culture.
        /// </summary>
        private readonly CultureInfo _currentUICulture;
        
        #endregion

        #region Fields

        private ContainerControl _containerControl;
        /// <summary>
        /// Validator instances created by RegisterInControlEvents, each tied to one control; they
        /// receive Ruleset changes and are disposed when their control is unregistered.
        /// </summary>
        private readonly List<IControlCustomValidator> _createdCustomValidators = new List<IControlCustomValidator>();
        /// <summary>
        /// Controls whose events are currently subscribed; null until Initialize first runs, and
        /// Validate reads it, so Initialize must have run before Validate.
        /// </summary>
        private List<Control> _controls;
        private string _ruleSet;
        private bool _preview;
        private bool _enabled;

        #endregion

        #region Constructors

        public ValidationProvider()
        {
            InitializeComponent();
            _enabled = true;
            _currentUICulture = Thread.CurrentThread.CurrentUICulture;
        }

        public ValidationProvider(IContainer container)
            : this()
        {
            container.Add(this);
        }

        #endregion

        #region Properties

        [DefaultValue(null)]
        public virtual string Ruleset
        {
            get { return _ruleSet; }
            set
            {
                if (Equals(_ruleSet, value))
                    return;
                
                _ruleSet = value;
                
                // Custom validators hold their own rule set, so each change is pushed to them;
                // ValidateControl reads Ruleset directly.
                foreach (var control in this._createdCustomValidators)
                {
                    control.RuleSet = value;    
                }
            }
        }
       
        [Browsable(false)]
        public ContainerControl ContainerControl
        {
            get { return this._containerControl; }
            set
            {
                this._containerControl = value;

                // A Form hooks its own Load, any other container hooks its parent form's Load, and
                // a UserControl without a parent form hooks its own. If none applies, nothing is
                // subscribed and Initialize runs only after Enabled is switched off and on again.
                var form = (this._containerControl as Form) ?? this._containerControl.ParentForm;
                if (form != null)
                {
                    form.Load += this.ParentFormLoad;
                }
                else
                {
                    var userControl = this._containerControl as UserControl;
                    if (userControl != null)
                    {
                        userControl.Load += this.ParentFormLoad;
                    }
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(false)]
        public bool Preview
        {
            // Outside design mode the getter returns false and the setter ignores the value.
            get { return this.DesignMode && this._preview; }
            set
            {
                if (!this.DesignMode)
                    return;

                this._preview = value;

                // In the designer, each control of the designed root except forms, labels, grids
                // and buttons gets the text "Preview" on the first ErrorProvider component, or
                // loses it when value is false; with no ErrorProvider nothing changes.
                var host = GetService(typeof(IDesignerHost)) as IDesignerHost;
                if (host != null)
                {
                    var errorProvider = host.Container.Components.OfType<ErrorProvider>().FirstOrDefault();
                    if (errorProvider == null)
                        return;

                    foreach (var control in host.Container.Components.OfType<Control>().Where(c => !c.GetType().In(typeof(Form), typeof(Label), typeof(DataGridView), typeof (Button))))
                    {
                        errorProvider.SetError(control, value ? "Preview" : null);
                    }
                }
            }
        }

        [DefaultValue(true)]
        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                // An unchanged value does nothing, so handlers are not subscribed twice; true
                // rebuilds the control list and subscriptions, false removes them.
                if (Equals(_enabled, value))
                    return;

                _enabled = value;
                if (_enabled)
                {
                    Initialize();
                }
                else
                {
                    UnInitialize();
                }
            }
        }

        #endregion

        #region Methods

        #region private members

        /// <summary>
        /// Load handler added by the ContainerControl setter; it builds subscriptions only while
        /// Enabled is true.
        /// </summary>
        void ParentFormLoad(object sender, EventArgs e)
        {
            if (!Enabled)
                return;

            Initialize();
        }

        void CValidating(object sender, CancelEventArgs e)
        {
            // Runs validation on a thread-pool thread through the delegate's BeginInvoke, so the
            // focus change is never held up and e.Cancel is left unset; ValidateControl marshals
            // its ErrorProvider calls back with Invoke.
            Action ac = () =>
            {
                var c = (Control)sender;
                this.ValidateControl(c);
            };
            ac.BeginInvoke(null, null);
        }

        void CControlRemoved(object sender, ControlEventArgs e)
        {
            // The removed control and all its descendants lose their handlers and custom
            // validators, so none stays subscribed after leaving the tree.
            foreach (var c in GetAllControlsOf(e.Control))
            {
                UnregisterInControlEvent(c);
                this._controls.Remove(c);
            }
        }

        void CControlAdded(object sender, ControlEventArgs e)
        {
            foreach (var c in GetAllControlsOf(e.Control))
            {
                // Unlike Initialize, which subscribes every control, added controls with
                // CausesValidation false are skipped.
                if (!c.CausesValidation)
                    continue;
                
                this.RegisterInControlEvents(c);
                this._controls.Add(c);
            }
        }

        private void Initialize()
        {
            if (this._containerControl == null)
                return;

            if (this._controls != null)
            {
                this._controls.Clear();
            }

            // The list includes the container itself as its last element; every control is
            // subscribed regardless of CausesValidation.
            this._controls = GetAllControlsOf(this._containerControl).ToList();

            foreach (var c in _controls)
            {
                RegisterInControlEvents(c);
            }
        }

        private void UnInitialize()
        {
            // Nothing to undo when Initialize never ran or found no controls.
            if (this._controls == null || !this._controls.Any())
                return;

            foreach (var c in _controls)
            {
                UnregisterInControlEvent(c);
            }

            this._controls.Clear();
        }

        public EntityValidationResult Validate(IValidatable entity)
        {
            // Entity-level results for the current rule set; those also reported under a control
            // are removed from them before returning.
            var validationResults = entity.Validate(this._ruleSet);
            var args = new CustomValidationEventArgs(entity);
            // Handlers may fill args.ControlValidationResults and args.MiscResults; invalid
            // control results join the merge below and MiscResults are appended to the returned
            // entity results.
            OnCustomValidationEventArgs(args);

            // Only failing results are kept. Controls with CausesValidation false are skipped
            // here, though they still validate on their own events.
            // A snapshot: showing an error may add controls (Mono's ErrorProvider adds its icon as
            // a control), which ControlAdded would put into _controls while it is read.
            var allErrors = _controls.ToList().Where(c => c.CausesValidation)
                .Select(c => new {c, r = ValidateControl(c)}).Where(a => !a.r.IsValid)
                .Select(a => new ControlValidationResults(a.r, a.c))
                .Concat(this._createdCustomValidators.Select(cv => new { cv, cvVal = cv.ForceValidate() })
                .Where(a => !a.cvVal.IsValid).Select(a => a.cvVal)).Concat(args.ControlValidationResults.Where(it=>!it.IsValid));


            // Failures from all three sources are grouped by control and merged into the first
            // result of each group with AddAllResults, so that first object is changed in place.
            // Example: a TextBox failing both its binding rule and a handler rule yields one entry
            // holding both messages.
            var allErrorsByControl = allErrors.GroupBy(cr => cr.Control)
                .Select(g => g.Aggregate((agg,next) =>
                {
                    agg.AddAllResults(next);
                    return agg;
                })).ToList();

            // set errors on error providers
            foreach (var contV in allErrorsByControl)
            {
                // Bound controls already got their error text inside ValidateControl; only
                // controls the handler reported are set here, using the merged messages from every
                // source for that control. Controls with no reachable ErrorProvider are skipped.
                if (args.ControlValidationResults.Any(cA => cA.Control.Equals(contV.Control)))
                {
                    var ep = FindErrorProviderForControl(contV.Control);
                    if (ep == null)
                        continue;

                    ep.SetError(contV.Control, contV.GetAllMessages());
                }
            }
            // Entity results already reported under a control are removed with
            // ValidationResultComparer, which compares message, tag, target, key and nested
            // results instead of references; handler MiscResults are appended.
            return new EntityValidationResult(entity, new ValidationResults(validationResults.Except(allErrorsByControl.SelectMany(c=>c), new ValidationResultComparer()).Concat(args.MiscResults)), allErrorsByControl.ToArray());
        }

        /// <summary>
        /// Finds the first error provider on control or the first error provider on any of the parent controls.
        /// </summary>
        /// <param name="c">The control to find the error provider on.</param>
        /// <returns></returns>
        private static ErrorProvider FindErrorProviderForControl(Control c)
        {
            // The lambda checks the control itself first and, when it has no provider, passes
            // control.Parent to f; a control without a parent ends the search with null.
            return Extensions.Y<Control, ErrorProvider>(f => control =>
            {
                var ep = GetErrorProviderOnControl(control);
                return ep ?? (control.Parent == null ? null : f(control.Parent));
            })(c); // recursively goes up parent tree until it finds an error provider
        }

        private void RegisterInControlEvents(Control c)
        {
            c.ControlAdded += this.CControlAdded;
            c.ControlRemoved += this.CControlRemoved;
            c.Validating += this.CValidating;

            var controlType = c.GetType();
            // Each registered pair whose key is the control's type or one of its base types yields
            // a new validator, so one control can get several. Activator.CreateInstance needs a
            // public parameterless constructor on the validator type. Registry changes affect only
            // controls subscribed afterwards.
            foreach (var registeredValidatorPair in RegisteredCustomValidators)
            {
                if (!registeredValidatorPair.Key.IsAssignableFrom(controlType))
                    continue;

                // Means create the registered control validator.
                var ccv = (IControlCustomValidator)Activator.CreateInstance(registeredValidatorPair.Value);
                ccv.SetControl(c);
                ccv.RuleSet = this._ruleSet;
                this._createdCustomValidators.Add(ccv);
            }
        }

        private void UnregisterInControlEvent(Control c)
        {
            c.ControlAdded -= this.CControlAdded;
            c.ControlRemoved -= this.CControlRemoved;
            c.Validating -= this.CValidating;
            
            // remove custom validators for this control, if any
            var cvsToRemove = _createdCustomValidators.Where(v => v.Control.Equals(c)).ToList();
            foreach (var cv in cvsToRemove)
            {
                _createdCustomValidators.Remove(cv);
                cv.Dispose();
            }
        }
        

        private static IEnumerable<Control> GetAllControlsOf(Control control)
        {
            // The lambda maps each direct child through f, flattens those sequences and appends
            // ctrl after them, so the starting control is the last element.
            return Extensions.Y<Control, IEnumerable<Control>>(f => ctrl =>
                ctrl.Controls.Cast<Control>().SelectMany(cs => f(cs)).Append(ctrl))(control);
        }

        private ValidationResults ValidateControl(Control validatingControl)
        {
            // This method runs on pool threads from CValidating, whose UI culture would otherwise
            // differ from the form's; the braces below only open a scope.
            Thread.CurrentThread.CurrentUICulture = this._currentUICulture;
            {
                if (validatingControl.DataBindings.Count == 0)
                {
                    return new ValidationResults();
                }

                var result = new ValidationResults();
                try
                {
                    foreach (Binding binding in validatingControl.DataBindings)
                    {
                        var dataSource = binding.DataSource;

                        if (dataSource == null)
                            continue;

                        // A BindingSource is unwrapped to its own DataSource, and the loop follows
                        // nested sources, applying the outer source's DataMember to the inner
                        // one's Current item. Example: bsAddress with DataSource bsPerson and
                        // DataMember "Address" resolves to the Address value of bsPerson.Current,
                        // when bsPerson has no DataMember.
                        var bindingSource = dataSource as BindingSource;
                        if (bindingSource != null)
                            dataSource = bindingSource.DataSource;

                        while (bindingSource != null)
                        {
                            var innerBindingSource = dataSource as BindingSource;
                            if (innerBindingSource != null)
                            {
                                if (bindingSource.DataMember.IsEmpty())
                                {
                                    dataSource = innerBindingSource.Current;
                                }
                                else
                                {
                                    var props =
                                        innerBindingSource.GetItemProperties(null).Cast<PropertyDescriptor>().Where(
                                            pd => pd.Name == bindingSource.DataMember);
                                    var fp = props.FirstOrDefault();
                                    // The member does not exist on the inner source, so the
                                    // control counts as valid and the remaining bindings are not
                                    // checked.
                                    if (fp == null)
                                        return new ValidationResults();
                                    
                                    dataSource = fp.GetValue(innerBindingSource.Current);
                                }
                            }
                            else if (!bindingSource.DataMember.IsEmpty()) // the complex property - maybe like Person.IsOld etc.
                            {
                                // For a plain object, DataMember is read as a property of it by
                                // reflection; an unknown name leaves the object unchanged.
                                if (dataSource != null)
                                {
                                    var pi = dataSource.GetType().GetProperty(bindingSource.DataMember);
                                    if (pi != null)
                                        dataSource = pi.GetValue(dataSource, null);
                                }
                            }
                            bindingSource = innerBindingSource;
                        }
                        // A null at the end of the chain, such as an empty Current item, skips
                        // only this binding.
                        if (dataSource == null) 
                            continue;
                        // A source that is not IValidatable ends the method with no results before
                        // the ErrorProvider code runs, so existing error text on the control
                        // stays.
                        if (!(dataSource is IValidatable))
                            return new ValidationResults();
                        
                        var vd = (IValidatable) dataSource;
                        // Validates only the bound property path under the provider's rule set;
                        // results from several bindings accumulate.
                        result.AddAllResults(vd.ValidateProperty(binding.BindingMemberInfo.BindingMember, this.Ruleset));
                    }
                }
                catch (ObjectDisposedException)
                { 
                    // ignore
                }
                catch (InvalidOperationException ioe)
                {
                    // be error-tolerant
                    if (!ioe.Message.Contains("Collection was modified"))
                        throw;
                }

                var ep = FindErrorProviderForControl(validatingControl);
                // A valid result clears old error text and returns a fresh empty result; disposal
                // or concurrent collection changes while clearing are ignored.
                if (result.IsValid)
                {
                    // ignore if there is no error provider or the control is disposed
                    try
                    {
                        if (ep != null && !validatingControl.IsDisposed)
                            validatingControl.Invoke((MethodInvoker)delegate { ep.SetError(validatingControl, null); });
                    }
                    catch(ObjectDisposedException)
                    {
                        // ignore
                    }
                    catch (InvalidOperationException ioe)
                    {
                        // be error-tolerant
                        if (!ioe.Message.Contains("Collection was modified"))
                            throw;   
                    }
                    return new ValidationResults();
                }
                if (ep != null)
                {
                    // Invoke runs SetError on the control's own thread, as needed when called from
                    // a pool thread, and blocks until that thread has run it.
                    validatingControl.Invoke((MethodInvoker)
                        delegate { ep.SetError(validatingControl, result.GetAllMessages()); });
                }
                
                return result;
            }
        }

        private static ErrorProvider GetErrorProviderOnControl(IDisposable control)
        {
            // The container is read from a private instance field named "components". Private
            // fields of base classes are not returned for a derived type, so the loop walks
            // BaseType until some field yields an ErrorProvider or the hierarchy ends.
            var controlType = control.GetType();
            ErrorProvider result = null;
            while (controlType != null && result == null)
            {
                const string name = "components";

                var componentsField = controlType.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.FlattenHierarchy);
                
                // Advanced before the null check so the continue below still moves up the
                // hierarchy.
                controlType = controlType.BaseType;
                if (componentsField == null)
                    continue;

                var container = componentsField.GetValue(control) as IContainer;
                // The first component that is an ErrorProvider or a subclass of it is used; any
                // others in the same container are ignored.
                if (container != null && container.Components.Count != 0)
                    result = (ErrorProvider)(container.Components.OfType<Component>()
                        .Where(c2 => typeof(ErrorProvider).IsAssignableFrom(c2.GetType())).FirstOrDefault());
            }    
            return result;
        }

        #endregion

        #region overrides

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion

        public override ISite Site
        {
            get { return base.Site; }
            set
            {
                // When sited in a designer whose root is a form or user control, that root becomes
                // ContainerControl, which hooks its Load event.
                base.Site = value;

                if (value == null)
                    return;

                var ds = value.GetService(typeof (IDesignerHost)) as IDesignerHost;
                if (ds != null)
                {
                    var rootComponent = ds.RootComponent;
                    if (rootComponent is ContainerControl)
                        this.ContainerControl = rootComponent as ContainerControl;
                }
            }
        }

        #endregion

        #region Static Members

        /// <summary>
        /// Static, so shared by every provider instance; pairs of control type and validator type,
        /// kept free of duplicates by RegisterCustomValidator.
        /// </summary>
        private static readonly List<KeyValuePair<Type, Type>> RegisteredCustomValidators = new List<KeyValuePair<Type, Type>>();

        static ValidationProvider()
        {
            // DataGridView gets its validator registered before any instance is created.
            RegisterCustomValidator(typeof(DataGridView), typeof(DataGridViewValidators));
        }

        #region event

        public event EventHandler<CustomValidationEventArgs> CustomValidation;

        protected virtual void OnCustomValidationEventArgs(CustomValidationEventArgs e)
        {
            // Copied to a local so that a handler removed between the null check and the call
            // cannot cause a null invocation.
            var handler = CustomValidation;
            if (handler != null) handler(this, e);
        }

        #endregion
        /// <summary>
        /// Registers custom <see cref="T:Galrovel.Common.Validation.IControlCustomValidator"/> for a specific <see cref="T:System.Type"/>. Multiple custom validators can be registered for a single control <see cref="T:System.Type"/>.
        /// </summary>
        /// <param name="controlType">Type of the control on which should <paramref name="customValidatorType"/> be registered.</param>
        /// <param name="customValidatorType">A <see cref="T:System.Type"/> that implements <see cref="T:Galrovel.Common.Validation.IControlCustomValidator"/> interface to be registered.</param>
        /// <exception cref="ArgumentNullException">customValidatorType</exception>
        public static void RegisterCustomValidator(Type controlType, Type customValidatorType)
		{
            if (customValidatorType == null)
                throw new ArgumentNullException("customValidatorType");

            if (controlType == null)
                throw new ArgumentNullException("controlType");

			// A repeated pair is ignored, so registering it twice still creates one validator per
			// control.
			if (!RegisteredCustomValidators.Any(k => k.Key.Equals(controlType) && k.Value.Equals(customValidatorType)))
				RegisteredCustomValidators.Add(new KeyValuePair<Type, Type>(controlType, customValidatorType));
		}


        /// <summary>
        /// Removes the custom <see cref="T:Galrovel.Common.Validation.IControlCustomValidator"/> for a specific <see cref="T:System.Type"/> that has  been previously registered.
        /// </summary>
        /// <param name="controlType">Type of the control on which <paramref name="customValidatorType"/> was registered using <see cref="M:Galrovel.Common.Validation.ValidationProvider.RegisterCustomValidator(System.Type,System.Type)"/></param>
        /// <param name="customValidatorType">A custom control validator <see cref="T:System.Type"/> that previously registered using <see cref="M:Galrovel.Common.Validation.ValidationProvider.RegisterCustomValidator(System.Type,System.Type)"/>.</param>
        /// <exception cref="ArgumentNullException">customValidatorType</exception>
        public static void UnRegisterCustomValidator(Type controlType, Type customValidatorType)
		{
            if (customValidatorType == null)
                throw new ArgumentNullException("customValidatorType");

            if (controlType == null)
                throw new ArgumentNullException("controlType");

		    // Removes the pair from the registry only; validators already created stay until their
		    // control is unregistered.
		    RegisteredCustomValidators.RemoveAll(k => k.Key.Equals(controlType) && k.Value.Equals(customValidatorType));
		}

        /// <summary>
        /// Gets an array of types and custom validator types that are registered.
        /// </summary>
        /// <returns></returns>
        public static KeyValuePair<Type, Type>[] GetRegisterdCustomValidators()
        {
            // A copy, so callers cannot change the registry through the returned array.
            return RegisteredCustomValidators.ToArray();
        }

        #region Nested type: ValidationResultComparer

        /// <summary>
        /// Value equality used by Validate's Except to drop entity results that were already
        /// reported under a control.
        /// </summary>
        private class ValidationResultComparer : IEqualityComparer<ValidationResult>
        {
            #region IEqualityComparer<ValidationResult> Members

            public bool Equals(ValidationResult x, ValidationResult y)
            {
                var result = x.Message == y.Message &&
                             Equals(x.Tag, y.Tag) &&
                             Equals(x.Target, y.Target) &&
                             x.Key == y.Key;

                if (!result)
                    return false;

                // Nested results count as equal only when both are null, or when both have the
                // same count and every item of x has an equal item in y.
                if (x.NestedValidationResults == null && y.NestedValidationResults != null)
                    return false;

                if (x.NestedValidationResults != null && y.NestedValidationResults == null)
                    return false;

                if (x.NestedValidationResults == null && y.NestedValidationResults == null)
                    return true;

                if (x.NestedValidationResults != null && y.NestedValidationResults != null)
                    return x.NestedValidationResults.Count() == y.NestedValidationResults.Count() &&
                           x.NestedValidationResults.Except(y.NestedValidationResults, new ValidationResultComparer())
                               .Count() == 0;

                return false;
            }

            public int GetHashCode(ValidationResult obj)
            {
                // XOR of the four compared fields, with fixed constants used for null fields;
                // nested results are left out, which still gives equal items equal hashes.
                return (obj.Message != null ? obj.Message.GetHashCode() : 8) ^
                       (obj.Tag != null ? obj.Tag.GetHashCode() : 1) ^
                       (obj.Target != null ? obj.Target.GetHashCode() : 2) ^
                       (obj.Key != null ? obj.Key.GetHashCode() : 4);
            }

            #endregion
        }

        #endregion

        #endregion
    }
}
