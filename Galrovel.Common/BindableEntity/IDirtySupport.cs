/*
 * Tracks an object's state, resets it and reports dirty dependencies, optionally through
 * sub-relations and skipping listed objects.
 */
using System.Collections.Generic;

namespace Galrovel.Common.BindableEntity
{
	public interface IDirtySupport
	{
		ObjectState ObjectState { get; }
		void ResetState(bool subRelations);
		IList<DirtyDependencyItem> PerformDependencyDirtyCheck(bool subRelations, IList<IDirtySupport> objectsToIgnore);
		IList<DirtyDependencyItem> PerformDependencyDirtyCheck(bool subRelations);
	}
}
