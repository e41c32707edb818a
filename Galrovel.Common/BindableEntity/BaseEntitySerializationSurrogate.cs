/*
 * Serializes entities field by field through reflection and rebuilds them when deserializing.
 * GetObjectData collects the instance fields declared on the type and each base type. If the
 * object is a transparent proxy, it is replaced by its original object, whose assembly-qualified
 * type name is stored under a fixed key. Field values that are bindable proxies are stored as
 * their original objects. SetObjectData, when given a BaseEntitySerializationBinder.MarkerClass
 * instance, reads that type name back, creates the type with its parameterless constructor, copies
 * matching fields onto it and wraps a non-bindable entity as bindable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Runtime.Serialization;
using System.Runtime.Remoting;

namespace Galrovel.Common.BindableEntity
{
	class BaseEntitySerializationSurrogate : ISerializationSurrogate
	{
		#region private methods
		/// <summary>
		/// Recurses up the hierarchy and stops once the base is MarshalByRefObject or object, so
		/// those classes' fields are never collected.
		/// </summary>
		private IEnumerable<FieldInfo> FindFields(Type t)
		{
			IEnumerable<FieldInfo> retVal = t.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			if (t.BaseType != typeof(MarshalByRefObject) && t.BaseType != typeof(object))
			{
				retVal = retVal.Concat(FindFields(t.BaseType));
			}
			return retVal;


		}
		/// <summary>
		/// Walks the base types one by one because GetField without FlattenHierarchy does not
		/// return private fields declared on a base class; returns null when no level has the name.
		/// </summary>
		private FieldInfo FindField(String name, Type t)
		{
			FieldInfo retVal = null;
			while (retVal == null && t != null)
			{
				retVal = t.GetField(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic);
				t = t.BaseType;
			}
			return retVal;
		}
		#endregion

		#region ISerializationSurrogate Members

		public void GetObjectData(Object obj, SerializationInfo info, StreamingContext context)
		{
			// Fields are collected from obj's type before obj may be swapped for its original
			// object, and their values are then read from whichever object obj refers to.
			FieldInfo[] allFields = FindFields(obj.GetType()).ToArray();

			if (System.Runtime.Remoting.RemotingServices.IsTransparentProxy(obj) &&
				obj is Galrovel.Common.BindableEntity.ISupportsBaseEntityProxy)
			{
				obj = ((ISupportsBaseEntityProxy)obj).OriginalObject;
				info.AddValue("ObjectType___sd23423412341jlas12", obj.GetType().FullName + "," + obj.GetType().Assembly.FullName);
			}

			foreach (FieldInfo fi in allFields)
			{
				// Fields marked NonSerialized, even through inheritance, are left out of the
				// stored data.
				if (fi.GetCustomAttributes(typeof(NonSerializedAttribute), true).Length <= 0)
				{
					Object value = fi.GetValue(obj);
					ISupportsBaseEntityProxy iobj = value as ISupportsBaseEntityProxy;
					if (iobj != null && iobj.IsBindable)
					{
						value = iobj.OriginalObject;
					}
					info.AddValue(fi.Name, value);
				}
			}
		}

		public object SetObjectData(Object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
		{
			Type objType = obj.GetType();
			if (objType.Equals(typeof(BaseEntitySerializationBinder.MarkerClass)))
			{
				objType = Type.GetType(info.GetString("ObjectType___sd23423412341jlas12"));
				if (objType == null || !typeof(ISupportsBaseEntityProxy).IsAssignableFrom(objType))
				{
					throw new SerializationException("The serialized object type is not a base entity type.");
				}
				obj = Activator.CreateInstance(objType);
			}
			FieldInfo fi;
			foreach (SerializationEntry e in info)
			{
				// Entries with no matching field, such as the stored type-name key, are skipped.
				if ((fi = FindField(e.Name, objType)) != null)
				{
					fi.SetValue(obj, e.Value);
				}
			}
			ISupportsBaseEntityProxy iobj = obj as ISupportsBaseEntityProxy;
			if (iobj != null && !iobj.IsBindable)
			{
				// The caller receives the bindable wrapper instead of the populated instance
				// itself.
				obj = BaseEntity.WrapAsBindable(iobj);
			}

			return obj;
		}

		#endregion
	}
}
