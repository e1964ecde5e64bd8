/*
 * Acts as the single client for a remote web API. Each public method builds a WWWForm, stores the
 * caller's callback in a field for that endpoint, and starts that endpoint's lazily created
 * request handler. The handler's completion method later hands back the result or error message
 * and clears the field. Each endpoint tracks only one request, so starting another usually reports
 * "Busy", "User Cancelled" or a null product to the earlier caller and aborts the old request.
 * Login and registration drive a shared Authentication object, whose token most other fetches
 * send, and report outcomes through the static AuthStatusEvent. On Start the client subscribes to
 * token-renewal requests and runs a coroutine that refreshes the profile when a token is already
 * held, then loads the price tiers.
 */
using System.Collections;
using UnityEngine;
using IO.Swagger;
using IO.Swagger.Model;
using System;
using UnityEngine.Events;
using System.Linq;
using Pelnoria.Waitress;

public class WooClient : Singleton<WooClient>
{
    #region Events
    /// <summary>
    /// A concrete, non-generic UnityEvent subclass carrying the status change. AuthStatusEvent
    /// exposes one shared instance of it.
    /// </summary>
    public class AuthStatusChangedEvent : UnityEvent<Authentication.StatusChange>
    {

    }

    /// <summary>
    /// Static, so subscribers hear failures raised through any WooClient. The code in this class
    /// never raises it; OnRequestFailed is the way to do so from elsewhere in the assembly.
    /// </summary>
    public static event System.Action RequestFailed;

    /// <summary>
    /// The null check skips the call when nobody has subscribed, because invoking a null delegate
    /// would throw a NullReferenceException.
    /// </summary>
    internal static void OnRequestFailed()
    {
        if (RequestFailed == null)
            return;

        RequestFailed();
    }
    #endregion //Events

    #region Implementation
    #region Registration Internals
    /// <summary>
    /// Keeps the credentials of the pending registration so OnRegistrationCompleted can log the new
    /// user in with the same username and password. It holds the password as plain text until then.
    /// </summary>
    protected class RegistrationInfo
    {
        public string username;
        public string email;
        public string password;
        public RegistrationInfo(string username, string email, string password)
        {
            this.username = username;
            this.email = email;
            this.password = password;
        }
    }

    /// <summary>
    /// Set by RegisterUser and cleared when a registration is aborted or completes either way; null
    /// while no registration is pending.
    /// </summary>
    RegistrationInfo currentInfo = null;
    #endregion //RegistrationInterals

    /// <summary>
    /// Static and created on first read of AuthStatusEvent, so every listener shares one event
    /// whichever instance it came through.
    /// </summary>
    protected static AuthStatusChangedEvent authStatusEvent = null;
    public static AuthStatusChangedEvent AuthStatusEvent
    {
        get
        {
            if (authStatusEvent == null)
            {
                authStatusEvent = new AuthStatusChangedEvent();
            }
            return authStatusEvent;
        }
    }

    Authentication authenticator = null;
    /// <summary>
    /// Created on first access, so reads through this property never return null. The protected
    /// setter lets a subclass supply its own instance.
    /// </summary>
    public Authentication Authenticator
    {
        get
        {
            if (authenticator == null)
            {
                authenticator = new Authentication();
            }
            return authenticator;
        }
        protected set
        {
            authenticator = value;
        }
    }

    #region Authentication
    #region Login Async

    /// <summary>
    /// The caller of the login in flight; OnLoginCompleted passes the outcome to it.
    /// </summary>
    Action<string> currentLoginCallback = null;
    /// <summary>
    /// Password of the latest attempt, held until the response arrives because the token is handled
    /// in OnLoginCompleted rather than here.
    /// </summary>
    string PasswordAttempt = null;
    /// <summary>
    /// Starts a login, cancelling any login already in flight. Its callback receives an empty
    /// string on success or the server message on failure; the message may be null if the server's
    /// error body carries none.
    /// </summary>
    public void Login(string userNameOrEmail, string password, Action<string> loginCallback)
    {
        // Cancelling first matters: currentLoginCallback is overwritten below, so without this the
        // earlier caller would never hear back.
        if (LoginHandler.IsBusy())
        {
            if (currentLoginCallback != null)
            {
                currentLoginCallback("User Cancelled");
                currentLoginCallback = null;
            }

            LoginHandler.Abort();
            LoginHandler.DiscardResult();
            Debug.LogWarning("Login is busy - aborting current call");
        }

        // Runs before the attempt is sent. Unlike the public Logout, this raises no AuthRemoved
        // event; listeners learn the outcome only from OnLoginCompleted, as AuthSuccess or
        // AuthFailure.
        Authenticator.Logout();
        PasswordAttempt = password;
        currentLoginCallback = loginCallback;

        WWWForm attemptLogin = new WWWForm();
        attemptLogin.AddField("username", userNameOrEmail);
        attemptLogin.AddField("password", password);

        LoginHandler.APIForm = attemptLogin;
        // Fetch gets string.Empty here, where authenticated calls pass Authenticator.Token.
        LoginHandler.Fetch(string.Empty);
    }
    #endregion //LoginAsync

    #region Registration
    /// <summary>
    /// Receives "User Cancelled" if superseded, or the server's message on failure. After a
    /// successful registration it receives the follow-up login's outcome instead, which is an empty
    /// string on success.
    /// </summary>
    Action<string> currentRegistrationCallback = null;
    public void RegisterUser(string username, string email, string password, Action<string> callback)
    {
        if (RegistrationHandler.IsBusy())
        {
            if (currentRegistrationCallback != null)
            {
                currentRegistrationCallback("User Cancelled");
                currentRegistrationCallback = null;
            }

            RegistrationHandler.Abort();
            RegistrationHandler.DiscardResult();
            // The aborted call's credentials are dropped here and replaced below by the new ones.
            currentInfo = null;
            Debug.LogWarning("Aborted registration call, will recall");
        }

        Authenticator.Logout();
        currentRegistrationCallback = callback;

        WWWForm Registration = new WWWForm();
        Registration.AddField("username", username);
        Registration.AddField("email", email);
        Registration.AddField("password", password);
        // Kept until OnRegistrationCompleted, which reuses the username and password to log in.
        currentInfo = new RegistrationInfo(username, email, password);

        RegistrationHandler.APIForm = Registration;
        RegistrationHandler.Fetch(string.Empty);
    }
    #endregion //Registration

    public void Logout()
    {
        // Unlike the Authenticator.Logout calls inside Login and RegisterUser, this public path
        // also tells AuthStatusEvent listeners with AuthRemoved.
        Authenticator.Logout();
        AuthStatusEvent.Invoke(Authentication.StatusChange.AuthRemoved);
    }

    #endregion //Authentication

    #region Content Gathering

    #region Configuration
    Action<string, ConfigurationAPIResult> currentConfigurationRequest = null;
    public void FetchConfiguration(Action<string, ConfigurationAPIResult> callback)
    {
        // The old request is aborted only when a caller is also waiting for it. A busy handler
        // with no callback pending gets Fetch called again without Abort.
        if (ConfigurationHandler.IsBusy() && currentConfigurationRequest != null)
        {
            currentConfigurationRequest("Busy", null);
            currentConfigurationRequest = null;
            ConfigurationHandler.Abort();
            ConfigurationHandler.DiscardResult();
        }

        currentConfigurationRequest = callback;
        // Sent with string.Empty rather than Authenticator.Token, like login, registration and
        // GetProduct.
        ConfigurationHandler.Fetch(string.Empty);
    }
    #endregion //Configuration

    #region PriceTiers
    /// <summary>
    /// Set only by GetPriceTiers, which InitializationChain calls at startup.
    /// </summary>
    Action<string, PriceTiersAPIResult> currentPriceTiersRequest = null;
    #endregion //PriceTiers

    #region Orders
    Action<string, OrderHistoryAPIResult> currentOrderHistoryRequest = null;
    public void FetchOrderHistory(Action<string, OrderHistoryAPIResult> callback)
    {
        if (OrderHistoryHandler.IsBusy() && currentOrderHistoryRequest != null)
        {
            currentOrderHistoryRequest("Busy", null);
            currentOrderHistoryRequest = null;
            OrderHistoryHandler.Abort();
            OrderHistoryHandler.DiscardResult();
        }

        currentOrderHistoryRequest = callback;
        // On success the callback gets an empty string as the error, not null.
        OrderHistoryHandler.Fetch(Authenticator.Token);
    }

    Action<string, SingleOrderAPIResult> currentCancelOrderRequest = null;
    /// <summary>
    /// order must not be null, because its Id and OrderKey are read straight into the form.
    /// </summary>
    public void CancelOrder(WooOrder order, Action<string, SingleOrderAPIResult> callback)
    {
        if (CancelOrderHandler.IsBusy() && currentCancelOrderRequest != null)
        {
            currentCancelOrderRequest("Busy", null);
            currentCancelOrderRequest = null;
            CancelOrderHandler.Abort();
            CancelOrderHandler.DiscardResult();
        }

        currentCancelOrderRequest = callback;

        WWWForm orderCancelForm = new WWWForm();
        // order_id and order_key travel together in the form; the cancel endpoint receives both.
        orderCancelForm.AddField("order_id", order.Id);
        orderCancelForm.AddField("order_key", order.OrderKey);

        CancelOrderHandler.APIForm = orderCancelForm;
        CancelOrderHandler.Fetch(Authenticator.Token);
    }
    #endregion //Orders

    #endregion //ContentGathering

    #region Profile

    #region Get Profile
    Action<string, UserProfileAPIResult> currentGetUserProfileCallback = null;
    /// <summary>
    /// On completion the result is also written to Authenticator.UserProfile on success and cleared
    /// there on failure.
    /// </summary>
    public void FetchUserProfile(Action<string, UserProfileAPIResult> callback)
    {
        if (GetUserProfileHandler.IsBusy() && currentGetUserProfileCallback != null)
        {
            currentGetUserProfileCallback("Busy", null);
            currentGetUserProfileCallback = null;
            GetUserProfileHandler.Abort();
            GetUserProfileHandler.DiscardResult();
        }

        currentGetUserProfileCallback = callback;
        GetUserProfileHandler.Fetch(Authenticator.Token);
    }
    #endregion //Get Profile

    #region Update Profile
    Action<string, UserProfileAPIResult> currentUpdateUserProfileCallback = null;
    public void UpdateUserProfile(Action<string, UserProfileAPIResult> callback, string email = null, string businessType = null, string firstName = null, string lastName = null, 
                                       string company = null, string address1 = null, string address2 = null, string city = null, string state = null, string postcode = null,
                                       string phone = null, string country = null)
    {
        // Aborts whenever the handler is busy, even with no callback pending, unlike
        // FetchConfiguration and FetchUserProfile.
        if (UpdateUserProfileHandler.IsBusy())
        {
            if (currentUpdateUserProfileCallback != null)
            {
                currentUpdateUserProfileCallback("Busy", null);
                currentUpdateUserProfileCallback = null;
            }

            UpdateUserProfileHandler.Abort();
            UpdateUserProfileHandler.DiscardResult();
        }
        currentUpdateUserProfileCallback = callback;

        // Only arguments that are not null become form fields, so a call passing just email sends
        // that one field. An empty string is not null and is sent as an empty value. With every
        // optional argument left null, the form carries no fields at all.
        WWWForm updateProfileForm = new WWWForm();
        if (email != null)
        {
            updateProfileForm.AddField("email", email);
        }

        if (businessType != null)
        {
            updateProfileForm.AddField("businessType", businessType);
        }

        if (firstName != null)
        {
            updateProfileForm.AddField("firstName", firstName);
        }

        if (lastName != null)
        {
            updateProfileForm.AddField("lastName", lastName);
        }

        if (company != null)
        {
            updateProfileForm.AddField("company", company);
        }

        if (address1 != null)
        {
            updateProfileForm.AddField("address1", address1);
        }

        if (address2 != null)
        {
            updateProfileForm.AddField("address2", address2);
        }

        if (city != null)
        {
            updateProfileForm.AddField("city", city);
        }

        if (state != null)
        {
            updateProfileForm.AddField("state", state);
        }

        if (postcode != null)
        {
            updateProfileForm.AddField("postcode", postcode);
        }

        if (phone != null)
        {
            updateProfileForm.AddField("phone", phone);
        }

        if (country != null)
        {
            updateProfileForm.AddField("country", country);
        }

        UpdateUserProfileHandler.APIForm = updateProfileForm;
        UpdateUserProfileHandler.Fetch(Authenticator.Token);
    }
    #endregion //Update Profile

    #region ChangePassword

    Action<string, UserProfileAPIResult> currentChangePasswordCallback = null;
    public void ChangePassword(string currentPassword, string pass1, string pass2, Action<string, UserProfileAPIResult> callback)
    {
        if (ChangePasswordHandler.IsBusy())
        {
            if (currentChangePasswordCallback != null)
            {
                currentChangePasswordCallback("Busy", null);
                currentChangePasswordCallback = null;
            }

            ChangePasswordHandler.Abort();
            ChangePasswordHandler.DiscardResult();
        }

        currentChangePasswordCallback = callback;
        WWWForm changePassForm = new WWWForm();
        // Each value is added only when not null. pass1 and pass2 are forwarded as given; this
        // method does not compare them.
        if (currentPassword != null)
        {
            changePassForm.AddField("password", currentPassword);
        }

        if (pass1 != null)
        {
            changePassForm.AddField("pass1", pass1);
        }

        if (pass2 != null)
        {
            changePassForm.AddField("pass2", pass2);
        }

        ChangePasswordHandler.APIForm = changePassForm;
        ChangePasswordHandler.Fetch(Authenticator.Token);
    }
    #endregion //ChangePassword
    #endregion //Profile
    #endregion //Implementation

    #region Search
    Action<string, ProductListResult> currentSearchProductsCallback = null;
    /// <summary>
    /// page defaults to 0 and numPerPage to 20. Both are always sent, so with no criteria the form
    /// carries only page=0 and num_per_page=20.
    /// </summary>
    public void SearchProducts(Action<string, ProductListResult> callback, ProductSearchCriteria searchCriteria = null, int page = 0, int numPerPage = 20)
    {
        if (ProductSearchHandler.IsBusy() && currentSearchProductsCallback != null)
        {
            currentSearchProductsCallback("Busy", null);
            currentSearchProductsCallback = null;
            ProductSearchHandler.Abort();
            ProductSearchHandler.DiscardResult();
        }

        currentSearchProductsCallback = callback;
        WWWForm searchProductsForm = new WWWForm();
        searchProductsForm.AddField("page", page);
        searchProductsForm.AddField("num_per_page", numPerPage);
        if (searchCriteria != null)
        {
            // The criteria object writes its own fields into the same form, after page and
            // num_per_page.
            searchCriteria.AddFormFields(searchProductsForm);
        }

        ProductSearchHandler.APIForm = searchProductsForm;
        ProductSearchHandler.Fetch(Authenticator.Token);
    }
    #endregion //Search

    #region Related Products
    Action<string, RelatedProductsResult> currentRelatedProductsCallback = null;
    public void FetchRelatedProducts(Action<string, RelatedProductsResult> callback, string productId)
    {
        if (RelatedProductsHandler.IsBusy() && currentRelatedProductsCallback != null)
        {
            currentRelatedProductsCallback("Busy", null);
            currentRelatedProductsCallback = null;
            RelatedProductsHandler.Abort();
            RelatedProductsHandler.DiscardResult();
        }

        currentRelatedProductsCallback = callback;
        WWWForm fetchRelatedProducts = new WWWForm();
        // The single product_id field identifies the product whose related sets are requested.
        fetchRelatedProducts.AddField("product_id", productId);

        RelatedProductsHandler.APIForm = fetchRelatedProducts;
        RelatedProductsHandler.Fetch(Authenticator.Token);
    }
    #endregion //Related Products

    #region Get Product
    Action<ProductResult> currentProductCallback = null;
    /// <summary>
    /// The callback has no error argument: null means either the request failed or a later
    /// GetProduct call superseded it.
    /// </summary>
    public void GetProduct(string Id, Action<ProductResult> callback)
    {
        if (GetProductHandler.IsBusy() && currentProductCallback != null)
        {
            // A superseded caller receives null here, the same value a failed request produces.
            currentProductCallback(null);
            currentProductCallback = null;
            GetProductHandler.Abort();
            GetProductHandler.DiscardResult();
        }

        currentProductCallback = callback;
        WWWForm productForm = new WWWForm();
        productForm.AddField("product_id", Id);

        GetProductHandler.APIForm = productForm;
        GetProductHandler.Fetch(string.Empty);
    }
    #endregion //Get Product

    #region Bid My Project
    Action<string, BidMyProjectAPIResult> currentBidMyProjectCallback = null;
    public void SubmitBidMyProject(string projectInfo, Action<string, BidMyProjectAPIResult> callback)
    {
        if (BidMyProjectHandler.IsBusy())
        {
            if (currentBidMyProjectCallback != null)
            {
                currentBidMyProjectCallback("Busy", null);
                currentBidMyProjectCallback = null;
            }

            BidMyProjectHandler.Abort();
            BidMyProjectHandler.DiscardResult();
        }

        currentBidMyProjectCallback = callback;

        WWWForm bidMyProjectForm = new WWWForm();
        // A null projectInfo leaves the form empty, but the request is still sent.
        if (projectInfo != null)
            bidMyProjectForm.AddField("bid_message", projectInfo);
        
        BidMyProjectHandler.APIForm = bidMyProjectForm;
        BidMyProjectHandler.Fetch(Authenticator.Token);
    }
    #endregion //Bid My Project

    #region Handlers
    /// <summary>
    /// On success the callback gets a null error. On failure it gets the server's message, or null
    /// if the error body has none, so a null error alone does not prove success. The else branch
    /// also runs for a successful response no caller is waiting for; it then only logs and
    /// discards.
    /// </summary>
    private void OnBidProjectComplete(bool result, BaseAPIRequestHandler<BidMyProjectAPIResult> handler)
    {
        if (result && currentBidMyProjectCallback != null)
        {
            currentBidMyProjectCallback(null, handler.Result);
            currentBidMyProjectCallback = null;    
        }
        else
        {
            if (handler.ErrorResult != null)
            {
                Debug.Log("Got an error result " + handler.ErrorResult.Message);
            }

            if (currentBidMyProjectCallback != null)
            {
                currentBidMyProjectCallback(handler.ErrorResult?.Message, null);
                currentBidMyProjectCallback = null;
            }
            handler.DiscardResult();
        }
    }

    void OnLoginCompleted(bool result, BaseAPIRequestHandler<TokenAuthResult> handler)
    {
        // Stays string.Empty on success. On failure it becomes the server's message, which may be
        // null.
        string ErrorResult = string.Empty;
        if (result) //we got a whole token, do what we need to
        {
            Debug.Log("Got a success result " + handler.Result.UserName);
            // PasswordAttempt is kept along with the token so that token renewal in this run can
            // log in again without asking the user.
            Authenticator.OnLoginTokenSuccess(handler.Result.Token, handler.Result.UserName, PasswordAttempt);
            handler.DiscardResult();
            // OnLoginTokenSuccess has already run by this point, so it comes before both the
            // AuthSuccess listeners and the caller's callback.
            AuthStatusEvent.Invoke(Authentication.StatusChange.AuthSuccess);
        }
        else //Token didn't match! uh oh
        {
            Debug.Log("Got an error result " + handler.ErrorResult?.ToString());
            ErrorResult = handler.ErrorResult?.Message;
            handler.DiscardResult();
            // The failed result is discarded before listeners hear AuthFailure and before the
            // caller receives the message.
            AuthStatusEvent.Invoke(Authentication.StatusChange.AuthFailure);
        }

        if (currentLoginCallback == null)
            return;

        currentLoginCallback(ErrorResult);
    }

    /// <summary>
    /// A successful registration is not an authentication by itself: it chains straight into Login
    /// with the stored credentials.
    /// </summary>
    void OnRegistrationCompleted(bool result, BaseAPIRequestHandler<UserRegistrationResult> handler)
    {
        string ErrorResult = string.Empty;
        if (result)
        {
            Debug.Log("Got a success result for registration " + handler.Result.ToString());
            var temp = currentRegistrationCallback; //Login will possibly dump this, so back it up
            currentRegistrationCallback = null;
            handler.DiscardResult();
            // Registration success raises no auth event of its own; the follow-up Login raises
            // AuthSuccess or AuthFailure and hands its outcome to the original registration
            // callback. currentInfo must still be set here, so it is cleared only after Login has
            // read it.
            Login(currentInfo.username, currentInfo.password, temp);
            currentInfo = null;
        }
        else
        {
            Debug.Log("Got an error result " + handler.ErrorResult?.ToString());
            ErrorResult = handler.ErrorResult?.Message;
            currentInfo = null;
            // A failed registration is reported to listeners as AuthFailure, the same as a failed
            // login.
            AuthStatusEvent.Invoke(Authentication.StatusChange.AuthFailure);
            handler.DiscardResult();
            if (currentRegistrationCallback != null)
            {
                currentRegistrationCallback(ErrorResult);
                currentRegistrationCallback = null;
            }
        }

    }

    /// <summary>
    /// Success passes a null error, and failure passes the server's message or null, so only the
    /// result tells them apart.
    /// </summary>
    void OnProductSearchComplete(bool result, BaseAPIRequestHandler<ProductListResult> handler)
    {
        if (result)
        {
            currentSearchProductsCallback(null, handler.Result);
            currentSearchProductsCallback = null;
        }
        else
        {
            if (handler.ErrorResult != null)
            {
                Debug.Log("Got an error result " + handler.ErrorResult.Message);
            }

            if (currentSearchProductsCallback != null)
            {
                currentSearchProductsCallback(handler.ErrorResult?.Message, null);
                currentSearchProductsCallback = null;
            }
            handler.DiscardResult();
        }
    }

    void OnRelatedProductsComplete(bool result, BaseAPIRequestHandler<RelatedProductsResult> handler)
    {
        string ErrorMessage = string.Empty;
        if (result)
        {
            // Success passes string.Empty as the error here, where the search handler passes null.
            currentRelatedProductsCallback(ErrorMessage, handler.Result);
            currentRelatedProductsCallback = null;
        }
        else
        {
            Debug.Log("Got an error result " + handler.ErrorResult?.ToString());
            ErrorMessage = handler.ErrorResult?.Message;
            handler.DiscardResult();
            if (currentRelatedProductsCallback != null)
            {
                currentRelatedProductsCallback(ErrorMessage, null);
                currentRelatedProductsCallback = null;
            }
        }
    }

    /// <summary>
    /// The callback sees only the product, or null for a failed request.
    /// </summary>
    void OnGetProductComplete(bool result, BaseAPIRequestHandler<ProductResult> handler)
    {
        string ErrorMessage = string.Empty;
        if (result)
        {
            currentProductCallback(handler.Result);
            currentProductCallback = null;
        }
        else
        {
            Debug.Log("Got an error result " + handler.ErrorResult?.ToString());
            ErrorMessage = handler.ErrorResult?.Message;
            handler.DiscardResult();
            if (currentProductCallback != null)
            {
                currentProductCallback(null);
                currentProductCallback = null;
            }
        }
    }

    /// <summary>
    /// Success passes string.Empty and the fetched configuration; failure passes the server's
    /// message, possibly null, and no result.
    /// </summary>
    void OnConfigurationComplete(bool result, BaseAPIRequestHandler<ConfigurationAPIResult> handler)
    {
        string ErrorMesage = string.Empty;
        if (result)
        {
            currentConfigurationRequest(ErrorMesage, handler.Result);
            currentConfigurationRequest = null;
        }
        else
        {
            Debug.Log("Got an error result for filters" + handler.ErrorResult?.ToString());
            ErrorMesage = handler.ErrorResult?.Message;
            handler.DiscardResult();
            if (currentConfigurationRequest != null)
            {
                currentConfigurationRequest(ErrorMesage, null);
                currentConfigurationRequest = null;
            }
        }
    }

    /// <summary>
    /// The only caller is the InitializationChain lambda, which keeps the result only when it is
    /// not null.
    /// </summary>
    void OnPriceTiersComplete(bool result, BaseAPIRequestHandler<PriceTiersAPIResult> handler)
    {
        string errorMessage = string.Empty;
        if (result)
        {
            currentPriceTiersRequest(errorMessage, handler.Result);
            currentPriceTiersRequest = null;
        }
        else
        {
            Debug.Log("Got an error result for price tiers" + handler.ErrorResult?.ToString());
            errorMessage = handler.ErrorResult?.Message;
            handler.DiscardResult();
            if (currentPriceTiersRequest != null)
            {
                currentPriceTiersRequest(errorMessage, null);
                currentPriceTiersRequest = null;
            }
        }
    }

    /// <summary>
    /// Follows the configuration pattern: string.Empty with the result on success, the message and
    /// null on failure.
    /// </summary>
    private void OnOrderHistoryComplete(bool result, BaseAPIRequestHandler<OrderHistoryAPIResult> handler)
    {
        string ErrorResult = string.Empty;
        if (result)
        {
            currentOrderHistoryRequest(ErrorResult, handler.Result);
            currentOrderHistoryRequest = null;
        }
        else
        {
            Debug.Log("Got an error result for order history" + handler.ErrorResult?.ToString());
            ErrorResult = handler.ErrorResult?.Message;
            handler.DiscardResult();

            if (currentOrderHistoryRequest != null)
            {
                currentOrderHistoryRequest(ErrorResult, null);
                currentOrderHistoryRequest = null;
            }
        }
    }

    /// <summary>
    /// Same pattern as order history, for the single order returned by the cancel endpoint.
    /// </summary>
    private void OnCancelOrderComplete(bool result, BaseAPIRequestHandler<SingleOrderAPIResult> handler)
    {
        string ErrorResult = string.Empty;
        if (result)
        {
            currentCancelOrderRequest(ErrorResult, handler.Result);
            currentCancelOrderRequest = null;
        }
        else
        {
            Debug.Log("Got an error result for cancel order: " + handler.ErrorResult?.ToString());
            ErrorResult = handler.ErrorResult?.Message;
            handler.DiscardResult();

            if (currentCancelOrderRequest != null)
            {
                currentCancelOrderRequest(ErrorResult, null);
                currentCancelOrderRequest = null;
            }
        }
    }

    /// <summary>
    /// Success stores the fetched profile on Authenticator before calling back. Failure sets it to
    /// null, so after a failed refresh Authenticator holds no profile at all.
    /// </summary>
    private void OnGetUserProfileCompleted(bool result, BaseAPIRequestHandler<UserProfileAPIResult> handler)
    {
        if (result)
        {
            Debug.Log("Got a success result for get user profile " + handler.Result.ToString());
            Authenticator.UserProfile = handler.Result.UserProfile;

            if (currentGetUserProfileCallback == null)
                return;

            currentGetUserProfileCallback(null, handler.Result);
        }
        else
        {
            Debug.Log("Got an error result " + handler.ErrorResult?.ToString());
            if (currentGetUserProfileCallback != null)
            {
                currentGetUserProfileCallback(handler.ErrorResult?.Message, null);
            }

            Authenticator.UserProfile = null;
            handler.DiscardResult();
        }
        // Both branches end here except the early return, where the field is already null.
        currentGetUserProfileCallback = null;
    }

    /// <summary>
    /// On failure, unlike a failed profile fetch, Authenticator.UserProfile keeps its previous
    /// value.
    /// </summary>
    private void OnUpdateUserProfileCompleted(bool result, BaseAPIRequestHandler<UserProfileAPIResult> handler)
    {
        if (result)
        {
            Debug.Log("Got a success result for update user profile " + handler.Result.ToString());
            Authenticator.UserProfile = handler.Result.UserProfile;

            if (currentUpdateUserProfileCallback == null)
                return;

            currentUpdateUserProfileCallback(null, handler.Result);
        }
        else
        {
            if (handler.ErrorResult != null)
            {
                Debug.Log("Got an error result " + handler.ErrorResult.ToString());
            }

            if (currentUpdateUserProfileCallback != null)
            {
                currentUpdateUserProfileCallback(handler.ErrorResult?.Message, null);
            }

            handler.DiscardResult();
        }
        currentUpdateUserProfileCallback = null;
    }

    /// <summary>
    /// The returned profile replaces Authenticator.UserProfile on success. Nothing here updates the
    /// password the Authenticator received at login, which token renewal reuses.
    /// </summary>
    void OnChangePasswordCompleted(bool result, BaseAPIRequestHandler<UserProfileAPIResult> handler)
    {
        if (result)
        {
            Debug.Log("Got a success result for change password " + handler.Result.ToString());
            Authenticator.UserProfile = handler.Result.UserProfile;

            if (currentChangePasswordCallback == null)
                return;

            currentChangePasswordCallback(null, handler.Result);
        }
        else
        {
            if (handler.ErrorResult != null)
            {
                Debug.Log("Got an error result " + handler.ErrorResult.ToString());
            }

            if (currentChangePasswordCallback != null)
            {
                currentChangePasswordCallback(handler.ErrorResult?.Message, null);
            }

            handler.DiscardResult();
        }
        currentChangePasswordCallback = null;
    }
    #endregion //Handlers

    #region Start
    /// <summary>
    /// Null until the startup fetch succeeds, then held in ascending MaximumDistance order. Being
    /// static, it can be read without the instance.
    /// </summary>
    public static System.Collections.Generic.List<PriceTier> PriceTiers = null;
    private void Start()
    {
        // Subscribes to a static event on BaseAPIRequestHandler; this is the only path in this
        // class into token renewal.
        BaseAPIRequestHandler.NewTokenRequired += BaseAPIRequestHandler_NewTokenRequired;

        StartCoroutine(InitializationChain());
    }

    /// <summary>
    /// Runs the startup requests one after another, each waiting on its own Done flag before the
    /// next starts.
    /// </summary>
    IEnumerator InitializationChain()
    {
        bool Done = false;
        // With a token already held, the profile is refreshed first. Its error is ignored because
        // the lambda only marks completion, and a failure leaves Authenticator.UserProfile null.
        if (Authenticator.IsAuthenticated) //We still have a token, update the profile
        {
            Done = false;
            FetchUserProfile((string Error, UserProfileAPIResult Result) =>
            {
                Done = true;

            });

            yield return this.WaitForCondition(() => Done);
        }

        Done = false;
        GetPriceTiers((string Error, PriceTiersAPIResult Result) =>
        {
            // A failure whose error body has no message comes with a null error too, so only a
            // result means success.
            if (Result != null)
            {
                // Example: tiers with MaximumDistance values of 50, 10 and 25 are stored in the
                // order 10, 25, 50. OrderBy is stable, so tiers with equal distances keep the
                // server's order.
                PriceTiers = Result.Tiers.OrderBy(X => X.MaximumDistance).ToList();
            }
            Done = true;
        });

        yield return this.WaitForCondition(() => Done);
    }

    private void BaseAPIRequestHandler_NewTokenRequired(Action<string> Done)
    {
        // Renewal logs in again with the username and password kept from the last successful
        // login in this run. Login first logs the Authenticator out and cancels any login already
        // in flight, whose caller then receives "User Cancelled".
        Login(authenticator.UserName, authenticator.Password, (string Error) => {
            // An empty or whitespace error counts as success and hands back the new token; any
            // other error hands back string.Empty as the token.
            if (string.IsNullOrWhiteSpace(Error))
            {
                Done(authenticator.Token);
            }
            else
            {
                Done(string.Empty);
            }
        });
    }
    #endregion //Start

    /// <summary>
    /// Private, and unlike FetchConfiguration it aborts a busy request even with no callback
    /// waiting. Its request sends Authenticator.Token.
    /// </summary>
    private void GetPriceTiers(Action<string, PriceTiersAPIResult> callback)
    {
        if (PriceTiersHandler.IsBusy())
        {
            if (currentPriceTiersRequest != null)
            {
                currentPriceTiersRequest("Busy", null);
                currentPriceTiersRequest = null;
            }
            PriceTiersHandler.Abort();
            PriceTiersHandler.DiscardResult();
        }

        currentPriceTiersRequest = callback;
        PriceTiersHandler.Fetch(Authenticator.Token);
    }
    #region Handler Lazy Loaders
    /// <summary>
    /// Each endpoint handler is created on first use with this component, its relative path, an
    /// empty dictionary and its completion method, then reused for every later request on that
    /// endpoint. This reuse is why each endpoint can track only one request and callback at a time.
    /// </summary>
    BaseAPIRequestHandler<ConfigurationAPIResult> ConfigurationHandler
    {
        get
        {
            if (configurationHandler == null)
            {
                configurationHandler = new BaseAPIRequestHandler<ConfigurationAPIResult>(this, "v1/configuration", new System.Collections.Generic.Dictionary<string, string>(), OnConfigurationComplete);
            }
            return configurationHandler;
        }
    }
    BaseAPIRequestHandler<ConfigurationAPIResult> configurationHandler = null;

    BaseAPIRequestHandler<PriceTiersAPIResult> PriceTiersHandler
    {
        get
        {
            if (priceTiersHandler == null)
            {
                priceTiersHandler = new BaseAPIRequestHandler<PriceTiersAPIResult>(this, "gc_shipping/v2/tiers", new System.Collections.Generic.Dictionary<string, string>(), OnPriceTiersComplete);
            }
            return priceTiersHandler;
        }
    }
    BaseAPIRequestHandler<PriceTiersAPIResult> priceTiersHandler = null;
    #region Orders
    BaseAPIRequestHandler<OrderHistoryAPIResult> OrderHistoryHandler
    {
        get
        {
            if (orderHistoryHandler == null)
            {
                orderHistoryHandler = new BaseAPIRequestHandler<OrderHistoryAPIResult>(this, "gc_orders/v2/list", new System.Collections.Generic.Dictionary<string, string>(), OnOrderHistoryComplete);
            }
            return orderHistoryHandler;
        }
    }
    BaseAPIRequestHandler<OrderHistoryAPIResult> orderHistoryHandler = null;

    BaseAPIRequestHandler<SingleOrderAPIResult> CancelOrderHandler
    {
        get
        {
            if (cancelOrderHandler == null)
            {
                cancelOrderHandler = new BaseAPIRequestHandler<SingleOrderAPIResult>(this, "gc_orders/v2/cancel", new System.Collections.Generic.Dictionary<string, string>(), OnCancelOrderComplete);
            }
            return cancelOrderHandler;
        }
    }
    BaseAPIRequestHandler<SingleOrderAPIResult> cancelOrderHandler = null;
    #endregion //Orders
    #region Profile
    BaseAPIRequestHandler<UserProfileAPIResult> GetUserProfileHandler
    {
        get
        {
            if (getUserProfileHandler == null)
            {
                getUserProfileHandler = new BaseAPIRequestHandler<UserProfileAPIResult>(this, "v1/profile", new System.Collections.Generic.Dictionary<string, string>(), OnGetUserProfileCompleted);
            }
            return getUserProfileHandler;
        }
    }
    BaseAPIRequestHandler<UserProfileAPIResult> getUserProfileHandler = null;

    BaseAPIRequestHandler<UserProfileAPIResult> UpdateUserProfileHandler
    {
        get
        {
            if (updateUserProfileHandler == null)
            {
                updateUserProfileHandler = new BaseAPIRequestHandler<UserProfileAPIResult>(this, "v1/update_profile", new System.Collections.Generic.Dictionary<string, string>(), OnUpdateUserProfileCompleted);
            }
            return updateUserProfileHandler;
        }
    }
    BaseAPIRequestHandler<UserProfileAPIResult> updateUserProfileHandler = null;

    BaseAPIRequestHandler<UserProfileAPIResult> ChangePasswordHandler
    {
        get
        {
            if (changePasswordHandler == null)
            {
                changePasswordHandler = new BaseAPIRequestHandler<UserProfileAPIResult>(this, "v1/change_password", new System.Collections.Generic.Dictionary<string, string>(), OnChangePasswordCompleted);
            }
            return changePasswordHandler;
        }
    }
    BaseAPIRequestHandler<UserProfileAPIResult> changePasswordHandler = null;
    #endregion //Profile


    /// <summary>
    /// Backing fields for the properties below; each stays null until its property is first read.
    /// </summary>
    BaseAPIRequestHandler<TokenAuthResult> loginHandler = null;

    BaseAPIRequestHandler<UserRegistrationResult> registrationHandler = null;

    BaseAPIRequestHandler<ProductListResult> productSearchHandler = null;
    BaseAPIRequestHandler<RelatedProductsResult> relatedProductsHandler = null;

    BaseAPIRequestHandler<ProductResult> _GetProductHandler;
    BaseAPIRequestHandler<ProductResult> GetProductHandler
    {
        get
        {
            if (_GetProductHandler == null)
            {
                // GetProduct sends this handler string.Empty as its token, so product lookup does
                // not use the logged-in session.
                _GetProductHandler = new BaseAPIRequestHandler<ProductResult>(this, "product_offers/v2/by_id", new System.Collections.Generic.Dictionary<string, string>(), OnGetProductComplete);
            }
            return _GetProductHandler;
        }
    }

    BaseAPIRequestHandler<ProductListResult> ProductSearchHandler
    {
        get
        {
            if (productSearchHandler == null)
            {
                productSearchHandler = new BaseAPIRequestHandler<ProductListResult>(this, "product_offers/v2/search", new System.Collections.Generic.Dictionary<string, string>(), OnProductSearchComplete);
            }
            return productSearchHandler;
        }
    }

    BaseAPIRequestHandler<RelatedProductsResult> RelatedProductsHandler
    {
        get
        {
            if (relatedProductsHandler == null)
            {
                relatedProductsHandler = new BaseAPIRequestHandler<RelatedProductsResult>(this, "product_offers/v2/related_sets", new System.Collections.Generic.Dictionary<string, string>(), OnRelatedProductsComplete);
            }
            return relatedProductsHandler;
        }
    }

    BaseAPIRequestHandler<TokenAuthResult> LoginHandler
    {
        get
        {
            if (loginHandler == null)
            {
                // The completion method bound here, OnLoginCompleted, serves both user logins and
                // the re-login during token renewal.
                loginHandler = new BaseAPIRequestHandler<TokenAuthResult>(this, "jwt-auth/v1/token", new System.Collections.Generic.Dictionary<string, string>(), OnLoginCompleted);
            }
            return loginHandler;
        }
    }

    BaseAPIRequestHandler<UserRegistrationResult> RegistrationHandler
    {
        get
        {
            if (registrationHandler == null)
            {
                // On success its completion method calls Login, so one registration uses both this
                // handler and LoginHandler in turn.
                registrationHandler = new BaseAPIRequestHandler<UserRegistrationResult>(this, "v1/register", new System.Collections.Generic.Dictionary<string, string>(), OnRegistrationCompleted);
            }
            return registrationHandler;
        }
    }
    BaseAPIRequestHandler<BidMyProjectAPIResult> bidMyProjectHandler = null;
    BaseAPIRequestHandler<BidMyProjectAPIResult> BidMyProjectHandler
    {
        get
        {
            if (bidMyProjectHandler == null)
            {
                // Created like the others; OnBidProjectComplete also receives successful responses
                // that no caller is waiting for.
                bidMyProjectHandler = new BaseAPIRequestHandler<BidMyProjectAPIResult>(this, "v1/bid-my-project", new System.Collections.Generic.Dictionary<string, string>(), OnBidProjectComplete);
            }
            return bidMyProjectHandler;
        }
    }
    #endregion //HandlerLazyLoaders
}
