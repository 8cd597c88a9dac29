// Helpers for building scenes in code, as the Unity scenes would hold them.
using UnityEngine;

namespace CloudKnights.Example
{
    static class Build
    {
        /// <summary>
        /// Creates a named object, under the parent if one is given, at a local position whose z is
        /// always 0. The layer comes from the named layer, else from the parent, else it is 0. This
        /// keeps children built under a UI object on the UI layer without naming it. Passing active
        /// false deactivates the object after setup, which keeps it and its children out of
        /// FindObjectsOfType and the printed view.
        /// </summary>
        public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, string tag = null, string layer = null, bool active = true)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.parent = parent.transform;
            go.transform.localPosition = new Vector3(x, y, 0);
            if (tag != null) go.tag = tag;
            go.layer = layer != null ? LayerMask.NameToLayer(layer) : parent != null ? parent.layer : 0;
            if (!active) go.SetActive(false);
            return go;
        }

        /// <summary>
        /// Shorthand for AddComponent that every builder here uses; the new() constraint limits it
        /// to component types with a public parameterless constructor.
        /// </summary>
        public static T Add<T>(this GameObject go) where T : Component, new() { return go.AddComponent<T>(); }

        public static tk2dTextMesh Text(string name, GameObject parent, string text, float x = 0, float y = 0)
        {
            // Text objects always go on the UI layer, and the MeshRenderer is added before the
            // text mesh.
            GameObject go = Obj(name, parent, x, y, layer: "UI");
            go.Add<MeshRenderer>();
            tk2dTextMesh mesh = go.Add<tk2dTextMesh>();
            mesh.text = text;
            return mesh;
        }

        // The value shown beside a label (a setting's ON/OFF, a stat).
        public static tk2dTextMesh Value(GameObject label, string text)
        {
            // The "Value" name suffix makes Game.Collect join this text onto the label before it
            // as "LABEL: value". It sits as the label's child, 4 units to its right.
            return Text(label.name + "Value", label, text, 4, 0);
        }

        public static T Sprite<T>(string name, GameObject parent, float x = 0, float y = 0) where T : tk2dBaseSprite, new()
        {
            GameObject go = Obj(name, parent, x, y);
            go.Add<MeshRenderer>();
            return go.Add<T>();
        }

        public static GameObject Button(string name, GameObject parent, string text, MonoBehaviour target, string method, float x = 0, float y = 0)
        {
            // With text the button is a clickable label; with null text it is a bare UI object.
            // Target and Method are looked up by reflection on click, so Method must name a method
            // of Target.
            GameObject go = text != null ? Text(name, parent, text, x, y).gameObject : Obj(name, parent, x, y, layer: "UI");
            OnScreenButton button = go.Add<OnScreenButton>();
            button.Target = target;
            button.Method = method;
            go.Add<tk2dUISoundItem>();
            return go;
        }

        public static ParticleSystem Particles(string name, GameObject parent)
        {
            GameObject go = Obj(name, parent);
            go.Add<MeshRenderer>();
            return go.Add<ParticleSystem>();
        }

        public static AudioSource Sound(GameObject go)
        {
            return go.Add<AudioSource>();
        }

        public static ScreenView Screen(GameObject go, string title, System.Func<string> summary = null)
        {
            ScreenView view = go.Add<ScreenView>();
            view.Title = title;
            view.Summary = summary;
            return view;
        }

        public static Collider2D Collider(GameObject go, bool trigger = false)
        {
            Collider2D c = go.Add<Collider2D>();
            c.isTrigger = trigger;
            return c;
        }

        public static Rigidbody2D Body(GameObject go, float mass = 1, bool kinematic = false)
        {
            Rigidbody2D body = go.Add<Rigidbody2D>();
            body.mass = mass;
            body.isKinematic = kinematic;
            return body;
        }
    }
}
