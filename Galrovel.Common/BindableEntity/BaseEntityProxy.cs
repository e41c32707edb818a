/*
 * Intercepts every call made through a transparent proxy over an entity and adds change tracking
 * and data-binding support. Invoke routes each call one of three ways: binding and editing
 * interface calls run on the proxy itself; property setters run on the wrapped object, wrapped in
 * change, dirty-state and dependency tracking; all other calls go through CallMethod, which also
 * wraps list return values. Event handlers are stored on the proxy and always raised with the
 * public bindable entity as sender. The proxy presents that entity as a read-only list holding
 * just that one item, so list-based binders can use it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Diagnostics;
using System.Reflection;

namespace Galrovel.Common.BindableEntity
{
    [DebuggerTypeProxy(typeof(RealProxyViewer))]
    internal class BaseEntityProxy : RealProxy, IRemotingTypeInfo, IEditableObject, IBindingList, IList, ICollection, IEnumerable, INotifyPropertyChanged, INotifyPropertyChanging
    {
        #region Ctor&Fields
        /// <summary>
        /// Maps each list returned by the wrapped object to its wrapper, so repeated getter calls
        /// hand binders the same wrapper instance.
        /// </summary>
        private readonly Dictionary<object, object> _wrappercache = new Dictionary<object, object>();
        /// <summary>
        /// The object all forwarded calls run on; CancelEdit swaps in the snapshot here.
        /// </summary>
        private ISupportsBaseEntityProxy _obj;
        /// <summary>
        /// Holds the pre-edit copy between BeginEdit and EndEdit or CancelEdit; null when no edit
        /// is open.
        /// </summary>
        private ISupportsBaseEntityProxy _snapshot;
        private readonly Type[] _castableTypes;
        /// <summary>
        /// The base constructor receives the type the transparent proxy will present to callers.
        /// </summary>
        public BaseEntityProxy(Type t, ISupportsBaseEntityProxy obj)
            : base(t)
        {
            _obj = obj;
            // Answers for CanCastTo: the binding interfaces plus the wrapped object's runtime
            // type.
            _castableTypes = new[] { typeof(INotifyPropertyChanged), typeof(INotifyPropertyChanging), typeof(IBindingList), typeof(IEditableObject), obj.GetType() };
        }
        #endregion

        public override IMessage Invoke(IMessage msg)
        {
            var mcall = msg as IMethodCallMessage;
            if (mcall == null)
                return null;

            // IBindingList is matched through IsAssignableFrom so its base interfaces count too: a
            // call to IEnumerable.GetEnumerator has ReflectedType IEnumerable and runs on this
            // proxy's GetEnumerator. Object is excluded because it is assignable from every type,
            // so ToString or Equals would otherwise land on the proxy instead of the entity.
            if (mcall.MethodBase.ReflectedType.Equals(typeof(IEditableObject)) ||
                mcall.MethodBase.ReflectedType.Equals(typeof(INotifyPropertyChanged)) ||
                mcall.MethodBase.ReflectedType.Equals(typeof(INotifyPropertyChanging)) ||
                (mcall.MethodBase.ReflectedType != typeof(object) && mcall.MethodBase.ReflectedType.IsAssignableFrom(typeof(IBindingList))))
            {
                object res;
                try
                {
                    res = mcall.MethodBase.Invoke(this, mcall.Args);
                }
                catch (TargetInvocationException e)
                {
                    // Unwraps reflection's exception so the caller sees the exception the method
                    // itself threw.
                    return new ReturnMessage(e.InnerException, mcall);
                }
                return new ReturnMessage(res, mcall.Args, mcall.ArgCount, mcall.LogicalCallContext, mcall);
            }

            #region Setter
            if (mcall.MethodName.StartsWith("set_"))
            {
                var propertyName = mcall.MethodName.Substring(4);
                // The lookup uses the setter's parameter type, so only a property of that exact
                // type and with no index parameters is found; if none is found the call is
                // forwarded with no tracking.
                var pInfo = mcall.MethodBase.DeclaringType.GetProperty(propertyName,
                    BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
                    mcall.MethodBase.GetParameters()[0].ParameterType, new Type[0], new ParameterModifier[0]);

                if (pInfo == null)
                    return CallMethod(mcall);

                var oldValue = pInfo.GetValue(_obj, null);
                // PropertyChanging compares against the incoming argument, before the setter runs.
                if (!Equals(oldValue, mcall.Args[0]))
                    OnPropertyChanging(new PropertyChangingEventArgs(propertyName));

                var res = CallMethod(mcall);
                var newValue = pInfo.GetValue(_obj, null);
                // Change is decided on the value read back after the setter, so a setter that
                // ignores or coerces the input raises no PropertyChanged.
                if (!Equals(oldValue, newValue))
                {
                    // Only a NonDirty object becomes Modified; other states are left alone, and
                    // properties marked IgnoreDirtyAttribute never change the state.
                    if (_obj.ObjectState == ObjectState.NonDirty && pInfo.GetCustomAttributes(typeof(IgnoreDirtyAttribute), true).Length == 0)
                        _obj.SetState(ObjectState.Modified);

                    Notify(propertyName, oldValue, newValue);
                }
                return res;
            }
            #endregion

            var interceptedMessage = InterceptMethodCall(mcall);
            return interceptedMessage ?? CallMethod(mcall);
        }


        #region Helpers
        private ReturnMessage InterceptMethodCall(IMethodCallMessage mcm)
        {
            switch (mcm.MethodName)
            {
                case "ForceNotifyPropertyChanging_X324092384":
                    OnPropertyChanging((PropertyChangingEventArgs)mcm.Args[0]);
                    return new ReturnMessage(null, mcm.Args, mcm.ArgCount, mcm.LogicalCallContext, mcm);
                case "ForceNotifyPropertyChanged_X324092384":
                    OnPropertyChanged((PropertyChangedEventArgs)mcm.Args[0]);
                    return new ReturnMessage(null, mcm.Args, mcm.ArgCount, mcm.LogicalCallContext, mcm);
            }
            return null;
        }
        /// <summary>
        /// Runs the call on the wrapped object and returns the outcome as a remoting reply, passing
        /// any thrown exception back instead of the result.
        /// </summary>
        private IMethodReturnMessage CallMethod(IMethodCallMessage mcm)
        {
            var args = mcm.Args;
            object res;
            try
            {
                res = mcm.MethodBase.Invoke(_obj, args);
            }
            catch (TargetInvocationException e)
            {
                return new ReturnMessage(e.InnerException, mcm);
            }

            //Hack for BaseEntity.IsBindable
            if (mcm.MethodName == "get_IsBindable")
                res = true;

            // Results that are already transparent proxies are returned as they are.
            if (res != null && !RemotingServices.IsTransparentProxy(res))
            {
                var returnType = ((MethodInfo)mcm.MethodBase).ReturnType;
                if (returnType != null)
                {
                    var callingMethodName = mcm.MethodName.SubstringAfter('_');
                    // A generic IList of entities gets a cached generic wrapper; a plain IList
                    // gets a new non-generic wrapper on every call.
                    if (IsSpecificGenericOfBaseEntity(typeof(IList<>), returnType))
                        res = GetWrapper(typeof(BaseEntity.WrapperIList<>), returnType.GetGenericArguments()[0], res, callingMethodName);
                    else if (returnType.Equals(typeof(IList)))
                        res = new BaseEntity.WrapperIList((IList)res, _obj.BindableEntity, callingMethodName);
                }

            }
            return new ReturnMessage(res, args, mcm.ArgCount, mcm.LogicalCallContext, mcm);
        }

        private object GetWrapper(Type wrapperType, Type genericArgType, object actualObject, string propertyName)
        {
            object res;
            if (_wrappercache.TryGetValue(actualObject, out res))
                return res;

            res = MakeGenericInstance(wrapperType, genericArgType, actualObject, _obj.BindableEntity, propertyName);
            _wrappercache.Add(actualObject, res);
            return res;
        }

        /// <summary>
        /// True for a closed IList&lt;T&gt; whose T inherits BaseEntity: IList&lt;Order&gt; passes
        /// when Order does, but List&lt;Order&gt; fails because its definition is List&lt;&gt;.
        /// </summary>
        private bool IsSpecificGenericOfBaseEntity(Type specificGenericTypeDefinition, Type typeToCheck)
        {
            return typeToCheck.IsGenericType &&
                   typeToCheck.GetGenericTypeDefinition().Equals(specificGenericTypeDefinition)
                   && BaseEntity.Helper.IsBaseEntityInheritor(typeToCheck.GetGenericArguments()[0]);
        }


        private object MakeGenericInstance(Type typeDef, Type genericArgType, params object[] constructorParams)
        {
            // Closes the generic definition on the argument type and calls the constructor that
            // matches the supplied arguments.
            return Activator.CreateInstance(typeDef.MakeGenericType(genericArgType), constructorParams);
        }

        #endregion

        #region IEditableObject
        public void BeginEdit()
        {
            // Nested BeginEdit calls are ignored, so CancelEdit restores the state from the first
            // one.
            if (_snapshot != null)
                return;

            _snapshot = (ISupportsBaseEntityProxy)_obj.Clone();
            _snapshot = _snapshot.OriginalObject;
        }

        public void CancelEdit()
        {
            if (_snapshot == null)
                return;

            // The snapshot takes over the current bindable entity so later events still carry the
            // same sender.
            _snapshot.SetBindableEntity(_obj.BindableEntity);

            _obj = _snapshot;

            _snapshot = null;
            OnListChanged();
        }

        private void OnListChanged()
        {
            // Reports the entity's change as an ItemChanged event at index 0, since the proxy
            // shows itself as a one-item list.
            if (cg != null)
                BaseEntity.TryBeginInvoke(cg, new object[] { _obj.BindableEntity, new ListChangedEventArgs(ListChangedType.ItemChanged, 0) });
        }

        public void EndEdit()
        {
            _snapshot = null;
        }
        #endregion

        #region IRemotingTypeInfo
        public bool CanCastTo(Type fromType, object o)
        {
            // True when the requested type is one of the listed types or a base type or interface
            // of one, for example any base class of the wrapped object's type.
            return _castableTypes.Any(t => fromType.IsAssignableFrom(t));
        }

        public string TypeName
        {
            get { return _obj.GetType().Name; }
            // Assignments are ignored; the name always comes from the current wrapped object.
            set { }
        }

        #endregion

        #region IBindingList
        /// <summary>
        /// The list is a fixed, read-only view of one item: adding, removing, sorting, searching
        /// and indexing do nothing and report no support, but change notification is reported as
        /// supported so binders subscribe to ListChanged.
        /// </summary>
        public void AddIndex(PropertyDescriptor property) { }

        public object AddNew()
        {
            return null;
        }

        public bool AllowEdit { get { return false; } }

        public bool AllowNew { get { return false; } }

        public bool AllowRemove { get { return false; } }

        public void ApplySort(PropertyDescriptor property, ListSortDirection direction)
        { }

        public int Find(PropertyDescriptor property, object key)
        {
            return 0;
        }

        public bool IsSorted { get { return false; } }


        private ListChangedEventHandler cg;
        public event ListChangedEventHandler ListChanged
        {
            add { cg += value; }
            remove { cg -= value; }
        }

        public void RemoveIndex(PropertyDescriptor property) { }

        public void RemoveSort() { }

        public ListSortDirection SortDirection { get { return ListSortDirection.Ascending; } }

        public PropertyDescriptor SortProperty { get { return null; } }

        public bool SupportsChangeNotification { get { return true; } }

        public bool SupportsSearching { get { return false; } }

        public bool SupportsSorting { get { return false; } }
        #endregion

        #region IList
        public int Add(object value)
        {
            return 0;
        }

        public void Clear()
        { }

        public bool Contains(object value)
        {
            return false;
        }

        public int IndexOf(object value)
        {
            return -1;
        }

        public void Insert(int index, object value)
        { }

        public bool IsFixedSize { get { return true; } }

        public bool IsReadOnly { get { return true; } }

        public void Remove(object value)
        { }

        public void RemoveAt(int index)
        { }

        public object this[int index]
        {
            // Index 0 is the only item; any other index yields null rather than an exception.
            get { return index == 0 ? _obj.BindableEntity : null; }
            set { }
        }
        #endregion

        #region ICollection
        public void CopyTo(Array array, int index)
        {
        }

        /// <summary>
        /// Always one item, matching the indexer and the enumerator.
        /// </summary>
        public int Count { get { return 1; } }

        public bool IsSynchronized { get { return false; } }

        public object SyncRoot { get { return null; } }
        #endregion
        #region IEnumerable
        public IEnumerator GetEnumerator()
        {
            // The one item the list holds (Mono's binding enumerates it to learn the item type).
            return new object[] { _obj.BindableEntity }.GetEnumerator();
        }
        #endregion

        #region SupportsDependancyCollection
        /// <summary>
        /// Records a relation change. Example: the property moves from A to B, both IDirtySupport:
        /// Deleted A and Added B are stored. If it then goes back to A, no second Deleted A is
        /// added because one exists; Added B and Deleted A (same reference as the new value) are
        /// removed, and Added A is stored.
        /// </summary>
        private void Notify(string propertyName, object oldObject, object newObject)
        {
            // Only the first original value is recorded as Deleted; later intermediate values are
            // never marked deleted.
            if (oldObject is IDirtySupport
                && !_obj.DirtyDependencies.Where(p => p.DependencyName == propertyName && p.DependancyChangedState == DependencyChangeState.Deleted).Any())
                AddDependencyChanged(propertyName, oldObject, DependencyChangeState.Deleted);

            // The matches are copied to an array first because the loop below removes them from
            // the same collection.
            var correspondingItems = _obj.DirtyDependencies.Where(p =>
                                        p.DependencyName == propertyName &&
                                        ((p.DependancyChangedState == DependencyChangeState.Added) || ReferenceEquals(newObject, p.Object))).ToArray();

            foreach (var correspondingItem in correspondingItems)
                _obj.DirtyDependencies.Remove(correspondingItem);

            AddDependencyChanged(propertyName, newObject, DependencyChangeState.Added);

            // Both change events are raised even when neither value supports dirty tracking.
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
            OnListChanged();
        }

        private void AddDependencyChanged(string propertyName, object changedObject, DependencyChangeState newState)
        {
            var dirtyObject = changedObject as IDirtySupport;
            // Values that don't support dirty tracking, null included, are not recorded.
            if (dirtyObject == null)
                return;
            _obj.DirtyDependencies.Add(new DirtyDependencyItem(propertyName, dirtyObject, _obj.BindableEntity, newState, DependencyType.OneToOne));
        }
        #endregion

        #region INotifyPropertyChanged Members

        private PropertyChangedEventHandler ch;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { ch += value; }
            remove { ch -= value; }
        }
        private void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // The sender is the bindable entity, not this proxy or the wrapped object, so
            // subscribers see the public entity.
            if (ch != null)
                BaseEntity.TryBeginInvoke(ch, new object[] { _obj.BindableEntity, e });
        }

        private PropertyChangingEventHandler ci;
        public event PropertyChangingEventHandler PropertyChanging
        {
            add { ci += value; }
            remove { ci -= value; }
        }
        private void OnPropertyChanging(PropertyChangingEventArgs e)
        {
            if (ci != null)
                BaseEntity.TryBeginInvoke(ci, new object[] { _obj.BindableEntity, e });
        }

        #endregion

        private class RealProxyViewer //This is required for performance degradation of showing _proxy on debugger variable
        {
            private BaseEntityProxy _rp;
            public RealProxyViewer(BaseEntityProxy rp)
            {
                _rp = rp;
            }
            public object OriginalObject
            {
                // Exposes only the wrapped object to the debugger.
                get { return _rp._obj; }
            }
        }
    }
}
