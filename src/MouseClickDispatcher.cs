/*
 * Turns mouse input into calls on MouseClickReceiver components attached to 2D colliders. While
 * active, each Update finds the receiver under the pointer and sends it enter and leave calls. It
 * reports left and right presses, adding 10 for a quick second press. If enabled, it repeats hold
 * calls while the pressed button stays down, even after the pointer leaves. Whenever the reported
 * cursor type changes, it goes to the cursor manager and to a replaceable callback.
 */
using UnityEngine;
using System;

public class MouseClickDispatcher : MonoBehaviour
{
    public bool isStayMessageEnable = false;
    public bool isHoldMessageEnable = false;
    public MouseCursorManager itsMouseCursorManager;

    /// <summary>
    /// Starts at -1, so the first SetTargetType call with a value of 0 or above always notifies.
    /// </summary>
    private int itsTargetType = -1;
    private Camera itsCamera;
    private MouseClickReceiver itsCurrentReceiver;
    private Vector3 itsMousePosition = new Vector3(-1f, -1f, 0f);
    private float itsMouseTime;
    private MouseClickReceiver itsHoldReceiver;
    private int itsHoldButton = -1;
    /// <summary>
    /// Set by a press, and cleared when the pointer enters another receiver or leaves all of them,
    /// so a double click needs both presses on the same receiver.
    /// </summary>
    private bool itsStayFlag;
    private readonly Rect itsUnitRect = new Rect(0f, 0f, 1f, 1f);
    private readonly Vector2 itsZeroVector = Vector2.zero;
    /// <summary>
    /// Update does nothing until SetActive(true) is called.
    /// </summary>
    private bool isActive = false;
    private Action<int> itsTypeChangeSignal;

    private void Awake()
    {
        itsTypeChangeSignal = DummyDelegate;
    }

    private void Start()
    {
        itsCamera = Camera.main;
    }

    private void Update()
    {
        if (isActive)
        {
            RaycastHit2D rayHit;
            MouseClickReceiver receiver;
            int mouseButton;

            Vector3 mouse = Input.mousePosition;
            // Viewport coordinates run from 0 to 1 across the camera's view, so a pointer outside
            // that range finds no receiver.
            if (itsUnitRect.Contains(itsCamera.ScreenToViewportPoint(mouse)))
            {
                // A zero direction turns the ray into a point test that returns the collider under
                // the pointer.
                rayHit = Physics2D.Raycast(itsCamera.ScreenToWorldPoint(Input.mousePosition),
                                           itsZeroVector);
                if (rayHit.collider)
                {
                    receiver = rayHit.collider.GetComponent<MouseClickReceiver>();
                }
                else
                {
                    receiver = null;
                }
            }
            else
            {
                receiver = null;
            }

            if (receiver)
            {
                if (itsCurrentReceiver)
                {
                    if (receiver != itsCurrentReceiver)
                    {
                        itsCurrentReceiver.MouseOut();
                        itsCurrentReceiver = receiver;
                        SetTargetType(itsCurrentReceiver.MouseIn());
                        itsStayFlag = false;
                    }
                    else if (isStayMessageEnable)
                    {
                        itsCurrentReceiver.MouseOver();
                    }
                }
                else
                {
                    itsCurrentReceiver = receiver;
                    SetTargetType(itsCurrentReceiver.MouseIn());
                    itsStayFlag = false;
                }

                if (Input.GetMouseButtonDown(0))
                {
                    mouseButton = 0;
                }
                else if (Input.GetMouseButtonDown(1))
                {
                    mouseButton = 1;
                }
                else
                {
                    mouseButton = -1;
                }

                if (0 <= mouseButton)
                {
                    float time = Time.time;
                    // A second press on the same receiver, within 0.5 seconds and less than 3
                    // pixels from the first, is reported as 10 for the left button or 11 for the
                    // right.
                    if ((time < itsMouseTime + 0.5f) && itsStayFlag)
                    {   // Double click
                        if ((mouse - itsMousePosition).magnitude < 3.0f)
                        {
                            mouseButton += 10;
                        }
                    }
                    receiver.MouseButton(mouseButton);

                    itsMousePosition = mouse;
                    itsMouseTime = time;
                    itsStayFlag = true;
                    // The stored hold button keeps the 10 offset, so the % 10 below recovers the
                    // physical button.
                    itsHoldButton = mouseButton;
                    itsHoldReceiver = receiver;
                }
                else if (0 <= itsHoldButton)
                {
                    if (Input.GetMouseButton(itsHoldButton % 10))
                    {   // Hold mouse
                        if (isHoldMessageEnable)
                        {
                            itsHoldReceiver.MouseHold(itsHoldButton);
                        }
                    }
                    else
                    {
                        itsHoldButton = -1;
                        itsHoldReceiver = null;
                    }
                }
                // Querying again each frame lets a receiver change its cursor type while the
                // pointer is over it.
                SetTargetType(itsCurrentReceiver.RefTargetType());
            }
            else
            {
                if (itsCurrentReceiver)
                {
                    itsCurrentReceiver.MouseOut();
                    SetTargetType(0);
                    itsCurrentReceiver = null;
                    itsStayFlag = false;
                }
                // A press-and-hold keeps sending MouseHold to the receiver that was pressed, even
                // with nothing under the pointer, until the button is released.
                if (0 <= itsHoldButton)
                {
                    if (Input.GetMouseButton(itsHoldButton % 10))
                    {   // Hold mouse
                        if (isHoldMessageEnable)
                        {
                            itsHoldReceiver.MouseHold(itsHoldButton);
                        }
                        return;
                    }
                    itsHoldButton = -1;
                    itsHoldReceiver = null;
                }
            }
        }
    }

    private void SetTargetType(int theType)
    {
        if (theType != itsTargetType)
        {
            itsTargetType = theType;
            itsMouseCursorManager?.SetCursor(itsTargetType);
            // Listeners are told only when the type changes; 0 means no receiver is under the
            // pointer.
            itsTypeChangeSignal(itsTargetType);
        }
    }
  
    /// <summary>
    /// Stands in for the callback so that itsTypeChangeSignal can be invoked without a null check.
    /// </summary>
    private void DummyDelegate(int theType)
    {
    }

    public void SetTypeChangeDelegate(Action<int> theDelegate)
    {
        // Replaces any earlier callback instead of adding to it.
        itsTypeChangeSignal = theDelegate;
    }

    public void SetActive(bool theValue)
    {
        // Whether enabling or disabling, the current receiver gets MouseOut and the type drops to
        // 0; hold state is left unchanged.
        if (itsCurrentReceiver)
        {
            itsCurrentReceiver.MouseOut();
            SetTargetType(0);
            itsCurrentReceiver = null;
        }
        isActive = theValue;
    }
}
