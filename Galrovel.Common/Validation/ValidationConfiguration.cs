using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ContainerModel;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ContainerModel.Unity;
using Microsoft.Practices.Unity;
using Microsoft.Practices.EnterpriseLibrary.Validation.Integration;

namespace Galrovel.Common.Validation
{
    /// <summary>
    /// Sets up Enterprise Library validation once per process, then merges in validation rules
    /// embedded as ".val.config" resources in application assemblies.
    /// </summary>
    static class ValidationConfiguration
    {
        private static byte[] _resourceCopyBuffer = new byte[2048];
        private static List<Assembly> _configurationFindProcessedAssemblies = new List<Assembly>();
        static bool _isValidationConfigured;
        private static readonly object initializationLock = new object();
        public static ValidationConfigurationSourceCombiner ValidationConfigurationSource { get; set; }

        public static void InitializeValidation()
        {
            // Idempotent. The flag is checked again under the lock so concurrent first callers
            // configure only once.
            lock (initializationLock)
            {
                if (_isValidationConfigured) return;
                IUnityContainer container = new UnityContainer();
                UnityContainerConfigurator configurator = new UnityContainerConfigurator(container);

                ValidationConfigurationSource = new ValidationConfigurationSourceCombiner();

                EnterpriseLibraryContainer.ConfigureContainer(configurator, ValidationConfigurationSource);
                var locator = new UnityServiceLocator(container);
                // Replaces the process-wide Enterprise Library service locator.
                EnterpriseLibraryContainer.Current = locator;
                _isValidationConfigured = true;
            }
        }

        /// <summary>
        /// Use only when there are no names, use Tag when there are names
        /// Use only when this is the type validated, use propertyName and PropertyValidators
        /// when this is a property of the type validated
        /// </summary>
        public static Microsoft.Practices.EnterpriseLibrary.Validation.Validator GetValidator(System.Type type)
        {
            return GetValidator(type, null);
        }

        /// <summary>
        /// Use Tag when there are names
        /// Use only when this is the type validated, use propertyName and PropertyValidators
        /// when this is a property of the type validated
        /// </summary>
        public static Microsoft.Practices.EnterpriseLibrary.Validation.Validator GetValidator(System.Type type, string ruleSet)
        {
            // The unlocked check only skips the call; InitializeValidation checks again under its
            // lock.
            if (!_isValidationConfigured) InitializeValidation();
            // Must run before the validator is created so rules from this type's assembly are
            // already in the combined configuration source.
            FindAndConfigureTypeValidations(type);
            return ruleSet.IsEmpty() ?
                Microsoft.Practices.EnterpriseLibrary.Validation.ValidationFactory.CreateValidator(type) :
                Microsoft.Practices.EnterpriseLibrary.Validation.ValidationFactory.CreateValidator(type, ruleSet);
        }

        /// <summary>
        /// Use only when there are no names, use Tag when there are names
        /// Use only when this is a property of the type, use propertyName and PropertyValidators
        /// when this is a type
        /// </summary>
        public static Microsoft.Practices.EnterpriseLibrary.Validation.Validator GetPropertyValidator(System.Type type, string propertyName)
        {
            return GetPropertyValidator(type, propertyName, string.Empty);
        }

        /// <summary>
        /// Use Tag when there are names
        /// Use only when this is a property of the type, use propertyName and PropertyValidators
        /// when this is a type
        /// </summary>
        public static Microsoft.Practices.EnterpriseLibrary.Validation.Validator GetPropertyValidator(System.Type type, string propertyName, string ruleSet)
        {
            // Same order as GetValidator: configure, load embedded rules, then build.
            if (!_isValidationConfigured) InitializeValidation();
            FindAndConfigureTypeValidations(type);
            var pi = type.GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public);
            // Returns null when the type has no public instance property with this name.
            if (pi == null) return null;
            // A null rule set is treated as the default (empty) rule set. Rules come from
            // attributes, configuration and data annotations.
            return PropertyValidationFactory.GetPropertyValidator(
                type, pi, ruleSet ?? string.Empty, Microsoft.Practices.EnterpriseLibrary.Validation.ValidationSpecificationSource.Attributes |
                    Microsoft.Practices.EnterpriseLibrary.Validation.ValidationSpecificationSource.Configuration |
                    Microsoft.Practices.EnterpriseLibrary.Validation.ValidationSpecificationSource.DataAnnotations,
                    new Microsoft.Practices.EnterpriseLibrary.Validation.ReflectionMemberValueAccessBuilder());
        }

        /// <summary>
        /// Each assembly is scanned at most once. Scanning covers every assembly on the current
        /// call stack whose company attribute does not start with "Microsoft", plus the validated
        /// type's own assembly.
        /// </summary>
        private static void FindAndConfigureTypeValidations(Type type)
        {
            lock (_configurationFindProcessedAssemblies)
            {
                // If the type's assembly is already processed, the calling assemblies are not
                // scanned on this call.
                if (_configurationFindProcessedAssemblies.Contains(type.Assembly)) return;
                StackTrace st = new StackTrace();
                var assemblies = st.GetFrames().Select(sf => new { sf, ass = sf.GetMethod()?.DeclaringType?.Assembly }).Where(a => a.ass != null)
                    .Select(a => new { a.ass, att = a.ass.GetCustomAttributes(typeof(AssemblyCompanyAttribute), false) }).Where
                        (a => !_configurationFindProcessedAssemblies.Contains(a.ass)
                            && (a.att.Length == 0 || !((AssemblyCompanyAttribute)a.att[0]).Company.StartsWith("Microsoft")))
                            .Select(a => a.ass).Append(type.Assembly).Distinct();
                // Only resources whose names end in ".val.config" (case-insensitive) are used.
                // Resources whose stream cannot be opened are skipped.
                ValidationConfigurationSource.CombineAnother(from ass in assemblies from r in ass.GetManifestResourceNames() where r.EndsWith(".val.config", System.StringComparison.OrdinalIgnoreCase)
                                                            select new { ass, r } into a
                                                            let f = CopyResourceToFile(a.ass, a.r) where f != null
                                                            select new FileConfigurationSource(f));
                // Recorded as processed so later calls skip these assemblies.
                _configurationFindProcessedAssemblies.AddRange(assemblies);
            }
        }

        /// <summary>
        /// Returns the full path of the temp file, or null if the resource stream is missing.
        /// Called only under the lock in FindAndConfigureTypeValidations, which is what lets it
        /// share the static copy buffer.
        /// </summary>
        private static string CopyResourceToFile(Assembly assembly, string resourceName)
        {
            using (Stream s = assembly.GetManifestResourceStream(resourceName))
            {
                if (s == null) return null;
                // File.Create overwrites any existing file of the same name in the temp folder.
                using (FileStream fs = File.Create(System.IO.Path.Combine(System.IO.Path.GetTempPath(),
                        "{0}_{1}_{2}".F(resourceName.GetHashCode(), resourceName.Length, resourceName.SubstringBefore(".val").Last()))))
                {
                    s.CopyTo(fs, _resourceCopyBuffer);
                    return fs.Name;
                }
            }
        }
    }
}
