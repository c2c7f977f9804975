// Stand-in for the Unity engine's UI (not the engine itself): texts, images and buttons, drawn by
// nothing; the player prints them and presses buttons by name.
using System;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Button : Component
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            private Action calls;

            public void AddListener(Action call)
            {
                calls += call;
            }

            public void Invoke()
            {
                calls?.Invoke();
            }
        }
    }
}

namespace UnityEngine.SceneManagement { }

namespace UnityEngine.EventSystems { }
