/*
 * States an object can be in: unchanged, newly created or modified.
 */
namespace Galrovel.Common.BindableEntity
{
	public enum ObjectState
	{
		NonDirty,
		New,
		Modified
	}
}
