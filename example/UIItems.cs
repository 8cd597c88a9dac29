// The engine's part of the on-screen UI: a button that calls its handler when clicked, or pressed and released
// (as a 2D Toolkit UI item sends its messages), and the marker of what the example prints as one screen.
using System;
using System.Reflection;
using UnityEngine;

namespace CloudKnights.Example
{
    public class OnScreenButton : MonoBehaviour
    {
        public MonoBehaviour Target;
        public string Method;
        public string ReleaseMethod;

        public void Click() { Call(Method); }
        public void Release() { Call(ReleaseMethod ?? Method); }

        void Call(string method)
        {
            Target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(Target, null);
        }
    }

    /// <summary>An object the player sees as one screen: its title, then its texts, or a summary where it has one.</summary>
    public class ScreenView : MonoBehaviour
    {
        public string Title;
        public Func<string> Summary;
    }
}
