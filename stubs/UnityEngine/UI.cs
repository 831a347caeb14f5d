// Stand-in for Unity's UI (Graphic, Image, Text, Button, Toggle, SpriteState), written for this
// project's callers; it is not Unity. Nothing is drawn: the host reads what would be shown.
using System;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text;
    }

    public struct SpriteState
    {
        public Sprite highlightedSprite;
        public Sprite pressedSprite;
        public Sprite disabledSprite;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        public SpriteState spriteState;
    }

    public class Button : Selectable
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            Action itsListeners;

            public void AddListener(Action theListener)
            {
                itsListeners += theListener;
            }

            public void Invoke()
            {
                itsListeners?.Invoke();
            }
        }
    }

    public class Toggle : Selectable
    {
        public Graphic graphic;
    }
}
