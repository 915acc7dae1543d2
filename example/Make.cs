/*
 * Builds scene content in code: named, tagged objects under a parent, UI text, buttons and images
 * with named blank sprites, and prefab templates registered with the engine host. Host.Show prints
 * the names and sprite names that these builders set.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    // Small builders the scenes use to lay out objects in code, as the editor would.
    public static class Make
    {
        public static GameObject Object(string name, Transform parent = null, string tag = null)
        {
            GameObject go = new GameObject(name);
            if (parent != null)
            {
                // Passing false keeps the new object's local position, rotation and scale, instead
                // of adjusting them to hold its world placement.
                go.transform.SetParent(parent, false);
            }
            if (tag != null)
            {
                go.tag = tag;
            }
            return go;
        }

        public static T Object<T>(string name, Transform parent = null) where T : Component
        {
            return Object(name, parent).AddComponent<T>();
        }

        public static Text Text(string name, Transform parent, string text = "")
        {
            Text t = Object<Text>(name, parent);
            t.text = text;
            return t;
        }

        public static Button Button(string name, Transform parent, UnityAction onClick = null)
        {
            Button b = Object(name, parent).AddComponent<Button>();
            // The Image gives the button a graphic. It has no sprite, so Host.Show prints no
            // sprite name for it.
            b.gameObject.AddComponent<Image>();
            if (onClick != null)
            {
                b.onClick.AddListener(onClick);
            }
            return b;
        }

        public static Image Image(string name, Transform parent, string sprite = null)
        {
            Image i = Object<Image>(name, parent);
            if (sprite != null)
            {
                i.sprite = Sprite(sprite);
            }
            return i;
        }

        // Blank art: a named placeholder sprite.
        public static Sprite Sprite(string name)
        {
            // A 1x1 texture with a rect covering it and a pivot at zero. Only the name is read
            // back, and Host.Show prints it as <name>.
            Sprite s = UnityEngine.Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
            s.name = name;
            return s;
        }

        public static Sprite[] Sprites(string prefix, int count)
        {
            Sprite[] sprites = new Sprite[count];
            for (int i = 0; i < count; i++)
            {
                // For example, Sprites("card", 3) gives sprites named card0, card1 and card2.
                sprites[i] = Sprite(prefix + i);
            }
            return sprites;
        }

        // A template the scene holds but has not placed.
        public static GameObject Prefab(GameObject go)
        {
            // The same object is returned after registration, so a caller can build and register
            // it in one expression.
            EngineHost.MakePrefab(go);
            return go;
        }
    }
}
