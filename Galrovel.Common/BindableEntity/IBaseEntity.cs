/*
 * Combines dirty tracking, validation and cloning with forcing a property-change notification by
 * name.
 */
using System;
using Galrovel.Common.Validation;

namespace Galrovel.Common.BindableEntity
{
	public interface IBaseEntity : IDirtySupport, IValidatable, ICloneable
	{
		void ForceNotifyProperty(string propertyName);
	}
}
