// Stands in for the game engine's cameras, art and immediate GUI (not the engine's code). There is no
// renderer: materials, animators and particle systems keep what they are given, and the GUI keeps a
// list of what each frame drew.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public RenderTexture targetTexture;
        const float fieldOfView = 60;

        /// <summary>
        /// A perspective ray from the camera through that pixel (from the bottom left) of the screen.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            float tangent = System.MathF.Tan(fieldOfView * Mathf.PI / 360);
            float aspect = (float)Screen.width / Screen.height;
            var local = new Vector3((2 * position.x / Screen.width - 1) * tangent * aspect, (2 * position.y / Screen.height - 1) * tangent, 1);
            return new Ray(transform.position, transform.rotation * local);
        }
    }

    public class Texture : Object { }

    public class RenderTexture : Texture
    {
        public readonly int width, height;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Frees nothing: there is no video memory here.
        /// </summary>
        public void Release() { }
    }

    public class Material
    {
        readonly Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();

        public void SetTexture(string name, Texture texture) { _textures[name] = texture; }
        public Texture GetTexture(string name) => _textures.GetValueOrDefault(name);
        public void SetColor(string name, Color color) { _colors[name] = color; }
        public Color GetColor(string name) => _colors.GetValueOrDefault(name);
    }

    public class Renderer : Component
    {
        public Material material { get; } = new Material();
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
        readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();

        public void SetFloat(string name, float value) { _floats[name] = value; }
        public float GetFloat(string name) => _floats.GetValueOrDefault(name);
        public void SetBool(string name, bool value) { _bools[name] = value; }
        public bool GetBool(string name) => _bools.GetValueOrDefault(name);
    }

    public class ParticleSystem : Component
    {
        public float time { get; private set; }

        // With restart, the system starts over from time 0 before running t seconds. There are no
        // child systems here.
        public void Simulate(float t, bool withChildren = true, bool restart = true)
        {
            if (restart) time = 0;
            time += t;
        }
    }

    public class GUIStyle { }

    public static class GUI
    {
        /// <summary>
        /// What the last frame drew: kind, rect (y from the top) and text.
        /// </summary>
        public static readonly List<(string kind, Rect rect, string text)> drawn = new List<(string, Rect, string)>();

        public static void Box(Rect position, string text) { drawn.Add(("Box", position, text)); }

        public static void DrawTexture(Rect position, Texture image) { drawn.Add(("DrawTexture", position, image?.name)); }

        public static void Label(Rect position, string text, GUIStyle style) { drawn.Add(("Label", position, text)); }

        /// <summary>
        /// True in the frame when mouse button 0 goes down inside the rect.
        /// </summary>
        public static bool Button(Rect position, string text, GUIStyle style)
        {
            drawn.Add(("Button", position, text));
            float x = Input.mousePosition.x, y = Screen.height - Input.mousePosition.y;
            return Input.mouseButton0WentDown && x >= position.x && x < position.x + position.width
                && y >= position.y && y < position.y + position.height;
        }
    }
}
