/*
 * Swaps between an error display and a winning display, and exposes the latest instance through a
 * static field. The winning state loads the "EndGame" scene three seconds later.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EndGameController : MonoBehaviour
{
    public static EndGameController instance;

    [SerializeField]
    private Transform errorState;
    [SerializeField]
    private Transform winningState;

    void Awake()
    {
        // Each Awake overwrites the static field, so the most recently awakened instance is the
        // one others reach.
        instance = this;
        SetDefaultState();
    }

    public void SetDefaultState()
    {
        errorState.gameObject.SetActive(true);
        winningState.gameObject.SetActive(false);
    }

    public void SetWinningState()
    {
        errorState.gameObject.SetActive(false);
        winningState.gameObject.SetActive(true);

        Invoke(nameof(FinishGame), 3f);
    }

    void FinishGame()
    {
        SceneManager.LoadScene("EndGame");
    }
}
