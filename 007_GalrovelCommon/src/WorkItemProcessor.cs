using System;

namespace Galrovel.Common {
	/// <summary>
	/// Adapts a void action to the base processor, which expects a result-returning function; every
	/// item yields null as its result.
	/// </summary>
	public sealed class WorkItemProcessor<T>: InternalWorkItemProcessor<T, object> {
		/// <summary>
		/// A null action is not rejected here; it throws NullReferenceException only when the first
		/// item is processed.
		/// </summary>
		public WorkItemProcessor(Action<T> action, Func<T, Boolean> predicate, Int32 initialCapacity, Boolean autoStart): base(x=> {
			action(x);
			return null;
		}, predicate, initialCapacity, autoStart) {
		}

		public WorkItemProcessor(Action<T> action, Func<T, Boolean> predicate, Int32 initialCapacity): base(x=> {
			action(x);
			return null;
		}, predicate, initialCapacity) {
		}

		public WorkItemProcessor(Action<T> action, Func<T, Boolean> predicate): base(x=> {
			action(x);
			return null;
		}, predicate) {
		}

		public WorkItemProcessor(Action<T> action, Int32 initialCapacity, Boolean autoStart): base(x=> {
			action(x);
			return null;
		}, initialCapacity, autoStart) {
		}

		public WorkItemProcessor(Action<T> action, Int32 initialCapacity): base(x=> {
			action(x);
			return null;
		}, initialCapacity) {
		}

		public WorkItemProcessor(Action<T> action): base(x=> {
			action(x);
			return null;
		}) {
		}
	}
}
