// Stand-in for Enterprise Library 5.0 Common configuration, its Unity 2 container integration and the
// Validation block's configuration (validation rules read from a "validation" section of a config file).
// Only the members Galrovel.Common calls.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Xml;

namespace Microsoft.Practices.ServiceLocation
{
    public interface IServiceLocator
    {
        object GetInstance(Type serviceType);
        TService GetInstance<TService>();
    }
}

namespace Microsoft.Practices.Unity
{
    public interface IUnityContainer
    {
        IUnityContainer RegisterInstance(Type t, object instance);
        object Resolve(Type t);
    }

    /// <summary>Holds one registered instance per type.</summary>
    public class UnityContainer : IUnityContainer
    {
        private readonly Dictionary<Type, object> _instances = new Dictionary<Type, object>();

        public IUnityContainer RegisterInstance(Type t, object instance)
        {
            lock (_instances) _instances[t] = instance;
            return this;
        }

        public object Resolve(Type t)
        {
            object o;
            lock (_instances)
                if (_instances.TryGetValue(t, out o)) return o;
            // An unregistered type throws InvalidOperationException in this stub. Unity instead
            // builds an unregistered concrete class itself and reports failure with
            // ResolutionFailedException.
            throw new InvalidOperationException("No instance is registered for " + t.FullName);
        }
    }

    public class UnityServiceLocator : Microsoft.Practices.ServiceLocation.IServiceLocator
    {
        private readonly IUnityContainer _container;

        public UnityServiceLocator(IUnityContainer container)
        {
            _container = container;
        }

        /// <summary>
        /// This stub passes the container's exception through, and GetConfiguredSection relies on
        /// that. The real UnityServiceLocator wraps resolution failures in ActivationException.
        /// </summary>
        public object GetInstance(Type serviceType) { return _container.Resolve(serviceType); }

        public TService GetInstance<TService>() { return (TService)GetInstance(typeof(TService)); }
    }
}

namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ContainerModel
{
    public interface IContainerConfigurator
    {
        void RegisterConfigurationSource(Microsoft.Practices.EnterpriseLibrary.Common.Configuration.IConfigurationSource configurationSource);
    }
}

namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ContainerModel.Unity
{
    public class UnityContainerConfigurator : IContainerConfigurator
    {
        private readonly Microsoft.Practices.Unity.IUnityContainer _container;

        public UnityContainerConfigurator(Microsoft.Practices.Unity.IUnityContainer container)
        {
            _container = container;
        }

        public void RegisterConfigurationSource(Microsoft.Practices.EnterpriseLibrary.Common.Configuration.IConfigurationSource configurationSource)
        {
            _container.RegisterInstance(typeof(Microsoft.Practices.EnterpriseLibrary.Common.Configuration.IConfigurationSource), configurationSource);
        }
    }
}

namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration
{
    public interface IConfigurationSource
    {
        /// <summary>The named section, or null when the source has none.</summary>
        ConfigurationSection GetSection(string sectionName);
    }

    internal interface IXmlSection
    {
        void Read(XmlElement element);
    }

    /// <summary>
    /// Reads sections from a configuration file: each section named in configSections is built from
    /// the type given there.
    /// </summary>
    public class FileConfigurationSource : IConfigurationSource
    {
        private readonly XmlDocument _document = new XmlDocument();

        public FileConfigurationSource(string configurationFilepath)
        {
            using (var s = File.OpenRead(configurationFilepath))
                _document.Load(s);
        }

        public ConfigurationSection GetSection(string sectionName)
        {
            var root = _document.DocumentElement;
            var declaration = root.SelectSingleNode("configSections/section[@name='" + sectionName + "']") as XmlElement;
            var element = root.SelectSingleNode(sectionName) as XmlElement;
            if (declaration == null || element == null)
                return null;
            var section = (ConfigurationSection)Activator.CreateInstance(Type.GetType(declaration.GetAttribute("type"), true));
            var readable = section as IXmlSection;
            if (readable != null)
                readable.Read(element);
            return section;
        }
    }

    public static class EnterpriseLibraryContainer
    {
        public static Microsoft.Practices.ServiceLocation.IServiceLocator Current { get; set; }

        public static void ConfigureContainer(ContainerModel.IContainerConfigurator configurator, IConfigurationSource configSource)
        {
            configurator.RegisterConfigurationSource(configSource);
        }

        internal static ConfigurationSection GetConfiguredSection(string sectionName)
        {
            var current = Current;
            if (current == null)
                return null;
            IConfigurationSource source;
            try
            {
                source = current.GetInstance<IConfigurationSource>();
            }
            catch (InvalidOperationException)
            {
                return null;
            }
            return source == null ? null : source.GetSection(sectionName);
        }
    }
}

namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration.Design
{
    [AttributeUsage(AttributeTargets.All)]
    public class ResourceDescriptionAttribute : System.ComponentModel.DescriptionAttribute
    {
        private readonly Type _resourceType;
        private readonly string _resourceName;

        public ResourceDescriptionAttribute(Type resourceType, string resourceName)
        {
            _resourceType = resourceType;
            _resourceName = resourceName;
        }

        public override string Description
        {
            get { return ResourceText.Read(_resourceType, _resourceName); }
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class ResourceDisplayNameAttribute : System.ComponentModel.DisplayNameAttribute
    {
        private readonly Type _resourceType;
        private readonly string _resourceName;

        public ResourceDisplayNameAttribute(Type resourceType, string resourceName)
        {
            _resourceType = resourceType;
            _resourceName = resourceName;
        }

        public override string DisplayName
        {
            get { return ResourceText.Read(_resourceType, _resourceName); }
        }
    }

    internal static class ResourceText
    {
        /// <summary>Reads the static string property of the strongly typed resource class.</summary>
        internal static string Read(Type resourceType, string resourceName)
        {
            var pi = resourceType.GetProperty(resourceName, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            return pi == null ? resourceName : (string)pi.GetValue(null, null);
        }
    }
}

namespace Microsoft.Practices.EnterpriseLibrary.Validation.Configuration
{
    using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

    /// <summary>One configured validator: the validated type, rule set and property (null for the type itself).</summary>
    public class ValidationRule
    {
        public string TypeName { get; set; }
        public string Ruleset { get; set; }
        public string PropertyName { get; set; }
        public ValueValidatorData Data { get; set; }
    }

    /// <summary>
    /// The "validation" section:
    /// &lt;type name="Full.Type.Name"&gt;&lt;ruleset name=""&gt;[&lt;validator type=".." .../&gt;]
    /// &lt;properties&gt;&lt;property name="P"&gt;&lt;validator type="Data type, assembly" .../&gt;...
    /// </summary>
    public class ValidationSettings : ConfigurationSection, IXmlSection
    {
        private readonly List<ValidationRule> _rules = new List<ValidationRule>();

        public List<ValidationRule> Rules { get { return _rules; } }

        void IXmlSection.Read(XmlElement element)
        {
            foreach (XmlElement type in element.SelectNodes("type"))
                foreach (XmlElement ruleset in type.SelectNodes("ruleset"))
                {
                    foreach (XmlElement validator in ruleset.SelectNodes("validator"))
                        _rules.Add(Rule(type, ruleset, null, validator));
                    foreach (XmlElement property in ruleset.SelectNodes("properties/property"))
                        foreach (XmlElement validator in property.SelectNodes("validator"))
                            _rules.Add(Rule(type, ruleset, property.GetAttribute("name"), validator));
                }
        }

        private static ValidationRule Rule(XmlElement type, XmlElement ruleset, string property, XmlElement validator)
        {
            var data = (ValueValidatorData)Activator.CreateInstance(Type.GetType(validator.GetAttribute("type"), true));
            data.Read(validator);
            return new ValidationRule { TypeName = type.GetAttribute("name"), Ruleset = ruleset.GetAttribute("name"), PropertyName = property, Data = data };
        }
    }

    /// <summary>A configured value validator; its attributes are read into the configuration properties.</summary>
    public abstract class ValueValidatorData : ConfigurationElement
    {
        protected ValueValidatorData(string name, Type type)
        {
            Name = name;
            Type = type;
        }

        [ConfigurationProperty("name")]
        public string Name
        {
            get { return (string)base["name"]; }
            set { base["name"] = value; }
        }

        public Type Type { get; private set; }

        [ConfigurationProperty("type")]
        public string TypeName
        {
            get { return (string)base["type"]; }
            set { base["type"] = value; }
        }

        [ConfigurationProperty("tag")]
        public string Tag
        {
            get { return (string)base["tag"]; }
            set { base["tag"] = value; }
        }

        [ConfigurationProperty("messageTemplate")]
        public string MessageTemplate
        {
            get { return (string)base["messageTemplate"]; }
            set { base["messageTemplate"] = value; }
        }

        [ConfigurationProperty("negated", DefaultValue = false)]
        public bool Negated
        {
            get { return (bool)base["negated"]; }
            set { base["negated"] = value; }
        }

        protected abstract Validator DoCreateValidator(Type targetType);

        internal Validator CreateValidator(Type targetType)
        {
            var v = DoCreateValidator(targetType);
            if (!string.IsNullOrEmpty(MessageTemplate))
                v.MessageTemplate = MessageTemplate;
            return v;
        }

        internal void Read(XmlElement element)
        {
            using (var reader = new XmlNodeReader(element))
            {
                reader.MoveToContent();
                DeserializeElement(reader, false);
            }
        }
    }
}
