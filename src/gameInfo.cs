/*
 * Provides debug keys for level progress. Keypad 1–6 mark the keys "1-1" to "1-6" as done in
 * PlayerPrefs, and keypad 0 deletes every saved pref. After any of these, unlock tells each door
 * tagged "porta" to re-read its state. R reloads the current scene.
 */
using UnityEngine;

[System.Serializable]
public class gameInfo : MonoBehaviour {
	private GameObject[] portes;
	
	
	public void Start () {
		// Doors are gathered once at Start, so a door created later is never notified.
		portes = GameObject.FindGameObjectsWithTag("porta");
	}
	
	public void Update () {
		if(Input.GetKeyDown(KeyCode.Keypad1))
		{
			PlayerPrefs.SetInt("1-1", 1);
			unlock();
		}
		if(Input.GetKeyDown(KeyCode.Keypad2))
		{
			PlayerPrefs.SetInt("1-2", 1);
			unlock();
		}
		if(Input.GetKeyDown(KeyCode.Keypad3))
		{
			PlayerPrefs.SetInt("1-3", 1);
			unlock();
		}
		if(Input.GetKeyDown(KeyCode.Keypad4))
		{
			PlayerPrefs.SetInt("1-4", 1);
			unlock();
		}
		if(Input.GetKeyDown(KeyCode.Keypad5))
		{
			PlayerPrefs.SetInt("1-5", 1);
			unlock();
		}
		if(Input.GetKeyDown(KeyCode.Keypad6))
		{
			PlayerPrefs.SetInt("1-6", 1);
			unlock();
		}
		
		if(Input.GetKeyDown(KeyCode.Keypad0))
		{
			PlayerPrefs.DeleteAll();
			unlock();
		}
		if(Input.GetKeyDown(KeyCode.R))
		{
			Application.LoadLevel(Application.loadedLevel);
		}
		
	}
	
	public void unlock()
	{
		foreach(GameObject porta in portes)
		{
			// Each door runs its LevelCompleted, which re-reads PlayerPrefs for that door's id.
			porta.SendMessage("LevelCompleted");
		}
	}
}
