/*
 * A phone puzzle where the buttons must be pressed in array order. Only the button at the current
 * index is bound to the check; every other button reports a wrong press. A correct press plays
 * that button's animation, advances the index, fires the fixed callback once the index passes the
 * last button, and rebinds every button. For example, with three buttons, pressing 0, 1 and 2
 * brings the index to 3 and reports fixed.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Phone : MonoBehaviour
{
    [SerializeField] private Button[] buttons;
    /// <summary>
    /// Indexed in step with the buttons, so it needs an entry for each button.
    /// </summary>
    [SerializeField] private DOTweenAnimation[] buttonsPressAnimations;
    private Action onFixed, onWrongButtonPress;
    private int currentButtonIndex;

    /// <summary>
    /// The wrong-press callback must be non-null, because SetUp builds a delegate from it for the
    /// other buttons.
    /// </summary>
    public void Initialize(Action _onFixed, Action _onWrongButtonPress)
    {
        this.onFixed = _onFixed;
        this.onWrongButtonPress = _onWrongButtonPress;
        SetUp();
    }

    void SetUp()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            // A fresh event drops every earlier listener, including any assigned in the inspector.
            buttons[i].onClick = new Button.ButtonClickedEvent();

            if (i == currentButtonIndex)
            {
                buttons[i].onClick.AddListener(CheckButton);
            }
            else
            {
                buttons[i].onClick.AddListener(onWrongButtonPress.Invoke);
            }
        }
    }

    void TryFix()
    {
        if (currentButtonIndex > buttons.Length - 1)
        {
            onFixed?.Invoke();
        }
    }

    void CheckButton()
    {
        buttonsPressAnimations[currentButtonIndex].DOPlay();
        currentButtonIndex++;
        TryFix();
        // Every button is bound again, so an already pressed one reports a wrong press.
        SetUp();
    }
}
