using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Remoting;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Galrovel.Common.BindableEntity;
using Galrovel.Common.Validation;

namespace Galrovel.Common
{
    /// <summary>
    /// Root of the bindable entities. An entity is used through its bindable form, a transparent
    /// proxy (BaseEntityProxy) that raises PropertyChanging/PropertyChanged, marks the entity
    /// Modified on set, keeps dependency changes and wraps IList&lt;T&gt; getters; the raw object
    /// behind it holds the data.
    /// </summary>
    [Serializable]
    public abstract class BaseEntity : MarshalByRefObject, ISupportsBaseEntityProxy
    {
        private ObjectState baseEntityObjectState;
        // Change tracking is not written: its items name the bindable form of their owner, which
        // would come back as a second object.
        [NonSerialized]
        private List<DirtyDependencyItem> baseEntityDirtyDependencies;
        [NonSerialized]
        private IBaseEntity baseEntityBindable;
        /// <summary>
        /// Holds the objects reset by the current ResetState call on this thread. A ThreadStatic
        /// initializer would run on one thread only, so the field starts null and the outermost
        /// call makes the list.
        /// </summary>
        [ThreadStatic]
        private static List<object> resetting;

        #region Bindable form

        [Browsable(false)]
        public IBaseEntity BindableEntity
        {
            get
            {
                // The first read wraps the raw object. WrapAsBindable stores the proxy here, so
                // later reads return the same one.
                if (baseEntityBindable == null)
                    WrapAsBindable(this);
                return baseEntityBindable;
            }
        }

        /// <summary>
        /// Replaces any earlier proxy; BindableEntity then returns this one.
        /// </summary>
        public void SetBindableEntity(IBaseEntity bindableEntity)
        {
            baseEntityBindable = bindableEntity;
        }

        /// <summary>
        /// False on the raw object; the proxy answers true. These members are public, not explicit:
        /// Mono names a call through the interface after the class member.
        /// </summary>
        [Browsable(false)]
        public bool IsBindable
        {
            get { return false; }
        }

        [Browsable(false)]
        public ISupportsBaseEntityProxy OriginalObject
        {
            get { return this; }
        }

        /// <summary>
        /// Puts a raw entity behind a new proxy and returns the proxy.
        /// </summary>
        public static object WrapAsBindable(ISupportsBaseEntityProxy entity)
        {
            // Each call makes a new proxy and makes it the entity's BindableEntity.
            var proxy = new BaseEntityProxy(entity.GetType(), entity).GetTransparentProxy();
            entity.SetBindableEntity((IBaseEntity)proxy);
            return proxy;
        }

        /// <summary>
        /// The raw object behind a bindable entity; anything else comes back as it is.
        /// </summary>
        public static object UnWrapBindable(object entity)
        {
            var e = entity as ISupportsBaseEntityProxy;
            // Null and plain objects come back unchanged. A raw entity is not a proxy, so it is
            // its own raw form.
            return e != null && RemotingServices.IsTransparentProxy(entity) ? e.OriginalObject : entity;
        }

        internal static object CreateBindable(Type entityType)
        {
            // true lets Activator use a non-public parameterless constructor.
            return WrapAsBindable((ISupportsBaseEntityProxy)Activator.CreateInstance(entityType, true));
        }

        /// <summary>
        /// Calls each handler; one whose target is a control on another thread is posted to that
        /// control's thread.
        /// </summary>
        internal static void TryBeginInvoke(Delegate handlers, object[] args)
        {
            // handlers must not be null. A posted handler runs later and its exception is not seen
            // here. A handler run here that throws stops the ones after it.
            foreach (var handler in handlers.GetInvocationList())
            {
                var sync = handler.Target as ISynchronizeInvoke;
                if (sync != null && sync.InvokeRequired)
                {
                    sync.BeginInvoke(handler, args);
                    continue;
                }
                try
                {
                    handler.DynamicInvoke(args);
                }
                catch (TargetInvocationException ex)
                {
                    // DynamicInvoke wraps what the handler throws; the inner exception is rethrown
                    // with its own stack trace.
                    ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                }
            }
        }

        #endregion

        #region Notification

        // The events live on the proxy; subscribing on the raw object subscribes there. The class
        // does not implement the interfaces itself (the proxy casts to them), so that Mono, which
        // hands the proxy the class member for a call through an implemented interface, still
        // routes the interface calls to the proxy.
        public event PropertyChangedEventHandler PropertyChanged
        {
            // Reading BindableEntity creates the proxy if there is none yet.
            add { ((INotifyPropertyChanged)BindableEntity).PropertyChanged += value; }
            remove { ((INotifyPropertyChanged)BindableEntity).PropertyChanged -= value; }
        }

        public event PropertyChangingEventHandler PropertyChanging
        {
            add { ((INotifyPropertyChanging)BindableEntity).PropertyChanging += value; }
            remove { ((INotifyPropertyChanging)BindableEntity).PropertyChanging -= value; }
        }

        public void ForceNotifyProperty(string propertyName)
        {
            var bindable = (BaseEntity)BindableEntity;
            // Changing is raised before Changed, both through the proxy.
            bindable.ForceNotifyPropertyChanging_X324092384(new PropertyChangingEventArgs(propertyName));
            bindable.ForceNotifyPropertyChanged_X324092384(new PropertyChangedEventArgs(propertyName));
        }

        // Answered by the proxy, which raises its own events; never reached on the raw object.
        internal void ForceNotifyPropertyChanging_X324092384(PropertyChangingEventArgs e)
        {
        }

        internal void ForceNotifyPropertyChanged_X324092384(PropertyChangedEventArgs e)
        {
        }

        #endregion

        #region Dirty support

        [Browsable(false)]
        public IList<DirtyDependencyItem> DirtyDependencies
        {
            // Created on first use, including after deserialization, since the field is not
            // written.
            get { return baseEntityDirtyDependencies ?? (baseEntityDirtyDependencies = new List<DirtyDependencyItem>()); }
        }

        [Browsable(false)]
        public ObjectState ObjectState
        {
            get { return baseEntityObjectState; }
        }

        /// <summary>
        /// Sets the state without raising any event or touching the dependency list.
        /// </summary>
        public void SetState(ObjectState state)
        {
            baseEntityObjectState = state;
        }

        /// <summary>
        /// Back to NonDirty with no dependency changes; with subRelations, the entities and lists
        /// in its properties too.
        /// </summary>
        public void ResetState(bool subRelations)
        {
            // Only the outermost call owns the list. It clears the list in finally, even on
            // exception, so the next call on this thread starts fresh.
            var outer = resetting == null;
            if (outer) resetting = new List<object>();
            try
            {
                // Each object is reset once, which ends cycles such as A holding B holding A.
                // Contains goes through Equals, so raw and bindable forms count as one.
                if (resetting.Contains(this)) return;
                resetting.Add(this);
                baseEntityObjectState = ObjectState.NonDirty;
                DirtyDependencies.Clear();
                if (subRelations)
                    foreach (var related in RelatedDirtySupports())
                        related.Value.ResetState(true);
            }
            finally
            {
                if (outer) resetting = null;
            }
        }

        public IList<DirtyDependencyItem> PerformDependencyDirtyCheck(bool subRelations)
        {
            return PerformDependencyDirtyCheck(subRelations, null);
        }

        /// <summary>
        /// The dependency changes of this entity; with subRelations also every changed entity in
        /// its properties (state None) and their own changes, each object visited once.
        /// </summary>
        public IList<DirtyDependencyItem> PerformDependencyDirtyCheck(bool subRelations, IList<IDirtySupport> objectsToIgnore)
        {
            // The outermost call makes the visited list. It is passed down so each object is
            // reported once and cycles end.
            var ignore = objectsToIgnore ?? new List<IDirtySupport>();
            var result = new List<DirtyDependencyItem>();
            if (ignore.Contains(this))
                return result;
            ignore.Add(this);
            result.AddRange(DirtyDependencies);
            if (!subRelations)
                return result;

            foreach (var related in RelatedDirtySupports())
            {
                var d = related.Value;
                // Compared in raw form, the form this method records itself in.
                if (ignore.Contains((IDirtySupport)UnWrapBindable(d)))
                    continue;
                // Only a changed entity gets its own None item; a list reports its items through
                // its own check.
                if (d is IBaseEntity && d.ObjectState != ObjectState.NonDirty)
                    result.Add(new DirtyDependencyItem(related.Key, d, BindableEntity, DependencyChangeState.None, DependencyType.OneToOne));
                result.AddRange(d.PerformDependencyDirtyCheck(true, ignore));
            }
            return result;
        }

        /// <summary>
        /// Property values that track changes, read through the bindable form so lists come
        /// wrapped. The getter is invoked rather than PropertyInfo.GetValue, which on Mono reads
        /// a proxy without going through it.
        /// </summary>
        private IEnumerable<KeyValuePair<string, IDirtySupport>> RelatedDirtySupports()
        {
            // Properties declared in this library's assembly are left out, so BindableEntity,
            // which returns the entity's own proxy, is not walked as a relation. Indexers are
            // skipped, and each getter runs once, here, not on each enumeration.
            var bindable = BindableEntity;
            return GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public)
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0 && p.DeclaringType.Assembly != typeof(BaseEntity).Assembly)
                .Select(p => new KeyValuePair<string, IDirtySupport>(p.Name, p.GetGetMethod(true).Invoke(bindable, null) as IDirtySupport))
                .Where(p => p.Value != null)
                .ToList();
        }

        #endregion

        #region Validation

        public ValidationResults Validate()
        {
            return Validate(null);
        }

        public ValidationResults Validate(string ruleSet)
        {
            return ToResults(ValidationConfiguration.GetValidator(GetType(), ruleSet).Validate(this));
        }

        public ValidationResults ValidateProperty(string propertyName)
        {
            return ValidateProperty(propertyName, null);
        }

        public ValidationResults ValidateProperty(string propertyName, string ruleSet)
        {
            var validator = ValidationConfiguration.GetPropertyValidator(GetType(), propertyName, ruleSet);
            // A property with no rules gives empty results.
            return validator == null ? new ValidationResults() : ToResults(validator.Validate(this));
        }

        private static ValidationResults ToResults(Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResults results)
        {
            return new ValidationResults(results.Select(r => new Validation.ValidationResult(r)));
        }

        #endregion

        #region Equality, cloning and serialization

        /// <summary>
        /// An entity equals itself, raw or bindable.
        /// </summary>
        public override bool Equals(object obj)
        {
            return ReferenceEquals(this, UnWrapBindable(obj));
        }

        public override int GetHashCode()
        {
            // Identity hash that ignores any GetHashCode override, to agree with the reference
            // equality in Equals.
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// A deep copy through serialization, in bindable form, keeping the state.
        /// </summary>
        object ICloneable.Clone()
        {
            // ObjectState is written and comes back. DirtyDependencies is not written, so the copy
            // starts with no dependency changes.
            using (var ms = new MemoryStream())
            {
                Serialize(ms, this);
                ms.Position = 0;
                return Deserialize(ms);
            }
        }

        private static BinaryFormatter CreateFormatter()
        {
            // A new formatter each call, with the entity surrogates and the binder for proxies.
            return new BinaryFormatter
            {
                SurrogateSelector = new BaseEntitySurrogateSelector(),
                Binder = new BaseEntitySerializationBinder()
            };
        }

        /// <summary>
        /// Writes the entity and everything it holds; entities are written raw and come back
        /// bindable.
        /// </summary>
        public static void Serialize(Stream stream, object entity)
        {
            CreateFormatter().Serialize(stream, UnWrapBindable(entity));
        }

        public static object Deserialize(Stream stream)
        {
            return CreateFormatter().Deserialize(stream);
        }

        public static void Save(BaseEntity entity, string path)
        {
            // File.Create replaces an existing file.
            using (var fs = File.Create(path))
                Serialize(fs, entity);
        }

        private class BaseEntitySurrogateSelector : ISurrogateSelector
        {
            private readonly BaseEntitySerializationSurrogate _surrogate = new BaseEntitySerializationSurrogate();

            public void ChainSelector(ISurrogateSelector selector)
            {
                // Chaining is not supported, and GetNextSelector answers null.
                throw new NotSupportedException();
            }

            public ISurrogateSelector GetNextSelector()
            {
                return null;
            }

            /// <summary>
            /// Entities, and proxies (which the formatter sees as MarshalByRefObject, read back as
            /// MarkerClass), go through the surrogate.
            /// </summary>
            public ISerializationSurrogate GetSurrogate(Type type, StreamingContext context, out ISurrogateSelector selector)
            {
                if (type == typeof(MarshalByRefObject) || type == typeof(BaseEntitySerializationBinder.MarkerClass) || typeof(ISupportsBaseEntityProxy).IsAssignableFrom(type))
                {
                    selector = this;
                    return _surrogate;
                }
                selector = null;
                return null;
            }
        }

        #endregion

        public static class Helper
        {
            public static bool IsBaseEntityInheritor(Type type)
            {
                return typeof(BaseEntity).IsAssignableFrom(type);
            }
        }

        #region List wrappers

        /// <summary>
        /// A bindable list over a list of entities. Adding and removing items is recorded as
        /// dependency changes (Added/Deleted; adding back a removed item, or removing an added one,
        /// cancels out), item changes show as ItemChanged, and the list validates its items.
        /// </summary>
        [Serializable]
        public class WrapperIList : IList, IBindingList, IDirtySupport, IValidatable
        {
            private readonly IList _list;
            private readonly IBaseEntity _owner;
            private readonly string _propertyName;
            private readonly List<DirtyDependencyItem> _dependencies = new List<DirtyDependencyItem>();
            /// <summary>
            /// Subscribers are not written with the list.
            /// </summary>
            [NonSerialized]
            private ListChangedEventHandler _listChanged;
            [NonSerialized]
            private PropertyChangedEventHandler _itemChanged;

            public WrapperIList(IList list, IBaseEntity owner, string propertyName)
            {
                _list = list;
                _owner = owner;
                _propertyName = propertyName;
                foreach (var item in _list)
                    Subscribe(item);
            }

            protected virtual Type ItemType
            {
                get { return null; }
            }

            #region changes

            private void Subscribe(object item)
            {
                var n = item as INotifyPropertyChanged;
                if (n == null) return;
                // One delegate is kept so removal matches it. Unsubscribe does nothing before the
                // first item was subscribed.
                if (_itemChanged == null) _itemChanged = ItemPropertyChanged;
                n.PropertyChanged += _itemChanged;
            }

            private void Unsubscribe(object item)
            {
                var n = item as INotifyPropertyChanged;
                if (n != null && _itemChanged != null) n.PropertyChanged -= _itemChanged;
            }

            private void ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                // IndexOf matches raw and bindable forms through Equals. Only the sender's first
                // position is reported, and a sender no longer in the list raises nothing.
                var index = IndexOf(sender);
                if (index >= 0)
                    OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, index));
            }

            private void OnListChanged(ListChangedEventArgs e)
            {
                if (_listChanged != null)
                    TryBeginInvoke(_listChanged, new object[] { this, e });
            }

            private void Added(object item)
            {
                Subscribe(item);
                // Re-adding an item removed since the last reset cancels its Deleted record:
                // remove X, then add X, leaves nothing. Only IDirtySupport items are recorded.
                var removed = _dependencies.FirstOrDefault(d => d.DependancyChangedState == DependencyChangeState.Deleted && Equals(d.Object, item));
                if (removed != null)
                    _dependencies.Remove(removed);
                else if (item is IDirtySupport)
                    _dependencies.Add(new DirtyDependencyItem(_propertyName, (IDirtySupport)item, _owner, DependencyChangeState.Added, DependencyType.ManyToOne));
            }

            private void Removed(object item)
            {
                Unsubscribe(item);
                // Removing an item added since the last reset cancels its Added record.
                var added = _dependencies.FirstOrDefault(d => d.DependancyChangedState == DependencyChangeState.Added && Equals(d.Object, item));
                if (added != null)
                    _dependencies.Remove(added);
                else if (item is IDirtySupport)
                    _dependencies.Add(new DirtyDependencyItem(_propertyName, (IDirtySupport)item, _owner, DependencyChangeState.Deleted, DependencyType.ManyToOne));
            }

            #endregion

            #region IList

            public int Add(object value)
            {
                var index = _list.Add(value);
                Added(value);
                OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
                return index;
            }

            public void Clear()
            {
                // The items are copied first so each is recorded before the list empties. One
                // Reset event follows.
                foreach (var item in _list.Cast<object>().ToList())
                    Removed(item);
                _list.Clear();
                OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
            }

            public bool Contains(object value)
            {
                return _list.Contains(value);
            }

            public int IndexOf(object value)
            {
                return _list.IndexOf(value);
            }

            public void Insert(int index, object value)
            {
                _list.Insert(index, value);
                Added(value);
                OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
            }

            public bool IsFixedSize
            {
                get { return _list.IsFixedSize; }
            }

            public bool IsReadOnly
            {
                get { return _list.IsReadOnly; }
            }

            public void Remove(object value)
            {
                var index = _list.IndexOf(value);
                if (index >= 0)
                    RemoveAt(index);
            }

            public void RemoveAt(int index)
            {
                // The item is read before removal so it can be recorded.
                var item = _list[index];
                _list.RemoveAt(index);
                Removed(item);
                OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
            }

            public object this[int index]
            {
                get { return _list[index]; }
                set
                {
                    var old = _list[index];
                    _list[index] = value;
                    // Setting the same item again records Deleted, then Added cancels it. There is
                    // no net change, but ItemChanged is still raised.
                    Removed(old);
                    Added(value);
                    OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, index));
                }
            }

            public void CopyTo(Array array, int index)
            {
                _list.CopyTo(array, index);
            }

            public int Count
            {
                get { return _list.Count; }
            }

            public bool IsSynchronized
            {
                // Reported false whatever the inner list says.
                get { return false; }
            }

            public object SyncRoot
            {
                get { return _list.SyncRoot; }
            }

            public IEnumerator GetEnumerator()
            {
                return _list.GetEnumerator();
            }

            #endregion

            #region IBindingList

            /// <summary>
            /// Indexes and sorting are not supported; this and RemoveIndex and RemoveSort do
            /// nothing.
            /// </summary>
            public void AddIndex(PropertyDescriptor property) { }

            /// <summary>
            /// Adds a new bindable entity of the item type.
            /// </summary>
            public object AddNew()
            {
                // Only WrapperIList<T> knows the item type.
                if (ItemType == null)
                    throw new NotSupportedException("The item type of this list is not known.");
                // The item added and returned is the bindable form.
                var item = CreateBindable(ItemType);
                Add(item);
                return item;
            }

            public bool AllowEdit
            {
                get { return !_list.IsReadOnly; }
            }

            public bool AllowNew
            {
                get { return ItemType != null && !_list.IsReadOnly && !_list.IsFixedSize; }
            }

            public bool AllowRemove
            {
                get { return !_list.IsReadOnly && !_list.IsFixedSize; }
            }

            public void ApplySort(PropertyDescriptor property, ListSortDirection direction)
            {
                throw new NotSupportedException();
            }

            public int Find(PropertyDescriptor property, object key)
            {
                // Linear search that returns the first item whose property value equals key, else
                // -1.
                for (var i = 0; i < _list.Count; i++)
                    if (Equals(property.GetValue(_list[i]), key))
                        return i;
                return -1;
            }

            public bool IsSorted
            {
                get { return false; }
            }

            public event ListChangedEventHandler ListChanged
            {
                add { _listChanged += value; }
                remove { _listChanged -= value; }
            }

            public void RemoveIndex(PropertyDescriptor property) { }

            public void RemoveSort() { }

            public ListSortDirection SortDirection
            {
                get { return ListSortDirection.Ascending; }
            }

            public PropertyDescriptor SortProperty
            {
                get { return null; }
            }

            public bool SupportsChangeNotification
            {
                get { return true; }
            }

            public bool SupportsSearching
            {
                get { return true; }
            }

            public bool SupportsSorting
            {
                get { return false; }
            }

            #endregion

            #region IDirtySupport

            /// <summary>
            /// Modified when items were added or removed, or an item is not NonDirty.
            /// </summary>
            public ObjectState ObjectState
            {
                get
                {
                    return _dependencies.Count > 0 || _list.OfType<IDirtySupport>().Any(i => i.ObjectState != ObjectState.NonDirty)
                        ? ObjectState.Modified
                        : ObjectState.NonDirty;
                }
            }

            public void ResetState(bool subRelations)
            {
                // Clears only the list's own records; items are reset only with subRelations.
                _dependencies.Clear();
                if (subRelations)
                    foreach (var item in _list.OfType<IDirtySupport>())
                        item.ResetState(true);
            }

            public IList<DirtyDependencyItem> PerformDependencyDirtyCheck(bool subRelations)
            {
                return PerformDependencyDirtyCheck(subRelations, null);
            }

            /// <summary>
            /// Added and Deleted items, then each changed item (state None) that was not added;
            /// with subRelations also the items' own changes.
            /// </summary>
            public IList<DirtyDependencyItem> PerformDependencyDirtyCheck(bool subRelations, IList<IDirtySupport> objectsToIgnore)
            {
                // Unlike an entity, the list does not add itself to the visited list; only its
                // items are checked against it.
                var ignore = objectsToIgnore ?? new List<IDirtySupport>();
                var result = new List<DirtyDependencyItem>(_dependencies);
                foreach (var item in _list.OfType<IDirtySupport>().ToList())
                {
                    if (ignore.Contains((IDirtySupport)UnWrapBindable(item)))
                        continue;
                    // An item already recorded as Added is not repeated as None.
                    if (item.ObjectState != ObjectState.NonDirty && !_dependencies.Any(d => Equals(d.Object, item)))
                        result.Add(new DirtyDependencyItem(_propertyName, item, _owner, DependencyChangeState.None, DependencyType.ManyToOne));
                    if (subRelations)
                        result.AddRange(item.PerformDependencyDirtyCheck(true, ignore));
                }
                return result;
            }

            #endregion

            #region IValidatable

            public ValidationResults Validate()
            {
                return Validate(null);
            }

            public ValidationResults Validate(string ruleSet)
            {
                // The list has no rules of its own; the result is its items' results joined.
                return new ValidationResults(_list.OfType<IValidatable>().ToList().SelectMany(i => i.Validate(ruleSet)));
            }

            public ValidationResults ValidateProperty(string propertyName)
            {
                return ValidateProperty(propertyName, null);
            }

            public ValidationResults ValidateProperty(string propertyName, string ruleSet)
            {
                return new ValidationResults(_list.OfType<IValidatable>().ToList().SelectMany(i => i.ValidateProperty(propertyName, ruleSet)));
            }

            #endregion
        }

        [Serializable]
        public class WrapperIList<T> : WrapperIList, IList<T>
            where T : BaseEntity
        {
            public WrapperIList(IList<T> list, IBaseEntity owner, string propertyName)
                : base(list as IList ?? new List<T>(list), owner, propertyName)
            {
            }

            protected override Type ItemType
            {
                get { return typeof(T); }
            }

            /// <summary>
            /// These go through the base so every change is recorded and raised.
            /// </summary>
            public int IndexOf(T item)
            {
                return base.IndexOf(item);
            }

            public void Insert(int index, T item)
            {
                base.Insert(index, item);
            }

            public new T this[int index]
            {
                get { return (T)base[index]; }
                set { base[index] = value; }
            }

            public void Add(T item)
            {
                base.Add(item);
            }

            public bool Contains(T item)
            {
                return base.Contains(item);
            }

            public void CopyTo(T[] array, int arrayIndex)
            {
                base.CopyTo(array, arrayIndex);
            }

            public bool Remove(T item)
            {
                var index = base.IndexOf(item);
                // When the item is not found this returns false, with no record and no event.
                if (index < 0) return false;
                RemoveAt(index);
                return true;
            }

            public new IEnumerator<T> GetEnumerator()
            {
                foreach (var item in (IEnumerable)this)
                    yield return (T)item;
            }
        }

        #endregion
    }

    /// <summary>
    /// An entity of type T; Create gives a new one in bindable form.
    /// </summary>
    [Serializable]
    public abstract class BaseEntity<T> : BaseEntity
        where T : BaseEntity
    {
        public static T Create()
        {
            // Returns the bindable form.
            return (T)CreateBindable(typeof(T));
        }

        [Browsable(false)]
        public new T BindableEntity
        {
            get { return (T)base.BindableEntity; }
        }

        public T Clone()
        {
            return (T)((ICloneable)this).Clone();
        }

        public static void Serialize(Stream stream, T entity)
        {
            BaseEntity.Serialize(stream, entity);
        }

        public new static T Deserialize(Stream stream)
        {
            // Throws InvalidCastException when the stream holds another type.
            return (T)BaseEntity.Deserialize(stream);
        }
    }

    /// <summary>
    /// A UI entity TUI standing for the common (service) type TCommon; Translate copies the
    /// properties of the same name both ways, except those marked IgnoreTranslation.
    /// </summary>
    [Serializable]
    public abstract class BaseEntity<TUI, TCommon> : BaseEntity<TUI>
        where TUI : BaseEntity
    {
        public static IList<TUI> Translate(IEnumerable<TCommon> items)
        {
            // Null gives an empty list. The wrapper has no owner or property name, so its records
            // carry null for both.
            var list = items == null ? new List<TUI>() : items.Select(i => (TUI)TranslateObject(i, typeof(TUI))).ToList();
            return new WrapperIList<TUI>(list, null, null);
        }

        public static IList<TCommon> Translate(IList<TUI> items)
        {
            // Null gives an empty list; the result is a plain List and is not tracked.
            return items == null ? new List<TCommon>() : items.Select(i => (TCommon)TranslateObject(i, typeof(TCommon))).ToList();
        }

        public static TUI Translate(TCommon item)
        {
            return (TUI)TranslateObject(item, typeof(TUI));
        }

        public static TCommon Translate(TUI item)
        {
            return (TCommon)TranslateObject(item, typeof(TCommon));
        }

        private static object TranslateObject(object source, Type targetType)
        {
            if (source == null)
                return null;
            // Properties are read from the raw object, not through the proxy.
            source = UnWrapBindable(source);
            // Non-public parameterless constructors are allowed.
            var target = Activator.CreateInstance(targetType, true);
            var sourceProperties = source.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);
            foreach (var tp in targetType.GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                // Read-only target properties, indexers and properties marked IgnoreTranslation
                // are skipped.
                if (!tp.CanWrite || tp.GetIndexParameters().Length > 0 || tp.IsDefined(typeof(IgnoreTranslationAttribute), true))
                    continue;
                // Matched by name only; the source property must be readable and not an indexer.
                var sp = sourceProperties.FirstOrDefault(p => p.Name == tp.Name && p.CanRead && p.GetIndexParameters().Length == 0);
                if (sp == null || sp.IsDefined(typeof(IgnoreTranslationAttribute), true))
                    continue;
                object value;
                // A value that cannot be translated is skipped, and the target keeps its default.
                if (TranslateValue(sp.GetValue(source, null), tp.PropertyType, out value))
                    tp.SetValue(target, value, null);
            }
            var entity = target as ISupportsBaseEntityProxy;
            // Entity results come back bindable.
            return entity != null ? WrapAsBindable(entity) : target;
        }

        /// <summary>
        /// A value fits as it is, or is an entity (or a list of them) whose UI/common counterpart
        /// is the target type.
        /// </summary>
        private static bool TranslateValue(object value, Type targetType, out object result)
        {
            result = value;
            // A value that fits is passed on as it is, not copied, so a fitting list is shared by
            // source and target.
            if (value == null || targetType.IsInstanceOfType(value))
                return true;
            var counterpart = Counterpart(UnWrapBindable(value).GetType(), targetType);
            if (counterpart != null)
            {
                result = TranslateObject(value, counterpart);
                return true;
            }
            // The item type comes from an array or the first generic argument: IList<X> gives X.
            var targetItemType = targetType.IsArray ? targetType.GetElementType()
                : targetType.IsGenericType ? targetType.GetGenericArguments()[0] : null;
            var sourceItems = value as IEnumerable;
            // A string is an IEnumerable of char but is not split into a list.
            if (targetItemType == null || sourceItems == null || value is string)
                return false;
            var items = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(targetItemType));
            foreach (var item in sourceItems)
            {
                object translated;
                // One item that cannot be translated fails the whole value.
                if (!TranslateValue(item, targetItemType, out translated))
                    return false;
                items.Add(translated);
            }
            // Arrays are copied out of the List<X>. Other targets take the List<X> only if it
            // fits, as IList<X> or IEnumerable<X> do; otherwise the value fails.
            if (targetType.IsArray)
            {
                var array = Array.CreateInstance(targetItemType, items.Count);
                items.CopyTo(array, 0);
                result = array;
            }
            else if (targetType.IsInstanceOfType(items))
                result = items;
            else
                return false;
            return true;
        }

        /// <summary>
        /// The type to build when a sourceType value goes into a targetType property: a UI
        /// entity for its common type, or the common type for its UI entity.
        /// </summary>
        private static Type Counterpart(Type sourceType, Type targetType)
        {
            // For U deriving BaseEntity<U, C>, a C going into a U property builds a U, and a U
            // going into a C property builds a C.
            var targetPair = EntityPair(targetType);
            if (targetPair != null && targetPair[1].IsAssignableFrom(sourceType))
                return targetType;
            var sourcePair = EntityPair(sourceType);
            if (sourcePair != null && targetType.IsAssignableFrom(sourcePair[1]))
                return sourcePair[1];
            return null;
        }

        private static Type[] EntityPair(Type type)
        {
            // Walks the base types up to BaseEntity<TUI, TCommon> and returns {TUI, TCommon}, or
            // null for types not derived from it.
            for (var t = type; t != null; t = t.BaseType)
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(BaseEntity<,>))
                    return t.GetGenericArguments();
            return null;
        }
    }

    /// <summary>
    /// Reads proxies (written by the formatter as MarshalByRefObject) back as MarkerClass, which
    /// the surrogate turns into the entity type it recorded.
    /// </summary>
    public class BaseEntitySerializationBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            // Returning null leaves every other type to the formatter's own lookup.
            if (typeName == typeof(MarshalByRefObject).FullName)
                return typeof(MarkerClass);
            return null;
        }

        public class MarkerClass
        {
        }
    }
}
