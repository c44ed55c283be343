// Stand-in for Unity UI (UnityEngine.UI: Text, Button, ColorBlock) and for the namespace
// UnityEngine.SceneManagement, which the scripts name but do not call. Nothing is drawn: the host
// clicks a button with onClick.Invoke().
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
        public int fontSize = 14;
    }

    public struct ColorBlock
    {
        public Color normalColor;
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent
        {
            private readonly List<Action> listeners = new List<Action>();

            public void AddListener(Action call)
            {
                listeners.Add(call);
            }

            public void Invoke()
            {
                foreach (Action call in listeners.ToArray())
                    call();
            }
        }

        public ColorBlock colors;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}
