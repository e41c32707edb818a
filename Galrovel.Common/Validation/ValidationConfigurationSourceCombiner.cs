namespace Galrovel.Common.Validation
{
    using System.Collections.Generic;
    using System.Configuration;
    using System.Linq;
    using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
    using Microsoft.Practices.EnterpriseLibrary.Validation.Configuration;

    /// <summary>
    /// One configuration source made of many: the validation rules of every combined file
    /// together.
    /// </summary>
    public class ValidationConfigurationSourceCombiner : IConfigurationSource
    {
        private const string ValidationSectionName = "validation";
        private readonly List<FileConfigurationSource> _sources = new List<FileConfigurationSource>();
        private ValidationSettings _validationSettings;

        public void CombineAnother(IEnumerable<FileConfigurationSource> sources)
        {
            var added = sources.ToList();
            lock (_sources)
            {
                _sources.AddRange(added);
                _validationSettings = null;
            }
        }

        public ConfigurationSection GetSection(string sectionName)
        {
            lock (_sources)
            {
                if (sectionName != ValidationSectionName)
                    return _sources.Select(s => s.GetSection(sectionName)).FirstOrDefault(s => s != null);

                if (_validationSettings == null)
                {
                    var combined = new ValidationSettings();
                    foreach (var settings in _sources.Select(s => s.GetSection(sectionName)).OfType<ValidationSettings>())
                        combined.Rules.AddRange(settings.Rules);
                    _validationSettings = combined;
                }
                return _validationSettings;
            }
        }
    }
}
