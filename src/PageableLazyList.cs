/*
 * Wraps a paged data provider so that a lazily read list grows by each fetched page's item count.
 * Provider errors reach the caller as a small set of codes.
 */
using frame8.ScrollRectItemsAdapter.Util;
using System;
using System.Collections.Generic;
using UnityEngine;

public class PageableLazyList<T>
{
    private PagedDataProvider<T> DataProvider;
    private LazyList<T> lazyListLoader;

    public PageableLazyList(PagedDataProvider<T> dataProvider)
    {
        DataProvider = dataProvider;
        // The LazyList gets each item on demand by reading the provider's indexer at that index.
        LazyListLoader = new LazyList<T>((Index) =>{return dataProvider[Index];});
    }

    public LazyList<T> LazyListLoader
    {
        get { return lazyListLoader; }
        private set { lazyListLoader = value; }
    }

    public void FetchNextPage(Action<string,List<T>> callback)
    {
        if (DataProvider.HasMorePages)
            DataProvider.FetchNextPage((Error, fetchedList) =>
            {
                if (string.IsNullOrWhiteSpace(Error))
                {
                    // The lazy list grows only on success, so items from a failed fetch are never
                    // added to it.
                    LazyListLoader.Add(fetchedList.Count);
                    callback(string.Empty, fetchedList);
                }
                else
                {
                    // A failed token refresh is passed on as is, with a null list. Any other error
                    // becomes "unknown" along with whatever list the provider returned.
                    if(Error == "token_refresh_failed")
                    {
                        callback(Error, null);
                        return;
                    }
                    else
                        callback("unknown", fetchedList);
                }
                
            }, 20);
        else
        {
            Debug.LogWarning("PageableLazyList:: FetchNextPage:: Call to fetch when no more pages are available.");
            // With no pages left, nothing throws: the caller gets "unavailable" and an empty list.
            callback("unavailable", new List<T>());
        }

        
       
    }

    public int ItemsPerPage { get { return DataProvider.ItemsPerPage; } }

    public bool HasMorePages { get { return DataProvider.HasMorePages; } }

    public bool IsInitialized { get { return DataProvider.IsInitialized; } }
}
