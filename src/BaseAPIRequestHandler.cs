using System;
using System.Collections;
using System.Collections.Generic;
using IO.Swagger.Model;
using UnityEngine;
using UnityEngine.Networking;

using Newtonsoft.Json;

/// <summary>
/// Non-generic base so every typed handler shares one token-renewal event, whatever its result
/// type.
/// </summary>
public abstract class BaseAPIRequestHandler {
    public const string TokenRefreshFailedError = "token_refresh_failed";

    internal static event Action<Action<string>> NewTokenRequired;

    /// <summary>
    /// Returns false when nobody listens, so the caller falls through and reports the invalid-token
    /// error right away instead of waiting for a callback.
    /// </summary>
    protected static bool OnNewTokenRequired(Action<string> Done) {
        if (NewTokenRequired != null) {
            NewTokenRequired.Invoke(Done);
            return true;
        } else {
            return false;
        }
    }
}

public class BaseAPIRequestHandler<T> : BaseAPIRequestHandler where T : APIResult {
    protected string apiPath;
    protected Dictionary<string, string> apiParams;
    protected WWWForm apiForm;
    protected T apiResult;
    protected WPErrorResult errorResult;
    protected Action<bool, BaseAPIRequestHandler<T>> responseHandler;
    protected MonoBehaviour requestRunner;
    protected UnityWebRequest activeRequest;
    protected bool busy;
    private bool SecondTryForNewToken;
    protected string authToken = string.Empty;


    public BaseAPIRequestHandler(MonoBehaviour requestRunner, string apiPath, Dictionary<string, string> apiParams, Action<bool, BaseAPIRequestHandler<T>> responseHandler) {
        this.requestRunner = requestRunner;
        this.apiPath = apiPath;
        this.apiParams = apiParams;

        SetResponseHandler(responseHandler);
    }

    /// <summary>
    /// Copies only the runner, path and params; the form, response handler, token and results start
    /// empty, so the caller must set a handler before fetching.
    /// </summary>
    public BaseAPIRequestHandler(BaseAPIRequestHandler<T> original) {
        this.requestRunner = original.requestRunner;
        this.apiPath = original.apiPath;
        this.apiParams = original.apiParams;
    }

    public string ApiPath {
        get { return apiPath; }
    }
    public WWWForm APIForm {
        get { return apiForm; }
        set { apiForm = value; }
    }
    public T Result {
        get { return apiResult; }
    }
    public WPErrorResult ErrorResult {
        get { return errorResult; }
    }

    public bool IsBusy() {
        return busy;
    }

    /// <summary>
    /// Ignored while busy, so a second call during a request neither restarts it nor replaces the
    /// token.
    /// </summary>
    public void Fetch(string authToken) {
        if (!busy) {
            this.authToken = authToken;
            busy = true;
            requestRunner.StartCoroutine(FetchFromServer());
        }
    }

    /// <summary>
    /// Only acts on a request still in flight; once it is done, busy is cleared by HandleResult
    /// instead.
    /// </summary>
    public void Abort() {
        if (activeRequest != null && !activeRequest.isDone) {
            activeRequest.Abort();
            activeRequest.Dispose();
            activeRequest = null;

            busy = false;
            this.authToken = string.Empty;
        }
    }

    /// <summary>
    /// Discard the data we got in result. This is useful when the result has some big data in it and we know that we don't need it.
    /// </summary>
    public void DiscardResult() {
        this.apiResult = null;
        this.errorResult = null;
    }

    protected bool ResultOK() {
        return(Result != null);
    }

    public void SetResponseHandler(Action<bool, BaseAPIRequestHandler<T>> responseHandler) {
        this.responseHandler = responseHandler;
    }

    /// <summary>
    /// Also re-entered by the token-renewal callback, so it must clear the previous request and
    /// result itself.
    /// </summary>
    private IEnumerator FetchFromServer() {
        apiResult = null;
        if (activeRequest != null) {
            activeRequest.Abort();
            activeRequest.Dispose();
            activeRequest = null;
        }
        // A form takes priority over apiParams, making the request a POST.
        if (APIForm != null) {
            activeRequest = GenieAPIUtils.ApiPostRequest(apiPath, APIForm);
        } else if (apiParams == null) {
            activeRequest = GenieAPIUtils.ApiRequest(apiPath);
        } else {
            activeRequest = GenieAPIUtils.ApiRequest(apiPath, apiParams);
        }

        if (!string.IsNullOrEmpty(authToken)) {
            activeRequest.SetRequestHeader("Authorization", "Bearer " + authToken);
        }

        var sentRequest = activeRequest;
        yield return activeRequest.SendWebRequest();

        // An aborted fetch ends here: its request was cleared or replaced by a newer fetch.
        if (activeRequest != sentRequest) {
            yield break;
        }

        //Lets try to deserialize the result first and see if we have a valid result. Regardless of the network error value.
        string textFromServer = activeRequest.downloadHandler == null ? string.Empty : activeRequest.downloadHandler.text;
        Debug.Log("Url:" + activeRequest.url + " result: " + textFromServer);

        try {
            // Parsed as an error block first even on HTTP errors, because the token-expiry code
            // arrives in the body. An empty or null body has no block and lands in the catch.
            errorResult = (WPErrorResult)JsonConvert.DeserializeObject(textFromServer, typeof(WPErrorResult)) ?? throw new Exception("Empty body");

            // HTTP 403 is let through so its body can carry the invalid-token code; a body without
            // a Data block throws here and lands in the catch.
            if (activeRequest.isNetworkError || (activeRequest.isHttpError && errorResult.Data.Status != 403)) {
                WooClient.OnRequestFailed();
                throw new Exception("Network error: " + activeRequest.error);
            }
        } catch (Exception ex) {
            Debug.Log(">>>> Exception w/out error block when retrieving from: " + activeRequest.url + "(" + typeof(T).ToString() + ") from server: " + ex.ToString() + "). Full text from server: " + activeRequest.downloadHandler.text + ". Response code: " + activeRequest.responseCode);
            errorResult = new WPErrorResult("Missing Error Block", "Network error", -1);
        }




        // The flag limits renewal to one retry per fetch; a second invalid-token reply goes
        // straight to HandleResult.
        if (errorResult.Code == "jwt_auth_invalid_token" && !SecondTryForNewToken) {
            try {
                // Cleared before asking, so an empty or whitespace reply from the listener is seen
                // as a failed renewal.
                authToken = string.Empty;
                if (OnNewTokenRequired(delegate (string NewToken) {
                    authToken = NewToken;
                    if (string.IsNullOrWhiteSpace(authToken)) { // Old token invalid and new one wasn't obtained. Handle it as error.
                        HandleResult(textFromServer);
                    } else { // Old token invalid but new one was obtained. Try to fetch again.
                        SecondTryForNewToken = true;
                        requestRunner.StartCoroutine(FetchFromServer());
                    }
                })) {
                    // Token was invalid and call to get new token was sent. Return and wait for callback.
                    yield break;
                }
            } catch {
                // Resets the retry flag so a later fetch may renew again after the listener
                // throws.
                SecondTryForNewToken = false;
                throw;
            }
        }

        HandleResult(textFromServer);
    }


    private void HandleResult(string textFromServer) {
        // Every finished fetch resets the flag, so the next call gets its own single retry.
        SecondTryForNewToken = false;

        // Reached only when the token is still rejected after renewal or no new token was
        // obtained; it is reported under its own code so callers do not try to renew again.
        if (errorResult.Code == "jwt_auth_invalid_token") {
            busy = false;
            activeRequest.Dispose();
            activeRequest = null;

            errorResult = new WPErrorResult(TokenRefreshFailedError, TokenRefreshFailedError, -1); //Just an arbitrary error, not "token expired" one though.

            if (responseHandler != null) {
                responseHandler(false, this);
            }
            return;
        }

        // The typed result is parsed only when the body has no Data block or a Status of zero or
        // less; an error body with a positive status leaves the result null.
        if (errorResult != null && (errorResult.Data == null || (errorResult.Data.Status != null && errorResult.Data.Status.Value <= 0))) {
            try {
                apiResult = (T)JsonConvert.DeserializeObject(textFromServer, typeof(T));

            } catch (Exception e) {
                Debug.LogWarning("Failed to deserialize response from. This might be ok... " + activeRequest.url + "(" + typeof(T).ToString() + ") from server: " + e.ToString() + "). Full text from server: " + activeRequest.downloadHandler.text);
            }
        }

        // Success means a typed result was parsed, whatever the HTTP status.
        bool res = (apiResult != null);

        busy = false;
        if (activeRequest != null)
            activeRequest.Dispose();
        activeRequest = null;

        if (responseHandler != null) {
            responseHandler(res, this);
        }
    }
}
