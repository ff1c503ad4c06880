// A plain stand-in for Unity's UI, audio mixer, scene and event modules: only what the game calls.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// LoadScene rebuilds the scene within the call, unlike Unity, where the load completes in the
    /// next frame.
    /// </summary>
    public static class SceneManager
    {
        /// <summary>Destroys the current scene's objects and has the example build this one.</summary>
        public static void LoadScene(int scene) => Engine.Load(scene);
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        public void SetFloat(string parameter, float value) => Engine.Log(name, parameter + " = " + value);
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent<T>
    {
        Action<T> listeners;
        public void AddListener(Action<T> listener) => listeners += listener;
        public void Invoke(T value) => listeners?.Invoke(value);
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        string shown;
        public Color color;
        public string text { get => shown; set { if (value != shown) Engine.Log(name, "text \"" + value + "\""); shown = value; } }
    }

    public class Image : Component
    {
        Sprite shown;
        public Sprite sprite { get => shown; set { shown = value; Engine.Log(name, "sprite " + value.name); } }
    }

    /// <summary>A dropdown, slider or toggle whose value changes calls its listeners.</summary>
    public class Selectable<T> : Component
    {
        public UnityEvent<T> onValueChanged = new UnityEvent<T>();
        protected T chosen;

        protected void Choose(T value)
        {
            if (Equals(value, chosen))
                return;
            chosen = value;
            Engine.Log(name, "set to " + value);
            onValueChanged.Invoke(value);
        }
    }

    public class Dropdown : Selectable<int>
    {
        List<string> options = new List<string>();
        public int value { get => chosen; set => Choose(value); }
        public void ClearOptions() => options.Clear();
        public void AddOptions(List<string> added) => options.AddRange(added);
        public void RefreshShownValue() => Engine.Log(name, "shows " + options[chosen] + " of " + string.Join(", ", options));
    }

    public class Slider : Selectable<float>
    {
        public float value { get => chosen; set => Choose(value); }
    }

    public class Toggle : Selectable<bool>
    {
        public bool isOn { get => chosen; set => Choose(value); }
    }
}
