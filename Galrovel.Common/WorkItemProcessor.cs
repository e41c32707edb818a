/*
 * Adapts a void per-item action to the base processor's value-returning callback, whose result is
 * always null.
 */
using System;

namespace Galrovel.Common {
	public sealed class WorkItemProcessor<T>: InternalWorkItemProcessor<T, object> {
		public WorkItemProcessor(String threadName, Action<T> action): base(threadName, x=> {
			action(x);
			return null;
		}) {
		}

		/// <summary>
		/// Same wrapping as above, but through the base constructor that takes no thread name.
		/// </summary>
		public WorkItemProcessor(Action<T> action): base(x=> {
			action(x);
			return null;
		}) {
		}
	}
}
