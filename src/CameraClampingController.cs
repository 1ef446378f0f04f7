/*
 * Keeps the main camera inside a rectangle on every physics step. The rectangle is chosen per
 * level: it starts as the first array entry, and each LoadLevelEvent from the event bus swaps it
 * for the entry whose levelIndex matches the level number. The receiver is registered in Awake and
 * unregistered in OnDestroy.
 */
using Jamming.EventBus;
using UnityEngine;

public class CameraClampingController : MonoBehaviour, IEventReceiver<LoadLevelEvent>
{
	[SerializeField]
	LevelBorders[] levelBorders;
	Camera mainCamera;
	LevelBorders currentLevelBorders;

	void Awake()
    {
		mainCamera = Camera.main;
		EventBus.Register(this);
    }

	void OnDestroy()
	{
		EventBus.UnRegister(this);
	}

	private void Start()
	{
		currentLevelBorders = levelBorders[0];
	}

	void FixedUpdate()
    {
		ApplyCameraClamping();
    }

	/// <summary>
	/// Each axis is clamped separately and z is kept. If the left border exceeds the right, the
	/// right-border check runs second and wins.
	/// </summary>
	void ApplyCameraClamping()
	{
		if (mainCamera.transform.position.x < currentLevelBorders.leftXBorder)
		{
			mainCamera.transform.position = new Vector3(currentLevelBorders.leftXBorder, mainCamera.transform.position.y, mainCamera.transform.position.z);
		}
		if (mainCamera.transform.position.x > currentLevelBorders.rightXBorder)
		{
			mainCamera.transform.position = new Vector3(currentLevelBorders.rightXBorder, mainCamera.transform.position.y, mainCamera.transform.position.z);
		}
		if (mainCamera.transform.position.y > currentLevelBorders.topYBorder)
		{
			mainCamera.transform.position = new Vector3(mainCamera.transform.position.x, currentLevelBorders.topYBorder, mainCamera.transform.position.z);
		}
		if (mainCamera.transform.position.y < currentLevelBorders.bottomYBorder)
		{
			mainCamera.transform.position = new Vector3(mainCamera.transform.position.x, currentLevelBorders.bottomYBorder, mainCamera.transform.position.z);
		}
	}

	/// <summary>
	/// The level number is matched against each entry's levelIndex field, not its array position.
	/// The length check still rejects any level at or beyond the array size. For example, with two
	/// entries and level 2, nothing changes.
	/// </summary>
	void SetLevelBorders(int currentLevel)
	{
		if (levelBorders == null || levelBorders.Length == 0)
		{
			Debug.LogError(name + ": no borders provided!");
			return;
		}

		if (currentLevel >= levelBorders.Length)
		{
			Debug.LogError(name + ": no borders provided for this level!");
			return;
		}

		// If no entry matches, the current borders stay in place, and with duplicate indices the
		// last match wins.
		for (int i = 0; i < levelBorders.Length; i++)
		{
			if (currentLevel == levelBorders[i].levelIndex)
			{
				currentLevelBorders = levelBorders[i];
			}
		}		
	}

	public void OnEvent(LoadLevelEvent e)
	{
		SetLevelBorders(e.levelNumber);
	}
}
