/*
 * Records one dependency link between two IDirtySupport objects: the source object, a dependency
 * name, the dependant object, the change state and the dependency type. All values are set once in
 * the constructor, and the setters are private. ToString builds a one-line summary of the link.
 */
using System;
namespace Galrovel.Common.BindableEntity
{
    [Serializable]
    public class DirtyDependencyItem
    {
        public DirtyDependencyItem(string dependencyName, IDirtySupport obj, IDirtySupport dependantObject, DependencyChangeState changedState, DependencyType dependencyType)
        {
            DependantObject = dependantObject;
            DependencyName = dependencyName;
            Object = obj;
            DependencyType = dependencyType;
            DependancyChangedState = changedState;
        }

        public IDirtySupport Object { get; private set; }

        public string DependencyName { get; private set; }

        public IDirtySupport DependantObject { get; private set; }

        public DependencyChangeState DependancyChangedState { get; private set; }

        public DependencyType DependencyType { get; private set; }

        /// <summary>
        /// Calls GetType on Object directly, with no null check, unlike DependantObjectType below.
        /// </summary>
        public Type ObjectType
        {
            get { return Object.GetType(); }
        }

        /// <summary>
        /// Returns null when there is no dependant object. ToString checks for that null and passes
        /// null instead of a type name.
        /// </summary>
        public Type DependantObjectType
        {
            get
            {
                if (DependantObject != null)
                    return DependantObject.GetType();
                return null;
            }
        }

        public override string ToString()
        {
            return "{0,-38} ------{1,-24}-----> {2}".F(Object, "{0}[{1}]".F(DependencyType, DependancyChangedState), DependantObjectType != null ? DependantObjectType.Name : null);
        }
    }
}
