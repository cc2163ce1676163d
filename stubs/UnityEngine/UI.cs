// Stand-in for the Unity engine: animator state, UI widgets (UnityEngine.UI), sprites, textures
// and Resources loaded from the Resources folder beside the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    #region Animation
    /// <summary>
    /// Keeps the state last played and the parameters last set.
    /// </summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public Avatar avatar;
        public string state { get; private set; }

        public void Play(string stateName) { state = stateName; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
    }

    public class Avatar : Object { }
    #endregion

    #region Textures
    public enum SpriteMeshType { FullRect, Tight }

    /// <summary>
    /// An image's size; textures loaded from PNG files read it from the file's header.
    /// </summary>
    public class Texture2D : Object
    {
        public int width { get; private set; }
        public int height { get; private set; }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        internal static Texture2D FromPng(string path)
        {
            byte[] b = File.ReadAllBytes(path);
            Func<int, int> be = i => b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3];
            return new Texture2D(be(16), be(20)) { name = Path.GetFileNameWithoutExtension(path) };
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100, uint extrude = 0, SpriteMeshType meshType = SpriteMeshType.Tight)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture.name };
        }
    }

    /// <summary>
    /// Loads assets from the Resources folder copied beside the program, in name order.
    /// </summary>
    public static class Resources
    {
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (!Directory.Exists(folder) || systemTypeInstance != typeof(Texture2D)) return new Object[0];
            return Directory.GetFiles(folder, "*.png").OrderBy(f => f, StringComparer.Ordinal).Select(Texture2D.FromPng).ToArray();
        }
    }
    #endregion
}

namespace UnityEngine.UI
{
    #region Widgets
    public class Text : Behaviour
    {
        public string text;
    }

    /// <summary>
    /// A text field; one field at a time has the focus.
    /// </summary>
    public class InputField : Behaviour
    {
        static InputField focused;
        public string text = "";
        public bool isFocused { get { return focused == this; } }
        public void Select() { focused = this; }
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    public class Button : Behaviour { }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Sprite overrideSprite;
    }
    #endregion
}
