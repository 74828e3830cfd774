/*
 * Wraps Facebook access for the game in one class: login and logout, app-request invites, random
 * friend downloads, a profile picture cache, permission tracking, analytics events and a polled
 * friends leaderboard that is kept in step with the local best score. Graph requests for the
 * profile, permissions, friends, pictures and scores go through FBAutoRetryRequestor instances
 * held in a shared list. Each requestor is removed from the list once it reports Done or Canceled,
 * and all of them are cancelled on logout. The LoggedIn and LoggedOut events tie the features
 * together: the constructor's Init methods subscribe handlers that load the user and permissions
 * on login and clear caches, saved friend IDs, scores and pending requests on logout. Loading the
 * user raises LoggedInUserLoaded, which starts score polling, and unloading stops it, while
 * PlayerPrefs keeps the excluded friend IDs and the login-reminder flag across sessions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuaneLio.Common.App;
using QuaneLio.Common.BL.API.SocialFacebook;
using QuaneLio.Common.ML.API.SocialFacebook;
using QuaneLio.Common.ML.Impl.SocialFacebook;
using QuaneLio.Common.Score.API;
using QuaneLio.Common.Utils;
using QuaneLio.Common.Vendor.JSON;
using UnityEngine;
using Facebook;
using IError = QuaneLio.Common.ML.API.SocialFacebook.IError;

namespace QuaneLio.Common.BL.Impl.SocialFacebook
{
    /// <summary>
    /// A single instance serves all eight manager interfaces, so every feature shares the same
    /// events, login state, requestor list and score state.
    /// </summary>
    public sealed class FacebookManager : 
        IAppRequestManager, 
        IFacebookManager, 
        IFriendsManager, 
        ILoggedInUserManager, 
        ILoginManager, 
        ILoginRememberManager, 
        IProfilePictureManager,
        IScoresManager
    {
        #region Constants
        /// <summary>
        /// PlayerPrefs key holding a JSON array of friend IDs already persisted, which later
        /// random-friend queries exclude.
        /// </summary>
        private const string fBDownloadedFriendsIDsValueKey = "FB.DownloadedFriendsIDs";
        /// <summary>
        /// FQL template: {0} is the comma-separated list of single-quoted IDs to exclude and {1} is
        /// the row limit; with IDs 1 and 2 and limit 5 the tail reads NOT (uid IN ('1','2')) ORDER
        /// BY rand() LIMIT 5.
        /// </summary>
        private const string downloadRandomFriendsPathAndQueryStringsFormat =
            "/fql?q=SELECT+uid,+first_name+FROM+user+WHERE+uid+IN+(SELECT+uid2+FROM+friend+WHERE+uid1+=+me())+AND+NOT+(uid+IN+({0}))+ORDER+BY+rand()+LIMIT+{1}";
        /// <summary>
        /// Asks only for id and first_name; the callback reads first_name from the response but
        /// takes the ID from FB.UserId.
        /// </summary>
        private const string meAPIAndQueryStrings = "/me?fields=id,first_name";
        /// <summary>
        /// PlayerPrefs key whose presence alone records that the login reminder was shown; its
        /// stored value is never read back.
        /// </summary>
        private const string fBLoginReminderShownValueKey = "FB.LoginReminderShown";
        private const string BasicInfoPermission = "basic_info";
        private const string PublicProfilePermission = "public_profile";
        private const string UserFriendsPermission = "user_friends";
        /// <summary>
        /// This is the only name HasWritePermissions checks; GetPermissionsList requests it
        /// together with basic_info and user_friends.
        /// </summary>
        private const string PublishActionsPermission = "publish_actions";
        /// <summary>
        /// Graph path whose response is parsed into grantedPermissions on every login and on
        /// UpdatePermissions.
        /// </summary>
        private const string permissionsAPI = "/me/permissions";
        /// <summary>
        /// Passed to Util.GetPictureURL as both width and height.
        /// </summary>
        private const int ProfilePictureSizeInPixels = 128;
        /// <summary>
        /// Caps the user.limit of the scores query and the number of raw entries converted from
        /// each response; UpdateOrAddLocalScore keeps a full list at this size.
        /// </summary>
        public const int MaxScoresEntries = 20;
        /// <summary>
        /// RequestScores waits this long after sending each scores request before checking whether
        /// to send the next.
        /// </summary>
        private const int pollingIntervalInSeconds = 120;
        #endregion
        
        //Customized App Request message events
        public event PlayersInvitedHandler PlayersInvited;
        
        //Friends events
        public event FriendsDownloadedHandler FriendsDownloaded;

        //Logged In User events
        public event LoggedInUserLoaded LoggedInUserLoaded;
        public event LoggedInUserUnloaded LoggedInUserUnloaded;

        //Login - logout events
        public event LoggedInHandler LoggedIn;
        /// <summary>
        /// Raised only after the logout call returns without throwing; several handlers inside this
        /// class use it to reset per-session state.
        /// </summary>
        public event LoggedOutHandler LoggedOut;

        //Profile Pictures events
        public event ProfilePictureAddedHandler ProfilePictureAdded;
        
        //Scores events
        public event ScoresUpdatedHandler ScoresUpdated;

        #region Common data
        /// <summary>
        /// The Init calls only subscribe handlers and read PlayerPrefs, and CallFBInit comes last,
        /// so whenever OnInitComplete raises LoggedIn the internal handlers are already attached.
        /// The call order also fixes the LoggedOut order: pending requestors are cancelled, the
        /// picture cache cleared, the write-permission flag and granted list reset and friend IDs
        /// cleared, then HandleLoggedOut runs, since it subscribes later when a user loads.
        /// </summary>
        public FacebookManager(IScoreManager scoreManager)
        {
            // Rejected up front because InitScores subscribes to this manager's BestScoreUpdated
            // event and SyncScores calls SetNewScore on it.
            if (scoreManager == null) throw new ArgumentNullException("scoreManager");
            
            this.scoreManager = scoreManager;
            InitRequestorQueue();
            InitLoginRemember();
            InitLoggedInUser();
            InitProfilePictures();
            InitScores();
            InitPermissions();
            InitFriends();
            CallFBInit();
        }
        #endregion

        #region Customized App Request
        /// <summary>
        /// Converts the players to users, sends the request and reports through success whether the
        /// invite counted as done. A null playersToInvite means no fixed recipients; null
        /// exclusions mean none.
        /// </summary>
        public void InvitePlayers(string title, string message, IEnumerable<IInvitablePlayer> playersToInvite = null,
            IEnumerable<IPlayer> playersToExclude = null, Action<bool> success = null, Action error = null)
        {
            List<IUser> usersToInvite = null;
            List<IUser> usersToExclude = null;

            if (playersToInvite != null)
            {
                // Each player is cast to IUser, so a player object that does not implement IUser
                // makes building the list throw before any request is sent.
                usersToInvite = new List<IUser>(
                    playersToInvite.Select(player => (IUser)player)
                );
            }

            if (playersToExclude != null)
            {
                usersToExclude = new List<IUser>(
                    playersToExclude.Select(player => (IUser)player)
                );
            }
            
            // PlayersInvited fires only when the invite counts as successful, but success always
            // receives the flag. For example, inviting A and B when only A's ID comes back gives
            // false and raises no event.
            Action<IList<string>> successCallback = invitedUsersIDs =>
            {
                bool wereFriendsInvited = WereFriendsInvited(usersToInvite, invitedUsersIDs);
                if (wereFriendsInvited && PlayersInvited != null) PlayersInvited(invitedUsersIDs);
                if (success != null) success(wereFriendsInvited);
            };

            InviteFriends(title, message, usersToInvite, usersToExclude, successCallback, error);
        }

        private void InviteFriends(string title, string message, IList<IUser> friendsToInvite,
            IList<IUser> friendsToExclude, Action<IList<string>> success, Action error)
        {
            // Without a logged-in session, error runs and no request is attempted.
            if (!FB.IsLoggedIn)
            {
                if (error != null) error();
                return;
            }

            // Null lists stay null here, so an absent invite or exclusion list is passed on as
            // null rather than as an empty array.
            var to = MakeFriendsIDsList(friendsToInvite);
            var exclusions = MakeFriendsIDsList(friendsToExclude);
            if (title == null) title = string.Empty;

            // Only exceptions thrown while starting the request are caught here; failures reported
            // later arrive through the result callback in SendRequest.
            try
            {
                SendRequest(title, message, success, error, to, exclusions);
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
                if (error != null) error();
            }
        }

        private void SendRequest(string title, string message, Action<IList<string>> success, Action error,
            string[] friendsToInviteList, string[] friendsToExcludeList)
        {
            FB.AppRequest(message, friendsToInviteList, (List<object>)null, friendsToExcludeList, null, string.Empty, 
                title, result =>
                {
                    // Any non-null result.Error counts as failure, and the returned text is not
                    // parsed.
                    if (result.Error != null)
                    {
                        if (error != null) error();
                        return;
                    }
                    
                    // The parsed IDs are what WereFriendsInvited counts to decide success.
                    var invitedUsersIDs = Util.DeserializeJSONAppRequestResult(result.Text);
                    if (success != null) success(invitedUsersIDs);
                }
            );
        }

        private string[] MakeFriendsIDsList(IEnumerable<IUser> friends)
        {
            // Null in, null out, so callers can still tell a missing list from an empty one.
            if (friends == null) return null;
            return friends.
                Select(friend => friend.ID).
                ToArray();
        }
        
        /// <summary>
        /// With a fixed invite list, every one of its IDs must be returned; without one, any
        /// returned ID is enough.
        /// </summary>
        private bool WereFriendsInvited(IList<IUser> friends, IList<string> invitedUsersIDs)
        {
            return friends != null ? 
                WereSpecifiedFriendsInvited(friends, invitedUsersIDs) : 
                WasAtLeastOneFriendInvited(invitedUsersIDs);
        }

        private bool WereSpecifiedFriendsInvited(IList<IUser> friends, ICollection<string> invitedUsersIDs)
        {
            // Stops at the first missing ID; an empty invite list returns true without checking
            // anything.
            foreach (var friend in friends)
            {
                if (!invitedUsersIDs.Contains(friend.ID))
                {
                    return false;
                }
            }
            return true;
        }

        private bool WasAtLeastOneFriendInvited(IEnumerable<string> invitedUsersIDs)
        {
            return invitedUsersIDs.Count() > 0;
        }
        #endregion
        
        #region Friends
        /// <summary>
        /// In-memory copy of the persisted exclusion list; assign it through DownloadedFriendsIDs
        /// so that PlayerPrefs is written as well.
        /// </summary>
        private IList<string> _downloadedFriendsIDs;
        /// <summary>
        /// Starts true and is set false only when a download returns nobody while nothing was
        /// excluded; no code here sets it back to true.
        /// </summary>
        private bool remoteFriendsAvailable = true;
        
        private void InitFriends()
        {
            // Loads IDs saved in an earlier session, so exclusions survive restarts until a logout
            // clears them.
            _downloadedFriendsIDs = GetDownloadedFriendsIDs();
            LoggedOut += ClearDownloadedFriendsIDs;
        }

        private IList<string> GetDownloadedFriendsIDs()
        {
            if (PlayerPrefs.HasKey(fBDownloadedFriendsIDsValueKey))
            {
                return MakeDownloadedFriendsIDsList(PlayerPrefs.GetString(fBDownloadedFriendsIDsValueKey));
            }
            return new List<string>();
        }

        private IList<string> MakeDownloadedFriendsIDsList(string serializedFriendsIDs)
        {
            // The stored string must decode to an ArrayList whose elements are strings; any other
            // element type fails the cast in the foreach.
            var arrayList = (System.Collections.ArrayList)JSON.JsonDecode(serializedFriendsIDs);
            IList<string> list = new List<string>();
            foreach (string element in arrayList)
            {
                list.Add(element);
            }
            return list;
        }

        /// <summary>
        /// A PlayerPrefs failure is logged and reported as false; the setter has already replaced
        /// the in-memory list, so memory and storage can differ until the next successful write.
        /// </summary>
        private bool TrySetDownloadedFriendsIDs(IList<string> downloadedFriendsIDs)
        {
            try
            {
                SetDownloadedFriendsIDs(downloadedFriendsIDs);
                return true;
            }
            catch (PlayerPrefsException exception)
            {
                Debug.Log(exception.Message);
                Debug.Log(exception.StackTrace);
                return false;
            }
        }

        private void SetDownloadedFriendsIDs(IList<string> downloadedFriendsIDs)
        {
            // The ArrayList copy has the shape MakeDownloadedFriendsIDsList expects when reading
            // it back.
            var serializedFriendsIDs = JSON.JsonEncode(MakeDownloadedFriendsIDsArrayList(downloadedFriendsIDs));
            PlayerPrefs.SetString(fBDownloadedFriendsIDsValueKey, serializedFriendsIDs);
        }

        private System.Collections.ArrayList MakeDownloadedFriendsIDsArrayList(IList<string> downloadedFriendsIDs)
        {
            var arrayList = new System.Collections.ArrayList(downloadedFriendsIDs.Count);
            foreach (var element in downloadedFriendsIDs)
            {
                arrayList.Add(element);
            }
            return arrayList;
        }

        /// <summary>
        /// Once the key is deleted, GetDownloadedFriendsIDs returns a new empty list, and assigning
        /// it through the property writes an empty JSON array back under the same key.
        /// </summary>
        private void ClearDownloadedFriendsIDs()
        {
            PlayerPrefs.DeleteKey(fBDownloadedFriendsIDsValueKey);
            DownloadedFriendsIDs = GetDownloadedFriendsIDs();
        }

        /// <summary>
        /// The exclusion list is captured at this moment; results arrive through FriendsDownloaded,
        /// not as a return value.
        /// </summary>
        public void DownloadRandomFriends(int limit)
        {
            PerformRequestor(MakeRandomFriendsRequestor(limit, DownloadedFriendsIDs));
        }

        private FBAutoRetryRequestor MakeRandomFriendsRequestor(int limit, IList<string> downloadedFriendsIDs)
        {
            return new FBAutoRetryRequestor(
                MakeAPIPathAndQueryString(limit, downloadedFriendsIDs),
                HttpMethod.GET,
                result =>
                {
                    var deserializedFriends = Util.DeserializeJSONRandomFriends(result.Text);
                    // Each friend's ID is read from the uid field of the FQL rows.
                    var friends = UserFactory.MakeUsers("uid", deserializedFriends, this);
                    OnFriendsDownloaded(friends, limit);
                },
                null,
                true
            );
        }
        
        private string MakeAPIPathAndQueryString(int limit, IEnumerable<string> downloadedFriendsIDs)
        {
            // Quotes each ID and joins them with commas, so IDs 10 and 20 become '10','20'.
            var quotedDownloadedFriendsIDs = string.Join(
                ",",
                downloadedFriendsIDs.
                    Select(id => string.Format("'{0}'", id)).
                    ToArray()
            );
            
            return  string.Format(downloadRandomFriendsPathAndQueryStringsFormat, quotedDownloadedFriendsIDs, limit);
        }

        /// <summary>
        /// Three outcomes: no friends and no exclusions marks remote friends unavailable and still
        /// raises FriendsDownloaded with the empty list; no friends but some exclusions means every
        /// friend was already shown, so the exclusions are dropped and the same limit is requested
        /// again without raising the event; otherwise the event carries the new friends.
        /// </summary>
        private void OnFriendsDownloaded(List<IUser> friends, int usedLimit)
        {
            if (!friends.Any() && !DownloadedFriendsIDs.Any())
            {
                remoteFriendsAvailable = false;
            }

            if (!friends.Any() && DownloadedFriendsIDs.Any())
            {
                // Clearing comes first, so the repeated request is built with no exclusions and a
                // second empty answer falls into the first branch instead of repeating.
                ClearDownloadedFriendsIDs();
                DownloadRandomFriends(usedLimit);
                return;
            }
            
            if (FriendsDownloaded != null)
            {
                FriendsDownloaded(friends);
            }
        }

        /// <summary>
        /// Friends are excluded from later downloads only after being passed here; for example,
        /// stored IDs [1] plus friends 1 and 2 save [1,2] with no duplicate.
        /// </summary>
        public void PersistDownloadedFriends(IList<IUser> friends)
        {
            // Works on a copy so that assigning through the setter replaces both the field and the
            // stored value in one step.
            var updatedDownloadedFriendsIDs = new List<string>(DownloadedFriendsIDs);
            foreach (var friend in friends)
            {
                if (!updatedDownloadedFriendsIDs.Contains(friend.ID))
                {
                    updatedDownloadedFriendsIDs.Add(friend.ID);
                }
            }
            DownloadedFriendsIDs = updatedDownloadedFriendsIDs;
        }

        public bool AreRemoteFriendsAvailable
        {
            get { return remoteFriendsAvailable; }
        }

        private IList<string> DownloadedFriendsIDs
        {
            get { return _downloadedFriendsIDs; }
            set
            {
                _downloadedFriendsIDs = value;
                TrySetDownloadedFriendsIDs(value);
            }
        }
        #endregion

        #region Facebook Analytics
        /// <summary>
        /// Returns false if init has not completed or if logging throws; the exception is logged
        /// and not rethrown.
        /// </summary>
        public bool TryLogEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            return TryLogFacebookEvent(logEvent, valueToSum, parameters);
        }
        
        private bool TryLogFacebookEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            try
            {
                if (IsInitialized)
                {
                    FB.AppEvents.LogEvent(logEvent, valueToSum, parameters);
                    return true;
                }
            }
            catch (Exception exception)
            {
                ExceptionLogger.Log(exception);
            }
            return false;
        }
        #endregion
        
        #region Logged In User
        /// <summary>
        /// Null until a /me profile response has been handled after login, and null again after
        /// logout.
        /// </summary>
        private LoggedInUser loggedInUser;
        /// <summary>
        /// Kept so LoggedInUserState can report the most recent profile request; each login
        /// replaces it.
        /// </summary>
        private FBAutoRetryRequestor loggedInUserProfileRequestor;

        private void InitLoggedInUser()
        {
            LoggedIn += HandleLoggedIn;
            // Picture events for any user arrive here, so both the logged-in user and their loaded
            // friends pick up pictures as they download.
            ProfilePictureAdded += HandleLoggedInUserAndFriendsProfilePicture;
        }

        private void HandleLoggedIn()
        {
            LoadLoggedInUser();
        }

        private void LoadLoggedInUser()
        {
            RequestLoggedInUserProfile();
        }

        private void RequestLoggedInUserProfile()
        {
            loggedInUserProfileRequestor = new FBAutoRetryRequestor(
                meAPIAndQueryStrings,
                HttpMethod.GET,
                LoggedInUserProfileCallback,
                null,
                true
            );
            
            PerformRequestor(loggedInUserProfileRequestor);
        }

        /// <summary>
        /// The picture request starts before the user is built; if the picture is already cached,
        /// TryGetProfilePicture supplies it now, otherwise the user starts with a null picture that
        /// the ProfilePictureAdded handler fills in later.
        /// </summary>
        private void LoggedInUserProfileCallback(FBResult result)
        {
            RequestLoggedInUserPicture();
            
            var deserializedProfile = Util.DeserializeJSONProfile(result.Text);

            var id = FB.UserId;
            var firstName = deserializedProfile["first_name"];
            var profilePicture = TryGetProfilePicture(id);
            var baseUser = UserFactory.MakeUser(id, firstName, profilePicture);
            var user = LoggedInUserFactory.MakeLoggedInUser(baseUser, null);

            SetCurrentLoggedInUser(user);
        }

        /// <summary>
        /// The comparison is by reference, and the casts to object bypass any == overload. The
        /// event runs before the field is assigned, so during LoggedInUserLoaded handlers get the
        /// new user as an argument while the LoggedInUser property still returns the previous
        /// value.
        /// </summary>
        private void SetCurrentLoggedInUser(LoggedInUser user)
        {
            if (user == null) throw new ArgumentNullException("user");
            if ((object)loggedInUser != (object)user) OnLoggedInUserLoaded(user);
            loggedInUser = user;
        }

        /// <summary>
        /// HandleLoggedOut removes both of these subscriptions, so each load is paired with one
        /// logout.
        /// </summary>
        private void OnLoggedInUserLoaded(ILoggedInUser user)
        {
            LoggedOut += HandleLoggedOut;
            FriendsDownloaded += HandleFriendsDownloaded;
            
            if (LoggedInUserLoaded != null) LoggedInUserLoaded(user);
        }

        private void HandleFriendsDownloaded(IList<IUser> friends)
        {
            // Replaces the whole friend list with the latest download instead of appending to it.
            if (loggedInUser != null) loggedInUser.Friends = friends;
        }

        private void RequestLoggedInUserPicture()
        {
            RequestProfilePicture(FB.UserId);
        }

        /// <summary>
        /// The logged-in user's own picture and a friend's picture are checked separately; the
        /// friend loop stops at the first matching ID.
        /// </summary>
        private void HandleLoggedInUserAndFriendsProfilePicture(string userID, Texture picture)
        {
            if (FB.UserId == userID)
            {
                SetCurrentLoggedInUserPicture(picture);
            }

            if (loggedInUser == null) return;

            foreach (var user in loggedInUser.Friends)
            {
                if (user.ID == userID)
                {
                    user.Picture = picture;
                    break;
                }
            }
        }
        
        private void SetCurrentLoggedInUserPicture(Texture picture)
        {
            if (loggedInUser == null) return;
            loggedInUser.Picture = picture;
        }

        /// <summary>
        /// Unsubscribes first, then raises LoggedInUserUnloaded while the user is still set, and
        /// only then clears the field, so unload handlers can still read LoggedInUser.
        /// </summary>
        private void HandleLoggedOut()
        {
            LoggedOut -= HandleLoggedOut;
            FriendsDownloaded -= HandleFriendsDownloaded;
            OnLoggedInUserUnloaded(loggedInUser);
            ReleaseCurrentLoggedInUser();
        }

        private void OnLoggedInUserUnloaded(ILoggedInUser user)
        {
            if (LoggedInUserUnloaded != null) LoggedInUserUnloaded(user);
        }

        private void ReleaseCurrentLoggedInUser()
        {
            loggedInUser = null;
        }

        public ILoggedInUser LoggedInUser
        {
            get { return loggedInUser; }
        }

        /// <summary>
        /// None until the first profile request is created; after that it follows that requestor's
        /// state, even after it finishes and leaves the list.
        /// </summary>
        public FBRequestorState LoggedInUserState
        {
            get { return loggedInUserProfileRequestor == null ? FBRequestorState.None : loggedInUserProfileRequestor.State; }
        }
        #endregion
        
        #region Login - Logout
        /// <summary>
        /// Callbacks for the latest login call; Login and RequestPermissions both overwrite them,
        /// and LoginCallback clears them after use.
        /// </summary>
        private Action onLoginSuccessAction;
        private Action onLoginErrorAction;
        
        /// <summary>
        /// Only the latest pair is kept, so a second Login before the first completes replaces the
        /// first caller's callbacks.
        /// </summary>
        public void Login(Action success, Action error)
        {
            onLoginSuccessAction = success;
            onLoginErrorAction = error;
            CallFBLogin();
        }
        
        public void Logout()
        {
            CallFBLogout();
        }
        
        /// <summary>
        /// If IsLoggedIn is already true when init finishes, LoggedIn is raised without a Login
        /// call, which loads the user and permissions as after a fresh login; the stored login
        /// callbacks are not run.
        /// </summary>
        private void OnLoginInitComplete()
        {
            if (IsLoggedIn) OnLoggedIn();
        }

        private void CallFBLogin(string permissions = null)
        {
            // A null or empty argument asks for the full default set, so a plain Login requests
            // read and publish permissions together.
            if (string.IsNullOrEmpty(permissions)) permissions = GetPermissionsList();
            try
            {
                FB.Login(permissions, LoginCallback);
            }
            catch (Exception exception)
            {
                // An exception here goes straight to the stored error callback; this path does not
                // clear the stored callbacks.
                ExceptionLogger.Log(exception);
                HandleLoginError();
            }
        }

        /// <summary>
        /// A result without an error still counts as failure if IsLoggedIn is false afterwards.
        /// Both callbacks are cleared whatever the outcome, so each runs at most once.
        /// </summary>
        private void LoginCallback(FBResult result)
        {
            if (result.Error != null)
            {
                HandleLoginError();
            }
            else if (!FB.IsLoggedIn)
            {
                HandleLoginError();
            }
            else
            {
                HandleLoginSuccess();
            }
            
            onLoginSuccessAction = null;
            onLoginErrorAction = null;
        }

        private void HandleLoginError()
        {
            if (onLoginErrorAction != null) onLoginErrorAction();
        }

        /// <summary>
        /// The caller's success runs before LoggedIn is raised, so it runs before the profile and
        /// permissions requests start.
        /// </summary>
        private void HandleLoginSuccess()
        {
            if (onLoginSuccessAction != null) onLoginSuccessAction();
            OnLoggedIn();
        }

        private void OnLoggedIn()
        {
            if (LoggedIn != null) LoggedIn();
        }

        /// <summary>
        /// If the logout call throws, the exception is logged, LoggedOut is not raised and the
        /// per-session state stays as it is.
        /// </summary>
        private void CallFBLogout()
        {
            try
            {
                FB.Logout();
                HandleLogout();
            }
            catch (Exception exception)
            {
                ExceptionLogger.Log(exception);
            }
        }

        private void HandleLogout()
        {
            OnLoggedOut();
        }

        private void OnLoggedOut()
        {
            if (LoggedOut != null) LoggedOut();
        }

        public bool IsLoggedIn
        {
            get { return FB.IsLoggedIn; }
        }

        public string UserID
        {
            get { return FB.UserId; }
        }
        #endregion
        
        #region Login - Remember
        /// <summary>
        /// Cached value of the PlayerPrefs flag; the setter writes through.
        /// </summary>
        private bool _loginReminderShown;

        private void InitLoginRemember()
        {
            _loginReminderShown = WasLoginReminderShown();
        }
        
        private bool WasLoginReminderShown()
        {
            return PlayerPrefs.HasKey(fBLoginReminderShownValueKey);
        }

        /// <summary>
        /// A failed write is logged and returns false, while the in-memory value keeps the new
        /// setting.
        /// </summary>
        private bool TrySetLoginReminderShown(bool shown)
        {
            try
            {
                SetLoginReminderShown(shown);
                return true;
            }
            catch (PlayerPrefsException exception)
            {
                Debug.Log(exception.Message);
                Debug.Log(exception.StackTrace);
                return false;
            }
        }

        private void SetLoginReminderShown(bool shown)
        {
            if (shown)
            {
                PlayerPrefs.SetString(fBLoginReminderShownValueKey, string.Empty);
            }
            else
            {
                PlayerPrefs.DeleteKey(fBLoginReminderShownValueKey);
            }
        }
        
        public bool LoginReminderShown
        {
            get { return _loginReminderShown; }
            set
            {
                _loginReminderShown = value;
                TrySetLoginReminderShown(value);
            }
        }
        #endregion
        
        #region Permissions
        /// <summary>
        /// Set once a write-permission login has been attempted, which allows one such prompt per
        /// session; a logout resets it.
        /// </summary>
        private bool writePermissionsAsked;
        /// <summary>
        /// Null until the /me/permissions response arrives and again after logout;
        /// HasWritePermissions treats null as no write access.
        /// </summary>
        private IList<string> grantedPermissions;
        
        private void InitPermissions()
        {
            // Every LoggedIn refreshes the list, including the one raised after a write-permission
            // login succeeds.
            LoggedIn += RequestPermissions;
            LoggedOut += ResetWritePermissionsAskedFlag;
            LoggedOut += ClearGrantedPermissions;
        }

        private void RequestPermissions()
        {
            FBAutoRetryRequestor requestor = new FBAutoRetryRequestor(permissionsAPI, HttpMethod.GET, result =>
            {
                grantedPermissions = Util.DeserializeJSONPermissions(result.Text);
            }, null, true);

            PerformRequestor(requestor);
        }

        /// <summary>
        /// Three cases: if write access is already granted, success runs at once; if a request was
        /// already made this session, the hint is logged and error runs; otherwise a login with the
        /// full permission list starts, and its callbacks decide the outcome.
        /// </summary>
        private void TryRequestWritePermissions(Action success, Action error)
        {
            if (HasWritePermissions)
            {
                if (success != null) success();
                return;
            }

            if (!ShouldRequestWritePermissions())
            {
                Debug.Log("Max write permissions redirects reached. \nThe user may need to update its permission inside its Facebook account. \nOr ask for a new permission redirect inside some application settings menu.");
                if (error != null) error();
                return;
            }

            RequestWritePermissions(success, error);
        }

        private void RequestWritePermissions(Action success, Action error)
        {
            var permissions = GetPermissionsList();
            try
            {
                // The flag is set before the call, so a request that throws or is denied still
                // uses up the one attempt.
                writePermissionsAsked = true;
                RequestPermissions(success, error, permissions);
            }
            catch (Exception exception)
            {
                ExceptionLogger.Log(exception);
                if (error != null) error();
            }
        }

        /// <summary>
        /// Reuses the login path: the grant and deny actions take the place of the login callbacks,
        /// so LoginCallback runs them, and on success it raises LoggedIn again, which fetches
        /// permissions and the profile once more.
        /// </summary>
        private void RequestPermissions(Action onPermissionsGranted, Action onPermissionsDenied, string permissions)
        {
            onLoginSuccessAction = onPermissionsGranted;
            onLoginErrorAction = onPermissionsDenied;
            CallFBLogin(permissions);
        }

        private bool ShouldRequestWritePermissions()
        {
            return !writePermissionsAsked;
        }

        private string GetPermissionsList()
        {
            // Yields basic_info,user_friends,publish_actions.
            return string.Format("{0},{1},{2}", BasicInfoPermission, UserFriendsPermission, PublishActionsPermission);
        }

        private void ResetWritePermissionsAskedFlag()
        {
            writePermissionsAsked = false;
        }

        private void ClearGrantedPermissions()
        {
            grantedPermissions = null;
        }

        /// <summary>
        /// Sends a new /me/permissions request; grantedPermissions changes only when its response
        /// arrives.
        /// </summary>
        public void UpdatePermissions()
        {
            RequestPermissions();
        }

        /// <summary>
        /// Any logged-in session counts as read access; no permission name is checked.
        /// </summary>
        public bool HasReadPermissions
        {
            get { return FB.IsLoggedIn; }
        }
        
        public bool HasWritePermissions
        {
            get { return grantedPermissions != null && grantedPermissions.Contains(PublishActionsPermission); }
        }
        #endregion
        
        #region Profile Pictures
        /// <summary>
        /// Keyed by user ID and cleared on logout, so the next session downloads pictures again.
        /// </summary>
        private Dictionary<string, Texture> _profilePicturesCache = new Dictionary<string, Texture>();

        private void InitProfilePictures()
        {
            LoggedOut += ClearProfilePicturesCache;
        }
        
        /// <summary>
        /// A user whose picture is cached returns at once without raising ProfilePictureAdded
        /// again.
        /// </summary>
        public void RequestProfilePicture(string userID)
        {
            if (userID == null) throw new ArgumentNullException("userID");
            if (profilePicturesCache.ContainsKey(userID)) return;

            var requestor =
                new FBAutoRetryRequestor(
                    Util.GetPictureURL(userID, ProfilePictureSizeInPixels, ProfilePictureSizeInPixels),
                    HttpMethod.GET,
                    result =>
                    {
                        CacheProfilePicture(userID, result);
                        OnProfilePictureAdded(userID, result.Texture);
                    },
                    null,
                    false
                );

            PerformRequestor(requestor);
        }

        /// <summary>
        /// Removing before adding replaces an existing entry instead of letting Dictionary.Add
        /// throw on a duplicate key.
        /// </summary>
        private void CacheProfilePicture(string userID, FBResult result)
        {
            if (profilePicturesCache.ContainsKey(userID))
            {
                profilePicturesCache.Remove(userID);
            }
            profilePicturesCache.Add(userID, result.Texture);
        }
        
        private void OnProfilePictureAdded(string userID, Texture profilePicture)
        {
            if (ProfilePictureAdded != null) ProfilePictureAdded(userID, profilePicture);
        }

        private void ClearProfilePicturesCache()
        {
            profilePicturesCache.Clear();
        }

        /// <summary>
        /// A missing entry throws ProfilePictureNotFoundException, which TryGetProfilePicture turns
        /// into null; a null userID throws ArgumentNullException, which it does not catch.
        /// </summary>
        private Texture GetProfilePicture(string userID)
        {
            if (userID == null) throw new ArgumentNullException("userID");
            if (!profilePicturesCache.ContainsKey(userID)) throw new ProfilePictureNotFoundException();
            return profilePicturesCache[userID];
        }

        public Texture TryGetProfilePicture(string userID)
        {
            try
            {
                return GetProfilePicture(userID);
            }
            catch (ProfilePictureNotFoundException)
            {
                return null;
            }
        }

        private Dictionary<string, Texture> profilePicturesCache
        {
            get { return _profilePicturesCache; }
        }
        #endregion

        #region Requestor queue
        /// <summary>
        /// Holds each requestor from its start until it reports Canceled or Done; nothing waits in
        /// it, since each is performed as soon as it is added.
        /// </summary>
        private readonly IList<FBAutoRetryRequestor> requestorQueue = new List<FBAutoRetryRequestor>();

        private void InitRequestorQueue()
        {
            LoggedOut += CancelAllPendingRequestors;
        }

        private void CancelAllPendingRequestors()
        {
            // Loops over a copy so that removals by HandleRequestorStateChanged during a cancel
            // cannot change the list being iterated.
            foreach (var requestor in new List<FBAutoRetryRequestor>(requestorQueue))
            {
                requestor.CancelRequest();
            }
        }

        private void PerformRequestor(FBAutoRetryRequestor requestor)
        {
            // The same instance is not started twice while it is held; separate instances with
            // identical requests are both started.
            if (requestorQueue.Contains(requestor)) return;

            _AddRequestor(requestor);
        }

        /// <summary>
        /// Subscribes before starting, so a state change reported during PerformRequest itself is
        /// still handled.
        /// </summary>
        private void _AddRequestor(FBAutoRetryRequestor requestor)
        {
            requestor.StateChanged += HandleRequestorStateChanged;
            requestorQueue.Add(requestor);
            requestor.PerformRequest();
        }

        private void _RemoveRequestor(FBAutoRetryRequestor requestor)
        {
            requestor.StateChanged -= HandleRequestorStateChanged;
            requestorQueue.Remove(requestor);
        }
        
        /// <summary>
        /// An Error state triggers HandleRequestorError but leaves the requestor in the list; it is
        /// removed only on Canceled or Done.
        /// </summary>
        private void HandleRequestorStateChanged(FBAutoRetryRequestor requestor, FBRequestorState fromState, FBRequestorState toState)
        {
            if (toState == FBRequestorState.Error && requestor.IsErrorHandlingEnabled)
            {
                HandleRequestorError(requestor.Error);
            }
            
            if (toState == FBRequestorState.Canceled || toState == FBRequestorState.Done) _RemoveRequestor(requestor);
        }

        /// <summary>
        /// A subcode from 458 through 467 inclusive, or a code from 400 up to but not including
        /// 500, logs the user out, which also cancels every pending requestor and clears session
        /// state. For example, subcode 460 logs out through the first test, code 404 through the
        /// second, and code 500 with a subcode outside the range does nothing.
        /// </summary>
        private void HandleRequestorError(IError error)
        {
            const int facebookPermissionsErrorCodeStart = 458;
            const int facebookPermissionsErrorCodeEnd = 467;
            const int clientErrorCodeStart = 400;
            const int clientErrorCodeEnd = 500;
            if (error.SubCode >= facebookPermissionsErrorCodeStart && error.SubCode <= facebookPermissionsErrorCodeEnd)
            {
                Logout();
            }
            else if (error.Code >= clientErrorCodeStart && error.Code < clientErrorCodeEnd)
            {
                Logout();
            }
        }
        #endregion

        #region Score
        private void InitScores()
        {
            LoggedInUserLoaded += HandleUserLoggedInScores;
            LoggedInUserUnloaded += HandleUserLoggedOutScores;
            
            scoreManager.BestScoreUpdated += HandleScoreManagerUpdated;
        }

        private void HandleUserLoggedInScores(ILoggedInUser user)
        {
            // The coroutine reads scoresPollingTask.Running, so the field must already be assigned
            // when the enumerator first advances. A user loaded again without a logout replaces
            // the polling task that is already running.
            StopScoresPollingTask();
            scoresPollingTask = new Task(RequestScores(), true);
        }

        /// <summary>
        /// Stops polling and resets every score field, and the empty list is published through
        /// Scores.
        /// </summary>
        private void HandleUserLoggedOutScores(ILoggedInUser user)
        {
            StopScoresPollingTask();
            ClearScores();
        }

        private void StopScoresPollingTask()
        {
            if (scoresPollingTask != null) scoresPollingTask.Stop();
        }

        /// <summary>
        /// Subscribed for the whole life of the instance; SyncScores runs only after a scores
        /// response has been handled this session, using the player's last remote value, which is
        /// null if no response so far had an entry for the player, so the new local best is then
        /// posted.
        /// </summary>
        private void HandleScoreManagerUpdated(object sender, ScoreUpdateEventArgs e)
        {
            localBestScore = e.Score;
            if (localRemoteScoreUpdated) SyncScores(localRemoteScore);
        }

        /// <summary>
        /// Each pass sends one GET and then waits; Running is checked only after each wait, so Stop
        /// ends polling at the next check and a request already sent still completes.
        /// </summary>
        private System.Collections.IEnumerator RequestScores()
        {
            while (scoresPollingTask.Running)
            {
                var requestor = new FBAutoRetryRequestor(
                    getScoresAPIAndQueryStrings,
                    HttpMethod.GET,
                    RequestScoresCallback,
                    null,
                    true
                );
            
                PerformRequestor(requestor);
            
                yield return new WaitForSeconds(pollingIntervalInSeconds);
            }
        }

        /// <summary>
        /// Order matters: the player's remote value is recorded, SyncScores reconciles it with the
        /// local best, and only then does UpdateOrAddLocalScore write the reconciled best into the
        /// list before it is sorted and published. For example, remote 120 with local 100 makes the
        /// local best 120 through scoreManager, and the list shows 120.
        /// </summary>
        private void RequestScoresCallback(FBResult result)
        {
            var deserializedScores = Util.DeserializeJSONScores(result.Text);
            // Only the first MaxScoresEntries raw entries are converted, and entries the factory
            // cannot build are skipped, so the list can be shorter than the limit.
            var scores = ConvertScores(
                deserializedScores.Take(MaxScoresEntries).ToList()
            );
            HandleRemoteScores(scores);
            SyncScores(localRemoteScore);
            UpdateOrAddLocalScore(scores);
            localRemoteScoreUpdated = true;
            Sort(scores);
            Scores = scores;
        }

        private List<IScore> ConvertScores(IList<object> resultScores)
        {
            var scores = new List<IScore>();
            foreach (object rawResultScore in resultScores)
            {
                IScore score = ScoreFactory.TryMakeScore((IDictionary<string, object>)rawResultScore);
                if (score == null) continue;
                scores.Add(score);
            }
            return scores;
        }

        /// <summary>
        /// If the player's ID appears more than once, the last matching entry's value is kept.
        /// </summary>
        private void HandleRemoteScores(List<IScore> resultScores)
        {
            foreach (IScore score in resultScores)
            {
                if (string.Equals(score.OwnerID, FB.UserId, StringComparison.Ordinal))
                {
                    HandlePlayerRemoteScore(score.Value);
                }
            }
        }

        private void HandlePlayerRemoteScore(int remoteScore)
        {
            localRemoteScore = remoteScore;
        }

        /// <summary>
        /// With local best L and remote R: if there is no remote value, L is posted when it exists;
        /// if R is above L or there is no L, R is adopted through scoreManager; if R is below L, L
        /// is posted; equal values do nothing. For example, R 50 and L 80 posts 80.
        /// </summary>
        private void SyncScores(int? receivedRemoteScore)
        {
            if (receivedRemoteScore == null)
            {
                if (localBestScore != null) SendNewScoreToFacebook(localBestScore); //storing current local score
            }
            else if (localBestScore == null || (receivedRemoteScore > localBestScore))
            {//remote score was greater or local was null, local must be updated
                localBestScore = receivedRemoteScore;
                scoreManager.SetNewScore(receivedRemoteScore.Value);
            }
            else if (receivedRemoteScore < localBestScore)
            {//local score was greater, updating facebook
                SendNewScoreToFacebook(localBestScore);
            }
        }

        /// <summary>
        /// Makes the player's entry show the local best, since SyncScores has just brought the two
        /// into line. If the player is not among the entries of a full list, the lowest one is
        /// dropped to make room, so a full list of 20 stays at 20.
        /// </summary>
        private void UpdateOrAddLocalScore(List<IScore> resultScores)
        {
            foreach (IScore score in resultScores)
            {
                if (string.Equals(score.OwnerID, FB.UserId, StringComparison.Ordinal))
                {
                    score.Value = localBestScore.GetValueOrDefault();
                    return;
                }
            }

            //a full remote score list makes room for the local one
            if (resultScores.Count >= MaxScoresEntries)
            {
                // Dropping the lowest entry before appending keeps the count unchanged when the
                // player is missing; with 20 entries the 20th goes and the player becomes the new
                // 20th, then Sort moves it into place.
                Sort(resultScores);
                resultScores.RemoveAt(resultScores.Count - 1);
            }
            
            //the user score couldn't be found on response
            resultScores.Add(
                ScoreFactory.MakeScore(FB.UserId, loggedInUser.FirstName, localBestScore.GetValueOrDefault())
            );
        }

        /// <summary>
        /// Negating CompareTo puts the highest value first; List.Sort is not stable, so equal
        /// scores may swap places.
        /// </summary>
        private void Sort(List<IScore> scores)
        {
            scores.Sort((firstScore, secondScore) => -(firstScore.Value.CompareTo(secondScore.Value)));
        }

        private void ClearScores()
        {
            localBestScore = null;
            localRemoteScore = null;
            localRemoteScoreUpdated = false;
            Scores = new List<IScore>();
        }

        /// <summary>
        /// Sets the value on every entry owned by the player, sorts a copy of the list and
        /// publishes it through Scores; the entries themselves are shared with the previous list,
        /// so their values change there too.
        /// </summary>
        private void UpdatePlayerScore(int newScore)
        {
            var scoresUpdated = new List<IScore>(Scores);
            foreach (IScore score in scoresUpdated)
            {
                if (score.OwnerID == FB.UserId)
                {
                    score.Value = newScore;
                }
            }
            Sort(scoresUpdated);
            Scores = scoresUpdated;
        }

        /// <summary>
        /// Posts only once write access is confirmed or obtained; if it is refused, the empty error
        /// action drops the score without notice. On success the local leaderboard is updated
        /// first, with null shown as 0, and then a POST to /me/scores sends the value in the score
        /// parameter.
        /// </summary>
        public void SendNewScoreToFacebook(int? newScore)
        {
            Action success = () =>
            {
                UpdatePlayerScore(newScore ?? 0);
                
                var parametersVarMap = new Dictionary<string, string>();
                parametersVarMap["score"] = newScore.ToString();
                var requestor = new FBAutoRetryRequestor(postScoreAPI, HttpMethod.POST, null, parametersVarMap, true);
                PerformRequestor(requestor);
            };
            Action error = () => {};
            
            TryRequestWritePermissions(success, error);
        }
        
        /// <summary>
        /// Every assignment raises ScoresUpdated, even when the same list is assigned again.
        /// </summary>
        public IList<IScore> Scores
        {
            get { return _scores; }
            set
            {
                _scores = value;
                if (ScoresUpdated != null)
                {
                    ScoresUpdated(_scores);
                }
            }
        }

        /// <summary>
        /// True once a scores response has been handled in this session; ClearScores resets it on
        /// logout.
        /// </summary>
        public bool ScoresRemotelyUpdated
        {
            get { return localRemoteScoreUpdated; }
        }

        /// <summary>
        /// Built from MaxScoresEntries, so the requested user limit follows that constant.
        /// </summary>
        private static string getScoresAPIAndQueryStrings = "/app/scores?fields=score,user.limit(" + MaxScoresEntries + ").fields(first_name,id)";
        private static string postScoreAPI = "/me/scores";
        private IList<IScore> _scores = new List<IScore>();
        /// <summary>
        /// Local best as last reported by scoreManager or adopted from Facebook; null means none is
        /// known yet.
        /// </summary>
        private int? localBestScore = null;
        /// <summary>
        /// The player's value from the latest response that included them; a later response that
        /// omits the player leaves it unchanged.
        /// </summary>
        private int? localRemoteScore = null;
        private bool localRemoteScoreUpdated = false;
        private readonly IScoreManager scoreManager;
        /// <summary>
        /// Replaced on each user load and stopped on unload; null before the first load.
        /// </summary>
        private Task scoresPollingTask;
        #endregion
        
        #region Share application

        /// <summary>
        /// Returns false only if starting the share throws; true means the permission step was
        /// started, not that anything was posted.
        /// </summary>
        public bool TryShareApplication(IApplication application)
        {
            try
            {
                ShareApplication(application);
                return true;
            }
            catch (Exception exception)
            {
                ExceptionLogger.Log(exception);
            }
            return false;
        }

        private void ShareApplication(IApplication application)
        {
            // FB.Feed is called only after write access is confirmed; a refusal reaches the empty
            // error action and nothing happens.
            Action success = () =>
            {
                var applicationURL = application.FacebookAppURL;
                var properties = MakeShareApplicationProperties(application);
                
                FB.Feed(
                    string.Empty,
                    applicationURL,
                    application.ApplicationName,
                    string.Empty,
                    string.Empty,
                    application.IconURL,
                    string.Empty,
                    string.Empty,
                    string.Empty,
                    string.Empty,
                    properties,
                    null
                );
            };
            Action error = () => {};
            
            TryRequestWritePermissions(success, error);
        }

        /// <summary>
        /// Adds a store entry only when its field is filled, keyed by that store's prefix, with the
        /// caption and URL as the value.
        /// </summary>
        private Dictionary<string, string[]> MakeShareApplicationProperties(IApplication application)
        {
            var properties = new Dictionary<string, string[]>();
            if (!string.IsNullOrEmpty(application.PlayStoreURL))
            {
                properties.Add(
                    application.PlayStoreURLPrefix,
                    new string[] { application.PlayStoreURLCaption, application.PlayStoreURL }
                );
            }
            if (!string.IsNullOrEmpty(application.AppStoreURLApplicationName))
            {
                properties.Add(
                    application.AppStoreURLPrefix,
                    new string[] { application.AppStoreURLCaption, application.AppStoreURL }
                );
            }
            return properties;
        }
        #endregion
        
        #region Manager
        /// <summary>
        /// Static, so once any instance's init has completed it reads true for every instance in
        /// the process.
        /// </summary>
        private static bool initialized;
        
        private void CallFBInit()
        {
            // Analytics, app activation and the login check at startup all wait for
            // OnInitComplete; the hide callback is empty.
            FB.Init(OnInitComplete, OnHideUnity, null);
        }
        
        /// <summary>
        /// Marks init as done before TryActivateApp, which checks IsInitialized, and before the
        /// login check, so an existing session raises LoggedIn only after init.
        /// </summary>
        private void OnInitComplete()
        {
            SetInitialized();
            TryActivateApp();
            OnLoginInitComplete();
        }
        
        private void SetInitialized()
        {
            initialized = true;
        }

        private void OnHideUnity(bool isGameShown)
        {
        }

        /// <summary>
        /// Does nothing before init completes; exceptions are logged and not rethrown.
        /// </summary>
        public void TryActivateApp()
        {
            try
            {
                if (IsInitialized)
                {
                    FB.ActivateApp();
                }
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
            }
        }

        public bool IsInitialized
        {
            get { return initialized; }
        }
        #endregion
    }
}
