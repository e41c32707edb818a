/*
 * Extends a base entity with its bindable wrapper, its original object, its dirty dependencies and
 * a way to set its state directly.
 */
using System.Collections.Generic;

namespace Galrovel.Common.BindableEntity
{
	public interface ISupportsBaseEntityProxy : IBaseEntity
	{
		IBaseEntity BindableEntity { get; }
		IList<DirtyDependencyItem> DirtyDependencies { get; }
		void SetBindableEntity(IBaseEntity bindableEntity);

		bool IsBindable { get;}
		void SetState(ObjectState state);
		ISupportsBaseEntityProxy OriginalObject { get;  }
	}
}
