/*
 * Lists how a dependency has changed: unchanged, deleted or added.
 */
namespace Galrovel.Common.BindableEntity
{
	public enum DependencyChangeState
	{
		None,
		Deleted,
		Added
	}
}
