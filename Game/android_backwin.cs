/*
 * Closes the exit dialog and re-enables the back key on EscMenu, or sends gameEnd to the FSM,
 * deactivates everything and quits.
 */
using UnityEngine;

public class android_backwin : MonoBehaviour {
	private void CloseWin()
	{
		GameObject.Find("EscMenu").gameObject.GetComponent<android_backkey>().isBackKeyPressed = false;
		Destroy(gameObject);
	}
	
	private void ExitGame()
	{
		GetComponent<PlayMakerFSM>().Fsm.Event("gameEnd");
		ExitGameSave();
	}
	
	public void ExitGameSave()
	{
		gameObject.SetActiveRecursively(false);
		Application.Quit();
	}
}
