/*
 * Quits the application when called, for example from a UI button; in the editor the call has no
 * effect.
 */
using UnityEngine;

public class GameExiter : MonoBehaviour
{
	public void ExitApplication()
	{
		Application.Quit();
	}
}
