using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Galrovel.Common;
using Galrovel.Common.BindableEntity;
using Xunit;

namespace AudioLogger.Tests.Common
{
    public class BindableEntityTests
    {
        [Fact]
        public void CreatedEntityNotifiesTurnsDirtyAndSurvivesSerialization()
        {
            var person = Person.Create();
            var changed = new List<string>();
            person.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            // A created entity starts NonDirty. The first change makes it Modified.
            Assert.Equal(ObjectState.NonDirty, person.ObjectState);
            person.Name = "Sara";

            Assert.Equal(new[] { "Name" }, changed);
            Assert.Equal(ObjectState.Modified, person.ObjectState);

            var stream = new MemoryStream();
            Person.Serialize(stream, person);
            stream.Position = 0;
            // The copy keeps both its value and its Modified state. Its PropertyChanged still
            // fires after deserialization.
            var copy = Person.Deserialize(stream);

            Assert.Equal("Sara", copy.Name);
            Assert.Equal(ObjectState.Modified, copy.ObjectState);
            copy.PropertyChanged += (s, e) => changed.Add("copy." + e.PropertyName);
            copy.Code = "7";
            Assert.Contains("copy.Code", changed);
        }

        [Fact]
        public void TranslateCopiesBetweenUiAndCommonTypes()
        {
            var dtos = new[] { new PersonDto { Name = "Ali", Age = 30, Note = "n" } };

            var ui = PersonUI.Translate(dtos);

            Assert.Equal("Ali", ui[0].Name);
            Assert.Equal(30, ui[0].Age);
            // Note is not carried into the UI type.
            Assert.Null(ui[0].Note);
            Assert.Equal(ObjectState.NonDirty, ui[0].ObjectState);

            ui[0].Age = 31;
            var back = PersonUI.Translate(ui).Single();

            Assert.Equal("Ali", back.Name);
            Assert.Equal(31, back.Age);
        }

        [Fact]
        public void SettingRulesIgnoreUnchangedValuesAndIgnoreDirtyProperties()
        {
            var person = Person.Create();
            person.Name = "A";
            // This makes the entity NonDirty again before the checks below.
            person.ResetState(false);
            var changed = new List<string>();
            person.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            // Assigning an unchanged value raises no notification.
            person.Name = "A";
            // Views raises a notification but does not make the entity dirty.
            person.Views = 5;

            Assert.Equal(new[] { "Views" }, changed);
            Assert.Equal(ObjectState.NonDirty, person.ObjectState);
        }

        [Fact]
        public void CancelEditRestoresTheValuesBeforeBeginEdit()
        {
            var person = Person.Create();
            person.Name = "before";
            var editable = (IEditableObject)person;

            editable.BeginEdit();
            person.Name = "after";
            editable.CancelEdit();

            Assert.Equal("before", person.Name);
        }

        [Fact]
        public void ListChangesAreReportedAsDependenciesAndCancelOut()
        {
            var a = Person.Create();
            var b = Person.Create();
            var list = new List<Person> { a, b }.ToBindableList();
            var dirty = (IDirtySupport)list;

            var c = Person.Create();
            // Adding and then removing c cancels out, so c is not reported at all.
            list.Add(c);
            list.Remove(c);
            list.Remove(a);
            b.Name = "changed";

            var changes = dirty.PerformDependencyDirtyCheck(false);

            // Only a (removed from the list) and b (changed itself) are reported. The list itself
            // counts as Modified.
            Assert.Equal(2, changes.Count);
            Assert.Contains(changes, d => d.Object.Equals(a) && d.DependancyChangedState == DependencyChangeState.Deleted);
            Assert.Contains(changes, d => d.Object.Equals(b) && d.DependancyChangedState == DependencyChangeState.None);
            Assert.Equal(ObjectState.Modified, dirty.ObjectState);

            dirty.ResetState(true);
            // After the reset no dependency change remains.
            Assert.Empty(dirty.PerformDependencyDirtyCheck(true));
        }

        [Fact]
        public void UniqueValidatorRejectsRepeatedValuesInACollection()
        {
            var team = Team.Create();
            var first = Person.Create();
            first.Name = "Same";
            var second = Person.Create();
            second.Name = "Same";
            team.Members.Add(first);
            team.Members.Add(second);

            // Two members with the same Name make the Members property invalid.
            var results = team.ValidateProperty("Members");
            Assert.False(results.IsValid);

            second.Name = "Other";
            // Changing one name restores validity without touching the collection.
            Assert.True(team.ValidateProperty("Members").IsValid);
        }

        [Fact]
        public void RulesFromAnEmbeddedValidationConfigApply()
        {
            var person = Person.Create();
            person.Name = "Sara";
            // The short name passes the rule from the embedded validation config. The longer one
            // breaks it.
            Assert.True(person.ValidateProperty("Name").IsValid);

            person.Name = "Sara Ahmadi";
            var result = Assert.Single(person.ValidateProperty("Name"));
            Assert.Equal("Name is too long.", result.Message);
        }
    }
}
