/*
 * Moves the camera's orthographic size toward a zoom value chosen by position on every physics
 * step. The waypoint whose x is nearest this object's x becomes the target. The size moves one
 * thousandth of the remaining gap per step through a very short tween.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class CameraSizeOnWayChanger : MonoBehaviour
{
	[SerializeField]
	private List<Waypoint> waypoints;

	private Camera mainCamera;

	/// <summary>
	/// Kept across steps, and the strict comparison below means a tie keeps the earlier choice.
	/// </summary>
	private Waypoint closest;
	private float currentZoomValue;

	private void Awake()
	{
		mainCamera = Camera.main;
	}

	private void FixedUpdate()
	{
		currentZoomValue = mainCamera.orthographicSize;
		if (closest == null)
		{
			closest = waypoints[0];
		}
		foreach (Waypoint item in waypoints)
		{
			if (Mathf.Abs(transform.position.x - item.xCoordinate) < Mathf.Abs(transform.position.x - closest.xCoordinate))
			{
				closest = item;
			}
		}
		UpdateZoomValue();
	}

	private void UpdateZoomValue()
	{
		// Tweens from the size read at the start of the step to the lerped size over 0.001
		// seconds.
		DOVirtual.Float(currentZoomValue, GetCurrentSize(mainCamera.orthographicSize), 0.001f, delegate (float value)
		{
			mainCamera.orthographicSize = value;
		});
	}

	/// <summary>
	/// For example, size 5 toward target 10 gives 5 + 0.001·5 = 5.005.
	/// </summary>
	private float GetCurrentSize(float currentSize)
	{
		return Mathf.Lerp(currentSize, closest.cameraZoomValue, 0.001f);
	}
}

/// <summary>
/// One serializable waypoint: an x position and the zoom value used while it is nearest.
/// </summary>
[System.Serializable]
public class Waypoint
{
	public int xCoordinate;
	public float cameraZoomValue;

	public Waypoint(int x, float zoom)
	{
		xCoordinate = x;
		cameraZoomValue = zoom;
	}
}
