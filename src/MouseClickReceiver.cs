using UnityEngine;
using System;

/// <summary>
/// Sits beside a 2D collider and hands the dispatcher's mouse messages on to its delegates; any
/// of them may be null.
/// </summary>
public class MouseClickReceiver : MonoBehaviour
{
    /// <summary>
    /// The cursor type shown while the mouse is over this receiver.
    /// </summary>
    public int itsTargetType;

    private Action<int> itsButtonSignal;
    private Action<int> itsHoldSignal;
    private Action itsInSignal;
    private Action itsOutSignal;

    public void SetDelegate(Action<int> theButton, Action<int> theHold, Action theIn, Action theOut)
    {
        itsButtonSignal = theButton;
        itsHoldSignal = theHold;
        itsInSignal = theIn;
        itsOutSignal = theOut;
    }

    public int MouseIn()
    {
        itsInSignal?.Invoke();
        return itsTargetType;
    }

    public void MouseOut()
    {
        itsOutSignal?.Invoke();
    }

    public void MouseOver()
    {
    }

    public void MouseButton(int theButton)
    {
        itsButtonSignal?.Invoke(theButton);
    }

    public void MouseHold(int theButton)
    {
        itsHoldSignal?.Invoke(theButton);
    }

    public int RefTargetType()
    {
        return itsTargetType;
    }
}
