/*
 * Base for providers that load items one page at a time. Subclasses do the fetching and set
 * IsInitialized, TotalPages, ItemsPerPage and IsFetching, and they mark pages as done in
 * PagesFetched. HasMorePages and NextPageToFetch are worked out from those flags, so they stay
 * correct only while subclasses keep them up to date.
 */
using System;
using System.Collections.Generic;

public abstract class AbstractPagedDataProvider<T> : PagedDataProvider<T>
{
    #region Properties

    public bool HasMorePages
    {
        // Before initialization there is always a page to fetch. After it, there are more pages
        // only while the first unfetched index is below TotalPages. For example, flags [true,
        // true, false] give index 2, and 2 < 3 means true.
        get { return !IsInitialized || (IsInitialized && TotalPages > 0 && NextPageToFetch < TotalPages); }
    }

    /// <summary>
    /// Returns the index of the first page not yet fetched, so a gap is filled before any later
    /// page. When every page is fetched this equals TotalPages, and before initialization it is 0.
    /// </summary>
    protected virtual int NextPageToFetch
    {
        get
        {
            var nextPageToFetch = 0;

            if (IsInitialized)
            {
                foreach (var fetched in PagesFetched)
                {
                    if (!fetched)
                        return nextPageToFetch;

                    nextPageToFetch++;
                }
            }

            return nextPageToFetch;
        }
    }

    protected List<bool> PagesFetched
    {
        get
        {
            if (pagesFetched == null)
            {
                pagesFetched = new List<bool>();
            }

            // Every read resizes the list to TotalPages, padding with false or trimming from the
            // end. A change to TotalPages therefore keeps the flags of pages that still exist.
            while (pagesFetched.Count < TotalPages)
            {
                pagesFetched.Add(false);
            }

            while (pagesFetched.Count > TotalPages)
            {
                pagesFetched.RemoveAt(pagesFetched.Count - 1);
            }

            return pagesFetched;
        }
    }

    private List<bool> pagesFetched = null;

    public bool IsInitialized
    {
        get { return isInitialized; }
        protected set { isInitialized = value; }
    }

    public int TotalPages
    {
        get { return totalPages; }
        protected set { totalPages = value; }
    }
    
    public int ItemsPerPage
    {
        get { return itemsPerPage; }
        protected set { itemsPerPage = value; }
    }

    public bool IsFetching
    {
        get { return isFetching; }
        protected set { isFetching = value; }
    }

    #endregion

    #region Interface PagedDataProvider

    public abstract void FetchNextPage(Action<string, List<T>> callback, int itemsPerPage = 20);
    
    public abstract T this[int key] { get; }

    #endregion

    #region Fields
    private bool isInitialized = false;
    private int totalPages = 0;
    private int itemsPerPage;
    private bool isFetching = false;
    #endregion
}
