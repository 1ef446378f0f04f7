/*
 * Picks one phone at random when it awakes, shows it, and wires its fixed and wrong-press
 * callbacks. A fix shows the good phone and switches the end-game display to winning. A wrong
 * press shows the error phone and ends the attempt. Either way, all phones are hidden and the exit
 * callback runs three seconds later.
 */
using UnityEngine;
using System;

public class PhoneFixController : MonoBehaviour
{
	[SerializeField] private GameObject errorPhone;
	[SerializeField] private GameObject goodPhone;
	[SerializeField] private Phone[] phones;
	Action onExit;

	int randomInxed;

	void Awake()
    {
		// The integer overload excludes the upper bound, so the index is 0 to Length − 1.
		randomInxed = UnityEngine.Random.Range(0, phones.Length);
		
		phones[randomInxed].Initialize(Fix, Exit);
		phones[randomInxed].gameObject.SetActive(true);
    }

	/// <summary>
	/// The callback is read only when the delay ends, so it can be set any time before then.
	/// </summary>
	public void Initialize(Action _callBack)
	{
		this.onExit = _callBack;
	}

	void Fix()
	{
		DeactivatePhones();

		goodPhone.SetActive(true);
		errorPhone.SetActive(false);
		// Requires an EndGameController to have awoken already.
		EndGameController.instance.SetWinningState();

		Invoke(nameof(ExitWithDelay), 3f);
	}

	void Exit()
	{
		DeactivatePhones();
		
		goodPhone.SetActive(false);
		errorPhone.SetActive(true);

		Invoke(nameof(ExitWithDelay), 3f);
	}

	void ExitWithDelay() {
		onExit?.Invoke();
	}

	void DeactivatePhones()
	{
		foreach (var phone in phones) 
		{
			phone.gameObject.SetActive(false);
		}
	}
}
