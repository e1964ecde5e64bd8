/*
 * Contract for a queue that collects callbacks of type T and can clear them.
 */
using System.Collections.Generic;

public interface IAsyncMethodCallbackQueue<T>
{
	List<T> Callbacks { get; }

	bool Add(T callback);

	void Clear();
}
