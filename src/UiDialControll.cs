using UnityEngine;
using UnityEngine.EventSystems;
using System;

/// <summary>
/// A dial from 0 to 100 turned by holding its up or down arrow; the pointer shows the value.
/// </summary>
public class UiDialControll : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Seconds between steps while an arrow is held.
    /// </summary>
    private const float itsStepTime = 0.05f;

    private Transform itsPointer;
    private GameObject itsButtonU;
    private GameObject itsButtonD;
    private Action itsStartSignal;
    private Action itsStopSignal;
    private Action<int> itsValueSignal;
    private int itsValue;
    private int itsStep;
    private float itsNextTime;

    private void Awake()
    {
        itsPointer = transform.Find("AudioVolumePointer");
        itsButtonU = transform.Find("AudioVolumeButtonU").gameObject;
        itsButtonD = transform.Find("AudioVolumeButtonD").gameObject;
    }

    private void Update()
    {
        // Steps at a steady rate while an arrow is held, and calls back only on a change.
        while ((itsStep != 0) && (itsNextTime <= Time.time))
        {
            itsNextTime += itsStepTime;
            int value = Mathf.Clamp(itsValue + itsStep, 0, 100);
            if (value != itsValue)
            {
                SetValue(value);
                itsValueSignal(itsValue);
            }
        }
    }

    public void SetDelegate(Action theStart, Action theStop, Action<int> theValue)
    {
        itsStartSignal = theStart;
        itsStopSignal = theStop;
        itsValueSignal = theValue;
    }

    /// <summary>
    /// Sets the value and turns the pointer, without calling back; 0 points down-left and 100
    /// down-right.
    /// </summary>
    public void SetValue(int theValue)
    {
        itsValue = theValue;
        itsPointer.eulerAngles = new Vector3(0f, 0f, 135f - itsValue * 2.7f);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (eventData.pointerEnter == itsButtonU)
        {
            itsStep = 1;
        }
        else if (eventData.pointerEnter == itsButtonD)
        {
            itsStep = -1;
        }
        else
        {
            return;
        }
        // The first step comes at once, the next ones at the steady rate.
        itsNextTime = Time.time;
        itsStartSignal();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (itsStep != 0)
        {
            itsStep = 0;
            itsStopSignal();
        }
    }
}
