/*
 * Reports Controller.levelTime once to the leaderboard whose id is in leaderboard after
 * BodyTrigger.finish turns true; also shows that leaderboard's UI and loads scenes by name.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GPGDemo : MonoBehaviour
    {
	public string leaderboard;
	private bool onetime;


	public void Update()
	{
		if(onetime == false){
		if(BodyTrigger.finish == true){
			OnAddScoreToLeaderBorad();
				// Set even when the user is not signed in, so the score is never retried later.
				onetime = true;
			}
		}
	}

	public void OnShowLeaderBoard() 
	{
		((GooglePlayGames.PlayGamesPlatform) Social.Active).ShowLeaderboardUI(leaderboard);
    }

	public void OnAddScoreToLeaderBorad() 
	{
		if(Social.localUser.authenticated)
		{
			Social.ReportScore((int) Controller.levelTime,leaderboard,(bool success) => 
				{
					// handle success or failure
					if (success) 
					{
						Debug.Log("Update Score Success");
					}
					else 
					{
						Debug.Log("Update Score Fail");
					}
					    
				});
		}
	}

	public void NextScene(string name) {
        Application.LoadLevel(name);
    }
	
}
