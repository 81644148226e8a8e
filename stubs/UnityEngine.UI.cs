// Stand-in for Unity's UI package (namespace UnityEngine.UI): a Text holds its string and a Button its
// click listeners; nothing is drawn. The host's click (Host.Click) invokes onClick only while the
// button is interactable.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }
}
