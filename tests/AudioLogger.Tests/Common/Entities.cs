using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Galrovel.Common;
using Galrovel.Common.BindableEntity;
using Galrovel.Common.Validation;

namespace AudioLogger.Tests.Common
{
    [Serializable]
    public class Person : BaseEntity<Person>
    {
        public string Name { get; set; }

        /// <summary>
        /// Required: the validation tests expect a person whose Code is unset to fail with a
        /// message naming Code, and to pass once Code holds any text.
        /// </summary>
        [Required]
        public string Code { get; set; }

        [IgnoreDirty]
        public int Views { get; set; }
    }

    [Serializable]
    public class Team : BaseEntity<Team>
    {
        private List<Person> members = new List<Person>();

        /// <summary>
        /// The members' Name values are checked for uniqueness across the list.
        /// </summary>
        [UniqueValidator(Properties = "Name")]
        public IList<Person> Members
        {
            get { return members; }
        }
    }

    public class PersonDto
    {
        public string Name { get; set; }
        public int Age { get; set; }
        public string Note { get; set; }
    }

    [Serializable]
    public class PersonUI : BaseEntity<PersonUI, PersonDto>
    {
        public string Name { get; set; }
        public int Age { get; set; }

        /// <summary>
        /// PersonDto also has a Note, but this one is marked to be left out of translation.
        /// </summary>
        [IgnoreTranslation]
        public string Note { get; set; }
    }
}
