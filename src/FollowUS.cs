using UnityEngine;

public class FollowUS : MonoBehaviour {

	public FollowUS(){
	}

	public void FollowTwitter(){

		//Twitter
		Application.OpenURL("twitter://user?user_id=1234567890");
	}
}
