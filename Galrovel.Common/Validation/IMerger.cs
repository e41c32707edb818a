/*
 * Describes a named, typed item that may link to a parent of the same kind.
 */
using System;

namespace Galrovel.Common.Validation
{
	internal interface IMerger
	{
		String TypeName { get; }
		String Name { get; }
		IMerger Parent { get; }
	}
}
