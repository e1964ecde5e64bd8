/*
 * Contract for loading items page by page through callbacks, reporting fetch state and page
 * totals, and indexing loaded items.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public interface PagedDataProvider<T> {
	bool IsFetching { get;}
	bool IsInitialized { get;}

	bool HasMorePages { get;}
	int ItemsPerPage { get;}
	int TotalPages { get;}

	void FetchNextPage(Action<string, List<T>> callback, int itemsPerPage = 20);

	T this[int key]         { get; }
}
