/*
 * Turns one text command at a time into the input a player would give: engine steps, key presses,
 * axis values, and clicks, presses and drags on named objects, plus a text report of an object.
 * Execute splits the line and runs the engine-level commands directly. For the input commands it
 * finds the target through GameObject.Find and refuses objects whose collider is switched off. The
 * show command goes through Lookup instead, which also reaches hidden objects and prefabs.
 * Describe then turns the found object into one line built from whichever components it carries.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// The player's input as the engine player and NGUI's camera would deliver it, one command a line.
/// </summary>
public static class Commands {

    /// <summary>
    /// Runs one command; false when the host should stop.
    /// </summary>
    public static bool Execute(string line, TextWriter output) {
        // Runs of spaces count as one separator, so extra spaces between words change nothing, and
        // a blank line leaves words empty.
        string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) {
            // A blank line does nothing and keeps the host running.
            return true;
        }
        // drag and axis end with a number, so their object or axis name is every word between the
        // command and that last word; the other commands use all words after the first. Example:
        // "axis Horizontal -1" gives argument "Horizontal" and value -1, while "click Start
        // Button" gives argument "Start Button", so names may contain spaces.
        bool valued = words[0] == "drag" || words[0] == "axis";
        string argument = string.Join(" ", words.Skip(1).Take(words.Length - (valued ? 2 : 1)));
        GameObject target;
        switch (words[0]) {
            case "quit":
                return false;
            case "run":
                // The argument is parsed with Number, so it takes a dot decimal; the reply reports
                // the engine clock after the run.
                EngineHost.Run(Number(argument));
                output.WriteLine("time {0:0.00}", Time.time);
                return true;
            case "key":
                // Enum.Parse takes the KeyCode member name as written and throws on a name it does
                // not know.
                EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), argument));
                return true;
            case "axis":
                // The value is the line's last word and the axis name is the words before it.
                EngineHost.SetAxis(argument, Number(words[words.Length - 1]));
                return true;
            case "show":
                // show uses Lookup, so it can describe hidden objects and prefabs that the input
                // commands below cannot reach.
                target = Lookup(argument);
                output.WriteLine(target == null ? "no object " + argument : Describe(target));
                return true;
        }
        // Every other command, an unknown one included, first needs an object that GameObject.Find
        // returns; "foo Missing" therefore reports the missing object rather than the unknown
        // command.
        target = GameObject.Find(argument);
        if (target == null) {
            output.WriteLine("no active object " + argument);
            return true;
        }
        // An object without a collider always gets input; one whose collider exists but is
        // disabled gets none, which keeps a death menu's buttons silent until their colliders are
        // enabled.
        if (target.collider != null && !target.collider.enabled) {
            output.WriteLine(argument + " does not respond yet");
            return true;
        }
        switch (words[0]) {
            case "click":
                // With DontRequireReceiver, a message that no component on the object handles
                // passes silently.
                target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                break;
            case "press":
            case "release":
                target.SendMessage("OnPress", words[0] == "press", SendMessageOptions.DontRequireReceiver);
                break;
            case "drag":
                // The scroll value is set directly before the release is sent, so a handler of
                // OnPress(false) already sees the new value. The object must carry a UIScrollBar.
                target.GetComponent<UIScrollBar>().scrollValue = Number(words[words.Length - 1]);
                target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
                break;
            default:
                output.WriteLine("unknown command " + words[0]);
                break;
        }
        return true;
    }

    /// <summary>
    /// The object NAME a player means: a shown one first, then a hidden scene object, a prefab last (clones keep
    /// their children's names).
    /// </summary>
    public static GameObject Lookup(string name) {
        // Ranks matches 0 when active in the hierarchy, 2 for inactive objects whose root is named
        // Prefabs, and 1 for any other inactive one. OrderBy is stable, so among equal ranks the
        // first in AllObjects wins, and no match gives null. Example: an active clone and a prefab
        // both named Zombie yield the clone.
        return EngineHost.AllObjects.Where(g => g.name == name)
            .OrderBy(g => g.activeInHierarchy ? 0 : g.transform.root.name == "Prefabs" ? 2 : 1).FirstOrDefault();
    }

    static float Number(string text) {
        // Invariant culture keeps "0.5" valid on hosts whose locale uses a comma decimal; text
        // that is not a number throws FormatException.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// What a player would see or hear of the object.
    /// </summary>
    public static string Describe(GameObject target) {
        // Every report starts with the name, shown or hidden, and the world position; each
        // component below adds its clause only when present, in this fixed order.
        var text = new StringBuilder(target.name + ": " + (target.activeInHierarchy ? "shown" : "hidden") + " at " + target.transform.position);
        if (target.transform.localScale != Vector3.one) {
            text.Append(", scale " + target.transform.localScale.ToString("0.00"));
        }
        UILabel label = target.GetComponent<UILabel>();
        if (label != null) {
            text.Append(", label \"" + label.text + "\"");
        }
        UISprite sprite = target.GetComponent<UISprite>();
        if (sprite != null) {
            text.Append(", sprite " + sprite.spriteName + " " + sprite.color);
        }
        UITexture texture = target.GetComponent<UITexture>();
        if (texture != null && texture.mainTexture != null) {
            text.Append(", texture " + texture.mainTexture.name);
        }
        TextMesh mesh = target.GetComponent<TextMesh>();
        if (mesh != null) {
            text.Append(", text \"" + mesh.text + "\"");
        }
        SpriteRenderer spriteRenderer = target.GetComponent<SpriteRenderer>();
        if (spriteRenderer != null) {
            text.Append(", " + (spriteRenderer.enabled ? "drawn" : "not drawn") + (spriteRenderer.sprite != null ? " " + spriteRenderer.sprite.name : "") + " " + spriteRenderer.color);
        }
        AudioSource audio = target.GetComponent<AudioSource>();
        if (audio != null) {
            text.Append(", audio " + (audio.clip != null ? audio.clip.name : "none") + " volume " + audio.volume.ToString("0.00", CultureInfo.InvariantCulture) + (audio.isPlaying ? " playing" : " silent"));
            if (audio.lastOneShot != null) {
                text.Append(", last sound " + audio.lastOneShot.name);
            }
        }
        Animator animator = target.GetComponent<Animator>();
        // Animator and legacy Animation both add an animation clause, so an object with both
        // reports two.
        if (animator != null) {
            text.Append(", animation " + animator.CurrentStateName);
        }
        Animation legacy = target.GetComponent<Animation>();
        if (legacy != null && legacy.clip != null) {
            text.Append(", animation " + legacy.clip.name + (legacy.isPlaying ? " playing" : " stopped"));
        }
        LineRenderer line = target.GetComponent<LineRenderer>();
        if (line != null) {
            text.Append(", line " + (line.enabled ? "drawn" : "not drawn") + " " + string.Join(" to ", line.positions));
        }
        Renderer renderer = target.GetComponent<Renderer>();
        if (renderer != null && renderer.sharedMaterial != null) {
            text.Append(", texture offset " + renderer.sharedMaterial.mainTextureOffset);
        }
        Projector projector = target.GetComponent<Projector>();
        if (projector != null) {
            text.Append(", projector far clip " + projector.farClipPlane.ToString("0.00", CultureInfo.InvariantCulture));
        }
        return text.ToString();
    }
}
