/*
 * Home-screen button handlers that forward to the shared Parse singleton. The invite button is
 * shown only when a Facebook player name is already set.
 */
using UnityEngine;

public class GUIHomePage : MonoBehaviour {

	public ParseInitializerSingleton	ParseComponent;
	
	public UIButton				InviteFriendsButton;
	
	void Start () 
	{
		ParseComponent = ParseInitializerSingleton.GetParseInitializerSingleton();
		
		// Visibility is decided once in Start, so a login made later on this screen does not
		// reveal the button.
		if (ParseComponent.FacebookPlayerName != null)
		{
			if (InviteFriendsButton != null)
				InviteFriendsButton.gameObject.SetActive(true);
		}
		else
		{
			if (InviteFriendsButton != null)
				InviteFriendsButton.gameObject.SetActive(false);
		}
	}

	public void ReloginFacebook ()
	{
		ParseComponent.ReloginFacebook(null);
	}

	public void LoadLeaderboardFromHomePage()
	{
		ParseComponent.LoadLeaderboardFromHomePage();
	}
	
	public void OnInviteFriends() {
		// InviteFriends is handed to ReloginFacebook as its callback instead of being called
		// directly.
		ParseComponent.ReloginFacebook(ParseComponent.InviteFriends);
	}
}
