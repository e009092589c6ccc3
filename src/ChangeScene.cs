/*
 * Routes a menu change to the in-game logic singleton or, outside the game, to the MenuLogic
 * object found by name in Start.
 */
using UnityEngine;

public class ChangeScene : MonoBehaviour {
	private MenuLogic logic;
	public bool isGame;

	void Start()
	{
		if (!isGame)
			logic = GameObject.Find ("MenuLogic").GetComponent<MenuLogic>();
	}

	private void ChangeMenu ()
	{
		if (isGame) {
			MainLogic.self.ChangeMenu ();
		} else {
			logic.ChangeMenu();
		}
	}
}
