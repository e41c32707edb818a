/*
 * Names the kinds of relationship a dependency can describe.
 */
namespace Galrovel.Common.BindableEntity
{
	public enum DependencyType
	{
		OneToOne,
		ManyToOne,
		ManyContainerToOne
	}
}
