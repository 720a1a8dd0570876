/*
 * Keeps one session object alive across scene loads. It logs in through Facebook and then Parse,
 * tracks scores between levels, and changes scenes. Level scripts report an outcome through
 * OnSuccess, OnSuccessFinal or OnFailure. Each of these stores the remaining stats, starts a
 * top-100 leaderboard query and loads a result scene. Result-scene actions then reset per-level
 * state, or submit a name. Submitting saves a Parse score and merges it into the fetched
 * leaderboard, whichever async call finishes first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Parse;
using System;

public class ParseInitializerSingleton : MonoBehaviour
{


	/// <summary>
	/// Keeps only the first instance alive across scene loads; any later copy is destroyed along
	/// with its GameObject.
	/// </summary>
	void Awake()
	{
		if (instance == null){
			instance = this;
			DontDestroyOnLoad(this); 
		} else {
			Destroy(gameObject);
		}
	}

	public static ParseInitializerSingleton instance = null;

	public static ParseInitializerSingleton GetParseInitializerSingleton() {
		return ParseInitializerSingleton.instance;
	}
	
	/// <summary>
	/// Set true by each level-end method; only Start sets it back to false.
	/// </summary>
	public bool BackFromLevel = false;

	private ParseObject GameScore;

	private ParseObject HighestGameScore;

	/// <summary>
	/// Running total from levels won in this run; it is added to SessionScore wherever a total is
	/// reported.
	/// </summary>
	public int AllPreviousSessionScores;
	public int SessionScore;
	public float RemainingHealth;
	public float RemainingTime;
	public int RemainingEnemyCount;
	public float RemainingEnemyHealth;
	public string LevelName;
	/// <summary>
	/// Last winning score per level, keyed by level scene name; OnNextLevel overwrites an entry, or
	/// adds one for an unlisted name.
	/// </summary>
	public Dictionary<string, int> LevelScores = new Dictionary<string, int>() {
		{ "Aardvark" , 0 },
		{ "Waterfall" , 0 },
		{ "DarkLord", 0 },
		{ "Helix", 0 },
		{ "Chinchilla", 0 } };
	public string FacebookPlayerName;

	private ParseQuery<ParseObject> HighScoreQuery;
	/// <summary>
	/// Realtime stamp of the last ResetSessionScores, used for sessionTime when a score is saved.
	/// </summary>
	private float SessionStartTime;
	
	public ParseObject SessionGameScore;
	private ParseQuery<ParseObject> OnNoSessionPlayerNameQuery;
	
	/// <summary>
	/// List the leaderboard shows: either fetched directly from the home page or built by
	/// AddSessionScoreToIntermediate.
	/// </summary>
	public System.Collections.Generic.IEnumerable<ParseObject> SessionGameScoreObjects;
	/// <summary>
	/// Raw top-100 result of the query started at level end; null until that query finishes.
	/// </summary>
	public System.Collections.Generic.IEnumerable<ParseObject> IntermediateSessionGameScoreObjects;

	/// <summary>
	/// Polled by LoginAndCheckForReloginComplete; every end of the login chain sets it true,
	/// whether login succeeded or failed.
	/// </summary>
	private bool LoginComplete = false;

	private bool LevelSuccess;

	void Start()
	{
		this.BackFromLevel = false;
		this.LevelSuccess = false;
		this.AllPreviousSessionScores = 0;
		this.ResetSessionScores();
		this.LoginComplete = false;
		this.FacebookPlayerName = null;
		FB.Init(this.OnInit);
	}

	/// <summary>
	/// Fetches the name only when a Facebook session already exists; otherwise LoginComplete stays
	/// false until a login is attempted.
	/// </summary>
	private void OnInit() {
		if (FB.IsLoggedIn) {
			FB.API("/me?fields=name", Facebook.HttpMethod.GET, OnFacebookMe);
		}
	}

	/// <summary>
	/// A null or empty Error counts as success. The name is read from the JSON reply, then Parse is
	/// signed in with the Facebook token, and LoginComplete turns true either way. A null name
	/// disables invites and wall posts.
	/// </summary>
	private void OnFacebookMe(FBResult fbResult) {
		if (fbResult != null && (fbResult.Error == null || fbResult.Error.Equals(string.Empty)) ) {
			var jsonObject = Facebook.MiniJSON.Json.Deserialize(fbResult.Text) as Dictionary<string, object>;
			this.FacebookPlayerName = jsonObject["name"] as string;
			ParseFacebookUtils.LogInAsync(FB.UserId, FB.AccessToken, System.DateTime.Now).ContinueWith ( t => {
				if (t.IsFaulted || t.IsCanceled) {
					this.LoginComplete = true;
				} else {
					this.LoginComplete = true;
				}
			});
		} else {
			this.FacebookPlayerName = null;
			this.LoginComplete = true;
		}
	}

	/// <summary>
	/// On success, asks for the name through OnFacebookMe, which finishes the Parse login; on error
	/// or cancelled login it completes with no name.
	/// </summary>
	private void OnLogin(FBResult fbResult) {
		if (fbResult != null && (fbResult.Error == null || fbResult.Error.Equals(string.Empty))) {
			if (FB.IsLoggedIn) {
				FB.API("/me?fields=name", Facebook.HttpMethod.GET, this.OnFacebookMe);
			} else {
				this.LoginComplete = true;
			}
		} else {
			this.FacebookPlayerName = null;
			this.LoginComplete = true;
		}
	}

	private void GetScore()
	{
	}
	private void UpdateHighestScore()
	{
	}	

	/// <summary>
	/// Needs a GameObject named GameScore with a GUIGameScore in the current scene to show the new
	/// total.
	/// </summary>
	public void UpdateScore(int incr) {
		this.SessionScore += incr;
		GameObject.Find("GameScore").GetComponent<GUIGameScore>().UpdateGameScore(this.SessionScore);
	}

	/// <summary>
	/// Health is stored at a third, e.g. 90 becomes 30, and time is zeroed. The leaderboard query
	/// starts before the Failure scene loads and finishes in the background.
	/// </summary>
	public void OnFailure(float remainingHealth, float remainingTime, int remainingEnemyCount, float remainingEnemyHealth, string levelName) {
		this.BackFromLevel = true;
		this.LevelSuccess = false;
		this.RemainingHealth = remainingHealth / 3.0f;
		this.RemainingTime = 0.0f;
		this.RemainingEnemyCount = remainingEnemyCount;
		this.RemainingEnemyHealth = remainingEnemyHealth;
		this.LevelName = levelName; 
		OnLoadLeaderboardData();
		
		Application.LoadLevel("Failure");
	}

	/// <summary>
	/// Like OnFailure but keeps health and time as given, marks the level won and loads Success.
	/// </summary>
	public void OnSuccess(float remainingHealth, float remainingTime, int remainingEnemyCount, float remainingEnemyHealth, string levelName) {
		this.BackFromLevel = true;
		this.LevelSuccess = true;
		this.RemainingHealth = remainingHealth;
		this.RemainingTime = remainingTime;
		this.RemainingEnemyCount = remainingEnemyCount;
		this.RemainingEnemyHealth = remainingEnemyHealth;
		this.LevelName = levelName; 
		OnLoadLeaderboardData();
		
		Application.LoadLevel("Success");
	}

	public void OnSuccessFinal(float remainingHealth, float remainingTime, int remainingEnemyCount, float remainingEnemyHealth, string levelName) {
		this.BackFromLevel = true;
		this.LevelSuccess = true;
		this.RemainingHealth = remainingHealth ;
		this.RemainingTime = remainingTime;
		this.RemainingEnemyCount = remainingEnemyCount;
		this.RemainingEnemyHealth = remainingEnemyHealth;
		this.LevelName = levelName; 
		OnLoadLeaderboardData();
		
		Application.LoadLevel("SuccessFinal");
	}

	/// <summary>
	/// Clears per-level results and the submitted score and restarts the session clock;
	/// AllPreviousSessionScores and LevelScores are kept.
	/// </summary>
	public void ResetSessionScores() {
		this.RemainingHealth = 0.0f;
		this.RemainingTime = 0.0f;
		this.RemainingEnemyCount = 0;
		this.RemainingEnemyHealth = 0.0f;
		this.SessionGameScore = null;
		this.IntermediateSessionGameScoreObjects = null;
		this.SessionGameScoreObjects = null;
		this.SessionScore = 0;
		this.LevelName = string.Empty;
		this.LevelSuccess = false;
		this.SessionStartTime = Time.realtimeSinceStartup;
	}
	
	public void OnPlayAgain() {
		this.AllPreviousSessionScores = 0;
		this.ResetSessionScores();
		Application.LoadLevel("HomeScreen");
	}

	public void OnRetryLevel() {
		// Copied first because ResetSessionScores sets LevelName to an empty string.
		string levelName = this.LevelName;
		this.ResetSessionScores();
		Application.LoadLevel(levelName);
	}

	public void OnHubLevel() {
		this.ResetSessionScores();
		Application.LoadLevel("juniperHub");
	}

	public void OnNextLevel() {
		// Only a won level counts. It must be recorded before OnHubLevel, whose reset zeroes
		// SessionScore.
		if ( this.LevelSuccess) {
			AllPreviousSessionScores += this.SessionScore;
			this.LevelScores[this.LevelName] =this.SessionScore;
		}
		OnHubLevel();
	}

	public void InviteFriends() {
		// Sends an invite only when the Facebook name was fetched; the result callback ignores the
		// outcome.
		if (this.FacebookPlayerName != null ) {
			FB.AppRequest("Check out this new game Deception Force! Its Amazing." /* message */, null /* to */, string.Empty /*filters*/ , null /* exludeids */, null /*maxrecipients */ ,string.Empty /* data */ , "Awesome Game.. Deception Force!" /* title */, this.AppRequestCallback);
		}
	}
	
	void AppRequestCallback(FBResult fbResult)
	{
	}

	// use this method for redoing login if the user manually logged out.
	// callback is invoked only after facebook login ( and only if callback is not null)
	public void ReloginFacebook(Action callback = null) {
		LoginFacebook ( true, callback );
	}

	/// <summary>
	/// Acts only when Facebook is logged out; otherwise any callback runs at once. With relogin,
	/// Parse is logged out and a coroutine calls back after LoginComplete turns true. Without
	/// relogin, the callback is not called on this path.
	/// </summary>
	private void LoginFacebook(bool relogin = false, Action callback = null) {
		if (!FB.IsLoggedIn) {
			this.LoginComplete = false;
			this.FacebookPlayerName = null;
			if (relogin) {
				// log out completely and redo all logins 
				ParseUser.LogOut ();
				if (FB.IsLoggedIn) {
					FB.Logout();
				}
				this.StartCoroutine(LoginAndCheckForReloginComplete(callback));

			}
			// OnLogin continues the chain and eventually sets LoginComplete.
			FB.Login ("email,publish_actions", this.OnLogin);
		} else if ( callback != null ) {
			callback ();
		} 
	}

	/// <summary>
	/// Checks LoginComplete once per frame end and calls back after it turns true; if it never
	/// does, the coroutine keeps waiting.
	/// </summary>
	private IEnumerator LoginAndCheckForReloginComplete(Action callback) {
		while(!this.LoginComplete) {
			yield return new WaitForEndOfFrame();
		}
		if ( callback != null ) {
			callback ();
		}
	}


	private void OnLoadLeaderboardData() {
		// Cleared first so a merge never uses the previous level's list; the 100 highest scores
		// arrive later, highest first.
		this.IntermediateSessionGameScoreObjects = null;
		this.OnNoSessionPlayerNameQuery = ParseObject.GetQuery("SessionGameScore").OrderByDescending("score").Limit(100);
		this.OnNoSessionPlayerNameQuery.FindAsync().ContinueWith(t => {
			this.IntermediateSessionGameScoreObjects = t.Result;
		});
	
	}
	
	/// <summary>
	/// Starts the same top-100 query straight into SessionGameScoreObjects and loads HighScores
	/// without waiting, so the list stays null until the query ends.
	/// </summary>
	public void LoadLeaderboardFromHomePage() {
		this.SessionGameScore = null;
		this.SessionGameScoreObjects = null;
		this.OnNoSessionPlayerNameQuery = ParseObject.GetQuery("SessionGameScore").OrderByDescending("score").Limit(100);
		this.OnNoSessionPlayerNameQuery.FindAsync().ContinueWith(t => {
			this.SessionGameScoreObjects = t.Result;			
		});
		Application.LoadLevel("HighScores");
	}

	public void OnSessionPlayerName(string playerName) {
		// With no Parse user nothing is saved, and returning to the hub also resets the session.
		if (ParseUser.CurrentUser == null ) {
			this.OnHubLevel();
			return;
		}
		ParseObject gameScore = new ParseObject("SessionGameScore");
		//ACL
		gameScore.ACL = new ParseACL(ParseUser.CurrentUser) {PublicReadAccess = true, PublicWriteAccess = false};
		gameScore["user"] = ParseUser.CurrentUser;
		gameScore["username"] = playerName;
		// Saved score is the run total, e.g. 1200 earlier plus 300 now gives 1500.
		gameScore["score"] = this.AllPreviousSessionScores + this.SessionScore;
		gameScore["sessionTime"] = Time.realtimeSinceStartup - this.SessionStartTime;
		gameScore["levelName"] = this.LevelName;
		this.SessionGameScore = gameScore;
		//First add to Intermediate list in case update callback has already been completed
		bool added = this.AddSessionScoreToIntermediate(gameScore);
		gameScore.SaveAsync().ContinueWith(t1 =>
		                                  {
			// Second try after saving, in case the leaderboard query has finished since.
			if (!added) {
				added = this.AddSessionScoreToIntermediate(gameScore);
				if (!added) {
					//make sure your score gets in even if the leaderboard was not loaded.
					List<ParseObject> scores = new List<ParseObject>();
					scores.Add(gameScore);
					this.SessionGameScoreObjects = scores;	
				}
			}			
		});

		Dictionary<string,string> fbMethodArgs;
		//add fb score here.
		fbMethodArgs = new Dictionary<string,string>() {
			{"score", (this.AllPreviousSessionScores + this.SessionScore).ToString() }
		};
		// Posts the same run total as the Facebook score; the reply is ignored.
		FB.API("/me/scores",
			       Facebook.HttpMethod.POST,
			       this.OnFacebookScores,
			       fbMethodArgs);
	
		
		// Loads at once; the save and queries may still fill SessionGameScoreObjects later.
		Application.LoadLevel("Leaderboard");
	}
	
	private void OnFacebookScores(FBResult fbResult) {
	}

	/// <summary>
	/// Posts only when the Facebook name was fetched. The caption depends on the scene: empty on
	/// HighScores. On Success it is a final-score line for Chinchilla, or a beaten-level line with
	/// the display name. Elsewhere it gives the run total.
	/// </summary>
	public void PostOnYourWall() {
		if (this.FacebookPlayerName != null) {
			string caption = string.Empty;
			if ( !Application.loadedLevelName.Equals("HighScores") ) {
				if ( Application.loadedLevelName.Equals("Success") ) {
					if (this.LevelName == "Chinchilla") {
						caption = "My Deception Force training is complete. My final scored was " + (this.AllPreviousSessionScores + this.SessionScore ).ToString() + ". What's your rank?";
					} else {
						caption = "I just beat " + GetLevelDisplayName(this.LevelName) + " of Deception Force. Are you addicted yet?";
					}
				} else {
					caption = "I just scored " + (this.AllPreviousSessionScores + this.SessionScore ).ToString() + " on Deception Force. Beat that!";
 				}
			}
			FB.Feed(string.Empty /* toId */, "www.deceptionforce.example" /* link */, "Save the data center. Play Deception Force.", "Example Labs", caption, string.Empty , string.Empty, string.Empty, string.Empty, string.Empty);
		}
	}

	//!!IMPORTANT!!:the sort order needs to be a descending order - change this annd UNDO/REDO is needed!

	private bool AddSessionScoreToIntermediate(ParseObject sessionGameScore) {
        // Returns false, changing nothing, while the query is pending. If a fetched row has the
        // same ObjectId, the fetched list is used as is. Otherwise the score goes before the first
        // row scoring less or equal. Example: 900, 500, 200 plus a new 500 gives 900, 500 (new),
        // 500, 200; a score below all rows is appended.
        if( this.IntermediateSessionGameScoreObjects != null ) {
			bool contains = false;
			int count = 0;
			var leaderboard = new List<ParseObject>();
			foreach(ParseObject po in this.IntermediateSessionGameScoreObjects ) {
				count++;
				leaderboard.Add(po);
				if( po.ObjectId == sessionGameScore.ObjectId ) {
					contains = true;	
			   	}
			}
			if ( !contains) {
				UnityEngine.Debug.Log("Had to be added");
				int index = 0;
				foreach (ParseObject po in leaderboard ) {
					if ( po.Get<int>("score") <= sessionGameScore.Get<int>("score") ) {
						// Leaving the loop right after the insert is required, since continuing a
						// foreach over a changed list would throw.
						leaderboard.Insert(index, sessionGameScore);
						contains = true;
						break;
					}
					index++;
				}
				if (!contains) {
					leaderboard.Add(sessionGameScore);
				}
				this.SessionGameScoreObjects = leaderboard;
			} else {
				this.SessionGameScoreObjects = this.IntermediateSessionGameScoreObjects;
			}
			return true;
			
		}
		return false;	
	}

	public int GetSessionScore() {
		return this.SessionScore;
	}
	/// <summary>
	/// Maps level scene names to the labels used in wall posts.
	/// </summary>
	private static Dictionary<string,string> LevelDisplayNames = new Dictionary<string, string>() {
		{ "Aardvark" , "Level 1" },
		{ "Waterfall" , "Level 2" },
		{ "DarkLord", "Level 3" },
		{ "Helix", "Level 4" },
		{ "Chinchilla", "Level 5" }};

	/// <summary>
	/// Any name not in the table is returned unchanged.
	/// </summary>
	public static string GetLevelDisplayName(string levelName) {
		if (LevelDisplayNames.ContainsKey(levelName)) {
			return LevelDisplayNames[levelName];
		}
		return levelName;
	}
}
