/*
 * Turns each typed line into one action on the running game, or prints the object tree. Start
 * registers the scenes once, resets the engine host and loads scene 0. Command splits a verb from
 * its argument and answers the query verbs directly. Otherwise it resolves the argument to an
 * active object through Find, clicks, types, sets or taps it, and then steps two frames. Find and
 * Show see only objects whose whole chain of parents is active, walked depth first from the scene
 * roots.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using TouchScript.Gestures;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    // The host's part: registers the scenes, loads scene 0 and turns typed commands into clicks, taps,
    // keys and waiting on the engine stand-in.
    public static class Host
    {
        static bool registered;

        public static void Start()
        {
            // Scenes are registered once per process, so a later Start only resets the host and
            // reloads scene 0.
            if (!registered)
            {
                Scenes.Register();
                registered = true;
            }
            EngineHost.Reset();
            EngineHost.LoadScene(0);
            Frames();
        }

        // Runs one command; false when the command ends the session.
        public static bool Command(string line)
        {
            line = line.Trim();
            if (line.Length == 0)
            {
                return true;
            }
            EngineHost.Log("> " + line);
            // The line is already trimmed, so parts[0] exists. Splitting into at most two parts
            // keeps spaces inside the argument: "click Play Button" gives the verb "click" and the
            // argument "Play Button".
            string[] parts = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            string verb = parts[0];
            string arg = parts.Length > 1 ? parts[1].Trim() : "";
            string rest = "";
            switch (verb)
            {
                case "quit":
                    return false;
                case "show":
                    EngineHost.Log(Show());
                    return true;
                case "scene":
                    EngineHost.Log(SceneManager.GetActiveScene().name);
                    return true;
                case "wait":
                    // The number is read with the invariant culture, so "wait 1.5" uses a dot. A
                    // non-number makes float.Parse throw out of Command.
                    EngineHost.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                    return true;
                case "key":
                    // The argument must be a KeyCode member name, such as "key Escape". Enum.Parse
                    // throws on an unknown name.
                    EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg));
                    Frames();
                    return true;
            }
            if (verb == "type" || verb == "set")
            {
                // A name may hold spaces: the longest start of the line that names an object.
                int cut = arg.Length;
                // Example: the argument "Name Field hello world" is tried whole, then cut at the
                // space at index 16, then at index 10. It stops at "Name Field" once Find matches.
                // If no prefix matches, cut ends at -1 and the full argument goes on to fail in
                // Find.
                while (Find(arg.Substring(0, cut)) == null && (cut = arg.LastIndexOf(' ', cut - 1)) > 0)
                {
                }
                // When the whole argument names an object, cut equals its length and rest stays
                // empty. A "set" without a value then makes bool.Parse or float.Parse throw.
                rest = cut > 0 && cut < arg.Length ? arg.Substring(cut + 1) : "";
                arg = cut > 0 ? arg.Substring(0, cut) : arg;
            }
            GameObject go = Find(arg);
            if (go == null)
            {
                EngineHost.Log("no active object named " + arg);
                return true;
            }
            switch (verb)
            {
                case "click":
                    Click(go);
                    break;
                case "type":
                    if (go.GetComponent<UnityEngine.UI.InputField>() == null)
                    {
                        EngineHost.Log(go.name + " can't be typed into");
                        return true;
                    }
                    go.GetComponent<UnityEngine.UI.InputField>().text = rest;
                    break;
                case "set":
                    if (go.GetComponent<Toggle>() != null)
                    {
                        // A Toggle is checked before a Slider, so an object with both is set as a
                        // toggle. bool.Parse accepts "true" or "false" in any letter case.
                        go.GetComponent<Toggle>().isOn = bool.Parse(rest);
                    }
                    else if (go.GetComponent<Slider>() != null)
                    {
                        go.GetComponent<Slider>().value = float.Parse(rest, CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        EngineHost.Log(go.name + " can't be set");
                        return true;
                    }
                    break;
                case "tap":
                    // The message goes to every component on the object, for example
                    // CardController.OnTap, which still applies its own turn and move checks.
                    // DontRequireReceiver lets a tap on an object without OnTap pass silently.
                    go.SendMessage("OnTap", new Gesture(), SendMessageOptions.DontRequireReceiver);
                    break;
                default:
                    EngineHost.Log("unknown command " + verb);
                    return true;
            }
            // Only commands that acted reach here. A refused or unknown command returns before any
            // frame is stepped.
            Frames();
            return true;
        }

        // Lets the game answer an action: its listeners' end-of-frame work, a scene load and the new
        // scene's Start.
        static void Frames()
        {
            EngineHost.Step();
            EngineHost.Step();
        }

        static void Click(GameObject go)
        {
            Button button = go.GetComponent<Button>();
            Toggle toggle = go.GetComponent<Toggle>();
            // A button counts only when it is enabled and interactable. A disabled button on an
            // object that also has an enabled Toggle falls through and flips the toggle instead.
            if (button != null && button.enabled && button.interactable)
            {
                button.onClick.Invoke();
            }
            else if (toggle != null && toggle.enabled)
            {
                toggle.isOn = !toggle.isOn;
            }
            else
            {
                EngineHost.Log(go.name + " can't be clicked");
            }
        }

        static bool NameIs(GameObject go, string name)
        {
            // Instantiated copies carry Unity's "(Clone)" suffix, so "Card1" also matches
            // "Card1(Clone)". Only that one suffix is accepted.
            return go.name == name || go.name == name + "(Clone)";
        }

        // The first active object of the scene whose name (or path a/b, matched from its end) fits.
        public static GameObject Find(string path)
        {
            // Names are matched right to left while walking up the parents. "Panel/Play" needs an
            // object named Play whose parent is named Panel, and ancestors above Panel are not
            // checked. A path with more names than ancestors runs out of parents and fails.
            string[] names = path.Split('/');
            foreach (GameObject go in All())
            {
                Transform t = go.transform;
                int i = names.Length - 1;
                while (i >= 0 && t != null && NameIs(t.gameObject, names[i]))
                {
                    t = t.parent;
                    i--;
                }
                if (i < 0)
                {
                    return go;
                }
            }
            return null;
        }

        static IEnumerable<GameObject> All()
        {
            foreach (GameObject root in EngineHost.SceneRoots)
            {
                // Inactive roots are skipped with everything under them, and Below prunes inactive
                // children the same way. An object under an inactive parent is never listed, even
                // when its own activeSelf is true.
                if (root.activeSelf)
                {
                    foreach (GameObject go in Below(root.transform))
                    {
                        yield return go;
                    }
                }
            }
        }

        static IEnumerable<GameObject> Below(Transform t)
        {
            yield return t.gameObject;
            for (int i = 0; i < t.childCount; i++)
            {
                if (t.GetChild(i).gameObject.activeSelf)
                {
                    foreach (GameObject go in Below(t.GetChild(i)))
                    {
                        yield return go;
                    }
                }
            }
        }

        // The screen as text: every active object, indented by hierarchy, with what it shows.
        public static string Show()
        {
            var sb = new StringBuilder();
            foreach (GameObject go in All())
            {
                int depth = 0;
                // Depth counts every ancestor, so each level indents by two spaces.
                for (Transform t = go.transform.parent; t != null; t = t.parent)
                {
                    depth++;
                }
                sb.Append(' ', depth * 2).Append(go.name);
                Text text = go.GetComponent<Text>();
                if (text != null)
                {
                    sb.Append(" \"").Append(text.text).Append('"');
                }
                UnityEngine.UI.InputField input = go.GetComponent<UnityEngine.UI.InputField>();
                if (input != null)
                {
                    sb.Append(" [").Append(input.text).Append(']');
                }
                Image image = go.GetComponent<Image>();
                if (image != null && image.sprite != null)
                {
                    sb.Append(" <").Append(image.sprite.name).Append('>');
                }
                // Fill is shown only below 1, with two decimals. For example, 0.25 prints " fill
                // 0.25".
                if (image != null && image.fillAmount < 1f)
                {
                    sb.Append(" fill ").Append(image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
                }
                Toggle toggle = go.GetComponent<Toggle>();
                if (toggle != null)
                {
                    sb.Append(toggle.isOn ? " (on)" : " (off)");
                }
                Slider slider = go.GetComponent<Slider>();
                if (slider != null)
                {
                    sb.Append(" value ").Append(slider.value.ToString(CultureInfo.InvariantCulture));
                }
                MeshFilter filter = go.GetComponent<MeshFilter>();
                if (filter != null && filter.sharedMesh != null)
                {
                    Mesh mesh = filter.sharedMesh;
                    // Normals and then each submesh's triangle indices are printed, so card
                    // geometry can be checked as text.
                    sb.Append(" normals ").Append(string.Join(" ", mesh.normals)).Append(" triangles");
                    for (int m = 0; m < mesh.subMeshCount; m++)
                    {
                        sb.Append(' ').Append(string.Join(",", mesh.GetTriangles(m)));
                    }
                    MeshCollider collider = go.GetComponent<MeshCollider>();
                    if (collider != null)
                    {
                        // This tells whether the collider uses the same mesh instance as the
                        // filter.
                        sb.Append(collider.sharedMesh == mesh ? ", collider on this mesh" : ", collider without it");
                    }
                }
                Button button = go.GetComponent<Button>();
                if (button != null)
                {
                    sb.Append(button.enabled && button.interactable ? " [button]" : " [button, disabled]");
                }
                sb.Append('\n');
            }
            // Only the final newline is trimmed. With no active objects the result is an empty
            // string.
            return sb.ToString().TrimEnd('\n');
        }
    }
}
