// The engine's part of the on-screen UI: a clickable button that calls its handler (as a 2D Toolkit UI item
// sends its message), and the marker of what the example prints as one screen.
using System;
using System.Reflection;
using UnityEngine;

namespace CloudKnights.Example
{
    public class OnScreenButton : MonoBehaviour
    {
        public MonoBehaviour Target;
        public string Method;

        public void Click()
        {
            Target.GetType().GetMethod(Method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(Target, null);
        }
    }

    /// <summary>An object the player sees as one screen: its title, then its texts, or a summary where it has one.</summary>
    public class ScreenView : MonoBehaviour
    {
        public string Title;
        public Func<string> Summary;
    }
}
