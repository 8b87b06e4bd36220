using UnityEngine;

public class HealtCounter : MonoBehaviour {
	public GUIText scoreText;
	public GUIText collectText;
	
	private int score;
	
	public int collected;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Requires a child named "Body" with DamageManager; otherwise this throws every frame.
		score = transform.FindChild("Body").GetComponent<DamageManager>().HP;
	}
	
	void OnGUI () {
		//acces the person's health
		if (score>0)
		{
			scoreText.text = "Health: "+score;
		}
		//if it's 0 then the player is dead, deactivate the player's gameobject and go back to the start scene
		else
		{
			scoreText.text = "GAME OVER";
			// Deactivating stops further OnGUI calls, so the scene load is not repeated next
			// frame.
			gameObject.SetActive(false);
			Application.LoadLevel("Start");
		}
		collectText.text = "Collected: "+collected+" / 10";
		//if the player collects 10 collectibles the player wins
		if (collected == 10)
		{
			collectText.text = "YOU WIN";
			gameObject.SetActive(false);
			Application.LoadLevel("Start");
		}

	}
}
