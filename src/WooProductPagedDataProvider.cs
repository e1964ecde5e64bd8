/*
 * Loads WooProduct search results one page at a time through the WooClient singleton, appending
 * each page to one list that the indexer reads. The search criteria are fixed at construction, and
 * the response handler updates the base-class page state before calling back.
 */
using IO.Swagger.Model;
using System;
using System.Collections.Generic;
using UnityEngine;

public class WooProductPagedDataProvider : AbstractPagedDataProvider<WooProduct>
{
    private List<WooProduct> fetchedProducts;
    private ProductSearchCriteria searchCriteria;

    public WooProductPagedDataProvider(ProductSearchCriteria searchCriteria) {
        this.searchCriteria = searchCriteria;
    }

	/// <summary>
	/// Created on first use, so the indexer and AddRange never see a null list.
	/// </summary>
	private List<WooProduct> FetchedProducts {
		get {
			if (fetchedProducts == null) {
				fetchedProducts = new List<WooProduct>();
			}

			return fetchedProducts;
		}
	}

	#region PagedDataProvider<WooProduct> Implementation

	/// <summary>
	/// Keys run across pages in append order: with 20 per page, key 25 is the sixth item of the
	/// second appended page.
	/// </summary>
	public override WooProduct this[int key] { get { return FetchedProducts[key]; } }

	public override void FetchNextPage(Action<string, List<WooProduct>> callback, int itemsPerPage = 20) {
		if (IsFetching) {
			Debug.LogWarning("WooProductPagedDataProvider:: FetchPage:: Call to fetch while already fetching.");
			callback("busy", new List<WooProduct>());
			return;
		}

		int pageToFetch = NextPageToFetch;

		// Only checked once a response has set TotalPages, so the first request always goes out.
		if (IsInitialized && pageToFetch >= TotalPages) {
			Debug.LogWarning("WooProductPagedDataProvider:: FetchPage:: Call to fetch a page beyond what we have available.");
			callback("unavailable page", new List<WooProduct>());
			return;
		}

		// Captures pageToFetch and itemsPerPage so the response is applied to the page that was
		// requested.
		Action<string, ProductListResult> handleFetchedProducts = (string Error, ProductListResult productListResult) => {
			if (String.IsNullOrWhiteSpace(Error)) {
				TotalPages = productListResult.TotalPages.GetValueOrDefault();
				// Subscribers are cleared after the first successful response, so the event fires
				// only once.
				RetrievedFirstPage?.Invoke();
				RetrievedFirstPage = null;

				IsInitialized = true;

				// Page numbers are compared from zero: with TotalPages 3, pages 0 to 2 are
				// accepted.
				if (pageToFetch < TotalPages) {
					PagesFetched[pageToFetch] = true;
					ItemsPerPage = itemsPerPage;

					FetchedProducts.AddRange(productListResult.Products);

					callback(string.Empty, productListResult.Products);
				} else {
					Debug.LogWarning("WooProductPagedDataProvider:: FetchPage:: We somehow fetched a page beyond what we have available. pageToFetch: " + pageToFetch + ", TotalPages: " + TotalPages );
					callback("impossible", new List<WooProduct>());
				}
			} else if (Error == "token_refresh_failed") {
				// Unlike the other errors, this one passes a null list, so callers must check for
				// null.
				callback(Error, null);
            } else {
				callback("unknown", new List<WooProduct>());
            }
        };

		Singleton<WooClient>.Instance.SearchProducts(handleFetchedProducts, searchCriteria, pageToFetch, itemsPerPage);
	}

	#endregion PagedDataProvider<WooProduct> Implementation

	public event Action RetrievedFirstPage;
}
