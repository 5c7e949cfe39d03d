// Stand-in for Unity's UI module (UnityEngine.UI) and its events (UnityEngine.Events): the widgets keep
// what the game sets on them, and Press is a player's tap on a button.
namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        UnityAction listeners;

        public void AddListener(UnityAction call)
        {
            listeners += call;
        }

        public void Invoke()
        {
            if (listeners != null)
            {
                listeners();
            }
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Slider : MonoBehaviour
    {
        public float value;
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();

        /// <summary>
        /// A tap: a hidden or not interactable button ignores it.
        /// </summary>
        public void Press()
        {
            if (interactable && gameObject.activeInHierarchy)
            {
                onClick.Invoke();
            }
        }
    }
}
