/*
 * Serves an in-memory list as if it arrived page by page. The constructor cuts the list into
 * pages, and each fetch appends one page to the data the indexer can reach.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SimulatedPagedDataProvider<T> : AbstractPagedDataProvider<T>
{
    private List<T> AllData;
    private List<List<T>> Pages;


    public SimulatedPagedDataProvider(List<T> data, int numPages):base()
    {
        // Page size is rounded up and the last page takes what remains. For example, 10 items over
        // 3 pages gives 4 per page, so the pages hold 4, 4 and 2.
        this.ItemsPerPage = Mathf.CeilToInt((float)data.Count / numPages);
        this.TotalPages = numPages;
        Pages = new List<List<T>>(numPages);
        for (int i=0; i < numPages; i++)
        {
            Pages.Add(new List<T>(ItemsPerPage));
            
            if(i == numPages-1)
            { //account for extra stuff in last one
                Pages[i].AddRange(data.GetRange(i * ItemsPerPage, data.Count - ItemsPerPage * (numPages - 1)));
            }
            else
                Pages[i].AddRange(data.GetRange(i * ItemsPerPage, ItemsPerPage));
        }


        AllData = new List<T>();

    }


    public override T this[int key]
    {
        get
        {
            // Only indexes of items already fetched resolve. A higher index logs a warning and
            // returns default(T).
            if (key >= AllData.Count)
            {
                Debug.LogWarning(">>> SimulatedPagedDataProvider[]: request for data index out of range.");
                return default(T);
                
            }
            return AllData[key];
        }
    }

    public override void FetchNextPage(Action<string, List<T>> callback, int itemsPerPage)
    {
        if (HasMorePages)
        {


            int idx = NextPageToFetch;
            // AllData grows in fetch order, so indexer positions follow the sequence of fetched
            // pages.
            AllData.AddRange(Pages[idx]);
            PagesFetched[idx] = true;
            IsInitialized = true;
            callback(string.Empty,Pages[idx]);
        }
        else
            callback("unknown", new List<T>());
    }
}
