/*
 * Turns one typed line into simulated input on the engine host. Run redirects the console through
 * a Tee so that both the game's notes and this class's replies are captured. Execute splits the
 * line and dispatches to a command method wrapped in Act or Guard, which step EngineHost frames
 * around the input. Commands find objects by name among the active ones, preferring one the
 * command can use. The static inside set is shared by Contact, Touch and LeavePad, and it outlives
 * a single Game until the constructor clears it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// The command loop: builds every scene, loads the first, and plays typed commands as a player's
/// touches (and the physics engine's contacts) would.
/// </summary>
public class Game {

    /// <summary>
    /// Set by the quit command, or by Run once the engine has asked to quit; the host loop in
    /// Program stops reading when it is true.
    /// </summary>
    public bool Ended;

    /// <summary>
    /// Where Print writes: a Tee only while Run is executing a command, and the plain console
    /// otherwise.
    /// </summary>
    private TextWriter output = Console.Out;

    // Every (trigger, other) pair in contact: an enter (or a spawn on a pad) adds it, an exit removes it.
    private static HashSet<KeyValuePair<Collider, Collider>> inside = new HashSet<KeyValuePair<Collider, Collider>>();

    /// <summary>
    /// The engine is reset and the static contact set emptied first, so that pairs from an earlier
    /// Game cannot produce false exits. Scenes are registered before the first load, and three
    /// empty frames run so that the first command meets a scene that has already started.
    /// </summary>
    public Game() {
        EngineHost.Reset();
        inside.Clear();
        Screens.Register(Levels.Register);
        // Guarded so that a failure while loading is printed instead of escaping the constructor.
        Guard(EngineHost.LoadFirstScene);
        for(int i = 0; i < 3; i++) {
            Guard(delegate { EngineHost.RunFrame(); });
        }
    }

    /// <summary>Runs one command; returns what it printed (the engine notes included).</summary>
    public string Run(string line) {
        StringWriter captured = new StringWriter();
        TextWriter original = Console.Out;
        // The Tee shows output on the real console as it happens and also keeps the copy that Run
        // returns.
        output = new Tee(original, captured);
        // Redirecting Console itself means the engine's own Console writes also land in the
        // capture, not just Print.
        Console.SetOut(output);
        try {
            Execute(line.Trim());
        }
        finally {
            // Inside finally, so the console is restored even if Execute throws; when a command
            // printed nothing, "ok" is written so that every command answers.
            if(captured.GetStringBuilder().Length == 0) {
                output.WriteLine("ok");
            }
            Console.SetOut(original);
            output = original;
        }
        // Game code can request a quit during a frame, and that ends the session just as the quit
        // command does.
        if(EngineHost.QuitRequested) {
            Ended = true;
        }
        return captured.ToString();
    }

    private void Print(string text) {
        output.WriteLine(text);
    }

    private void Execute(string line) {
        if(line.Length == 0) {
            return;
        }
        // A null separator splits on any whitespace, and RemoveEmptyEntries drops the gaps: "tap
        // Cube 10 -4" gives tap, Cube, 10, -4.
        string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        string command = words[0].ToLowerInvariant();
        // Run trimmed the line, so the command word starts at index 0; the rest keeps the inner
        // spacing, so "click Main Menu" passes "Main Menu".
        string rest = line.Substring(words[0].Length).Trim();

        switch(command) {
        case "click": Act(delegate { Click(rest); }); break;
        case "joy": Act(delegate { Joy(Number(words, 1), Number(words, 2)); }); break;
        case "tap": Act(delegate { Tap(words); }); break;
        case "doubletap": Act(delegate { DoubleTap(rest); }); break;
        case "longtap": Act(delegate { LongTap(rest); }); break;
        // Drag and pinch use Guard rather than Act because each calls Act itself with two inputs,
        // one frame per event.
        case "drag": Guard(delegate { Drag(Number(words, 1), Number(words, 2)); }); break;
        case "pinch": Guard(delegate { Pinch(Number(words, 1)); }); break;
        case "enter": Act(delegate { Contact(words, true); }); break;
        case "exit": Act(delegate { Contact(words, false); }); break;
        case "break": Act(delegate { Break(rest); }); break;
        // A negative wait is clamped to zero seconds.
        case "wait": Guard(delegate { EngineHost.RunSeconds(Math.Max(0f, Number(words, 1))); }); break;
        // Look and quit run no frame, so they leave the game state as it was.
        case "look": Look(); break;
        case "quit": Ended = true; Print("bye"); break;
        case "help": Print("commands: click NAME, joy X Y, tap [NAME [DX DY]], doubletap [NAME], longtap NAME, drag DX DY, pinch D, enter A B, exit A B, break NAME, wait SECONDS, look, quit"); break;
        default: Print("unknown command: " + words[0] + " (try help)"); break;
        }
    }

    /// <summary>
    /// Each input acts in a frame of its own, at the start of its Update pass, where the engine's
    /// touches come; one more frame follows, as no player touches twice in one frame. When a frame
    /// loaded another scene, two more frames let it start (Start, then the coroutines that wait a
    /// frame), as a player sees it.
    /// </summary>
    private void Act(params System.Action[] inputs) {
        // The note count is taken first so that SceneLoadedSince scans only the notes added by
        // this command.
        int notes = EngineHost.Notes.Count;
        foreach(System.Action input in inputs) {
            // A refused input (a CommandError) skips the remaining inputs and all settling frames;
            // an exception thrown by the game lets the sequence go on.
            if(!Guard(delegate { EngineHost.RunFrame(input); })) {
                return;
            }
        }
        Guard(delegate { EngineHost.RunFrame(); });
        // The two settling frames are added only when a scene note appeared during this command
        // and no quit is pending.
        if(SceneLoadedSince(notes) && !EngineHost.QuitRequested) {
            Guard(delegate { EngineHost.RunFrame(); });
            Guard(delegate { EngineHost.RunFrame(); });
        }
    }

    private static bool SceneLoadedSince(int noteCount) {
        for(int i = noteCount; i < EngineHost.Notes.Count; i++) {
            // A scene load is recognised only by a note that begins with "scene: ".
            if(EngineHost.Notes[i].StartsWith("scene: ")) {
                return true;
            }
        }
        return false;
    }

    /// <summary>Returns false when the command was refused (a host error, not the game's).</summary>
    private bool Guard(System.Action action) {
        // A CommandError means the host refused the command, so Guard returns false; any other
        // exception came from the game, is printed, and counts as handled.
        try {
            action();
        }
        catch(CommandError e) {
            Print("error: " + e.Message);
            return false;
        }
        catch(Exception e) {
            // Unwraps reflective-call wrappers, however deeply nested, so the printed type and
            // message are those of the real exception.
            while(e is System.Reflection.TargetInvocationException && e.InnerException != null) {
                e = e.InnerException;
            }
            Print("exception: " + e.GetType().Name + ": " + e.Message);
        }
        return true;
    }

    private class CommandError : Exception {
        public CommandError(string message) : base(message) {}
    }

    private static float Number(string[] words, int index) {
        float value;
        // The invariant culture makes "0.5" parse the same on every locale.
        if(index < words.Length && float.TryParse(words[index], NumberStyles.Float, CultureInfo.InvariantCulture, out value)) {
            return value;
        }
        // The place is the word's index: "joy 1" reports that joy needs a number at place 2.
        throw new CommandError(words[0] + " needs a number at place " + index);
    }

    // ---- finding objects ----

    /// <summary>Every active object of the scene (and kept ones), in the engine's order.</summary>
    private static List<GameObject> ActiveObjects() {
        List<GameObject> found = new List<GameObject>();
        // Every GameObject has a Transform, so listing transforms lists every object; inactive
        // ones are filtered out next.
        foreach(Transform t in (Transform[])UnityEngine.Object.FindObjectsOfType(typeof(Transform))) {
            if(t != null && t.gameObject.activeInHierarchy) {
                found.Add(t.gameObject);
            }
        }
        return found;
    }

    /// <summary>
    /// The active object of that name; when several share it (the gripper and the Grip button),
    /// the first one that the command can use.
    /// </summary>
    private static GameObject Find(string name, Func<GameObject, bool> usable = null) {
        // An empty name is refused here, so commands that treat an empty name as "nothing picked"
        // must check for it before calling Find.
        if(name.Length == 0) {
            throw new CommandError("a name is needed");
        }
        GameObject first = null;
        foreach(GameObject go in ActiveObjects()) {
            if(Named(go, name)) {
                // The first usable match wins; if none is usable, the first match by name is
                // returned, so the caller reports its specific error. For example, "click Grip"
                // skips a world gripper that comes first and returns the button.
                if(usable == null || usable(go)) {
                    return go;
                }
                if(first == null) {
                    first = go;
                }
            }
        }
        if(first != null) {
            return first;
        }
        throw new CommandError("no active object named " + name);
    }

    /// <summary>A name, or ROOT/NAME for an object under the root ROOT ("Robot2/2").</summary>
    private static bool Named(GameObject go, string name) {
        int slash = name.IndexOf('/');
        if(slash < 0) {
            return go.name == name;
        }
        // Only the first slash splits the name, and the prefix is compared with the root, not the
        // direct parent. So "Robot2/2" matches an object named 2 at any depth under the root
        // Robot2.
        return go.name == name.Substring(slash + 1) && go.transform.root.name == name.Substring(0, slash);
    }

    private static bool IsControl(GameObject go) {
        return go.GetComponent<Selectable>() != null;
    }

    private static bool IsWorld(GameObject go) {
        // UI objects carry a RectTransform, and everything else counts as world.
        return !(go.transform is RectTransform);
    }

    private static EventSystem Events() {
        if(EventSystem.current == null) {
            throw new CommandError("this scene has no EventSystem");
        }
        return EventSystem.current;
    }

    // ---- commands ----

    private void Click(string name) {
        GameObject go = Find(name, IsControl);
        Button button = go.GetComponent<Button>();
        Toggle toggle = go.GetComponent<Toggle>();
        if(button != null) {
            if(!button.IsInteractable()) {
                throw new CommandError(name + " is locked");
            }
            // Selection and pointerOverUI are set as a real UI press would set them, so game code
            // that checks them sees a UI touch.
            Events().SetSelectedGameObject(go);
            Events().pointerOverUI = true;
            // Listeners are invoked directly within the current frame, not through the event
            // system.
            button.onClick.Invoke();
        }
        else if(toggle != null) {
            if(!toggle.IsInteractable()) {
                throw new CommandError(name + " is locked");
            }
            Events().SetSelectedGameObject(go);
            Events().pointerOverUI = true;
            // A tap on the toggle that is on in a group keeps it on.
            if(toggle.isOn && toggle.group != null) {
                Print(name + " stays on");
            }
            else {
                // The toggle flips and the new state is printed, e.g. "Sound off".
                toggle.isOn = !toggle.isOn;
                Print(name + " " + (toggle.isOn ? "on" : "off"));
            }
        }
        else {
            throw new CommandError(name + " is neither a button nor a toggle");
        }
    }

    private void Joy(float x, float y) {
        // The filter only prefers an object with a joystick; a fallback object without one reaches
        // the null check below.
        ETCJoystick joystick = Find("JointSlider", go => go.GetComponent<ETCJoystick>() != null).GetComponent<ETCJoystick>();
        if(joystick == null) {
            throw new CommandError("JointSlider has no joystick");
        }
        joystick.axisX.axisValue = x;
        joystick.axisY.axisValue = y;
        // Both axes at zero count as letting go of the stick, so onTouchUp fires instead of
        // onMove.
        if(x == 0 && y == 0) {
            joystick.onTouchUp.Invoke();
        }
        else {
            joystick.onMove.Invoke();
        }
    }

    /// <summary>A touch on the world: the UI selection is cleared, the pointer is not over UI.</summary>
    private Gesture WorldGesture(GameObject picked, float dx = 0, float dy = 0) {
        Events().SetSelectedGameObject(null);
        Events().pointerOverUI = false;
        Gesture gesture = new Gesture();
        gesture.pickedObject = picked;
        // Without a picked object or a main camera, the gesture keeps its default position.
        // Otherwise dx and dy offset the object's projected screen point in pixels.
        if(picked != null && Camera.main != null) {
            Vector3 point = Camera.main.WorldToScreenPoint(picked.transform.position);
            gesture.position = new Vector2(point.x + dx, point.y + dy);
        }
        return gesture;
    }

    private void Tap(string[] words) {
        float dx = 0, dy = 0;
        int nameWords = words.Length - 1;
        float parsedX, parsedY;
        // The last two words are read as an offset only when there are at least four words. "tap
        // Cube 10 -4" taps Cube at (10, -4), while "tap 10 -4" looks for an object named "10 -4".
        if(words.Length >= 4
            && float.TryParse(words[words.Length - 2], NumberStyles.Float, CultureInfo.InvariantCulture, out parsedX)
            && float.TryParse(words[words.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out parsedY)) {
            dx = parsedX;
            dy = parsedY;
            nameWords -= 2;
        }
        // The name words are rejoined with single spaces, so repeated spaces inside a name
        // collapse.
        string name = string.Join(" ", words, 1, nameWords);
        // An empty name taps the world with no picked object.
        EasyTouch.RaiseSimpleTap(WorldGesture(name.Length == 0 ? null : Find(name, IsWorld), dx, dy));
    }

    private void DoubleTap(string name) {
        EasyTouch.RaiseDoubleTap(WorldGesture(name.Length == 0 ? null : Find(name, IsWorld)));
    }

    private void LongTap(string name) {
        GameObject go = Find(name, IsControl);
        Events().SetSelectedGameObject(go);
        Events().pointerOverUI = true;
        Gesture gesture = new Gesture();
        gesture.pickedObject = go;
        gesture.overUI = true;
        // The long tap and its end are raised within the same frame.
        EasyTouch.RaiseLongTap(gesture);
        EasyTouch.RaiseLongTapEnd(gesture);
    }

    private void Drag(float dx, float dy) {
        Gesture gesture = WorldGesture(null);
        gesture.deltaPosition = new Vector2(dx, dy);
        // One gesture object serves both events, with the drag and the drag end in separate
        // frames; it is built before Act, so its UI state is set from the current frame.
        Act(delegate { EasyTouch.RaiseDrag(gesture); }, delegate { EasyTouch.RaiseDragEnd(gesture); });
    }

    private void Pinch(float delta) {
        Gesture gesture = WorldGesture(null);
        gesture.deltaPinch = delta;
        Act(delegate { EasyTouch.RaisePinch(gesture); }, delegate { EasyTouch.RaisePinchEnd(gesture); });
    }

    private void Contact(string[] words, bool enter) {
        if(words.Length != 3) {
            throw new CommandError(words[0] + " needs two names: the trigger's object and the other one");
        }
        Collider trigger = null;
        // Among the first object's colliders a trigger is preferred, and a non-trigger is kept
        // only if there is none. With a box collider and then a trigger sphere, the sphere is
        // chosen.
        foreach(Collider c in Find(words[1], go => go.GetComponent<Collider>() != null).GetComponents<Collider>()) {
            if(trigger == null || (c.isTrigger && !trigger.isTrigger)) {
                trigger = c;
            }
        }
        // The other object contributes its first collider, trigger or not.
        Collider other = Find(words[2], go => go.GetComponent<Collider>() != null).GetComponent<Collider>();
        if(trigger == null || other == null) {
            throw new CommandError((trigger == null ? words[1] : words[2]) + " has no collider");
        }
        // The physics engine never reports an exit without an enter.
        if(!enter && !inside.Contains(new KeyValuePair<Collider, Collider>(trigger, other))) {
            throw new CommandError(words[2] + " is not in " + words[1] + "'s trigger");
        }
        Touch(trigger, other, enter);
    }

    /// <summary>A cube that left the spawner pad it sat on leaves the pad's trigger.</summary>
    public static void LeavePad(Collider cube) {
        // Iterates a copy because Touch removes pairs from inside, and changing a HashSet during
        // foreach throws.
        foreach(KeyValuePair<Collider, Collider> pair in new List<KeyValuePair<Collider, Collider>>(inside)) {
            // Only pairs whose trigger carries a CubeSpawner are pad contacts.
            if(pair.Value == cube && pair.Key.GetComponent<CubeSpawner>() != null) {
                Touch(pair.Key, cube, false);
            }
        }
    }

    /// <summary>
    /// A contact as the physics engine reports it: a cube that enters a trigger other than a
    /// gripper's has left the spawner pad it sat on.
    /// </summary>
    public static void Touch(Collider trigger, Collider other, bool enter) {
        bool pad = trigger.GetComponent<CubeSpawner>() != null;
        // The pad exit is sent before the new enter. So a cube that sat on a pad and enters a goal
        // first leaves the pad, then enters the goal; pad triggers and Grip-tagged triggers do not
        // cause this.
        if(enter && !pad && trigger.gameObject.tag != "Grip") {
            LeavePad(other);
        }
        if(enter) {
            // The HashSet keeps a pair only once, but each enter is still passed on to the engine.
            inside.Add(new KeyValuePair<Collider, Collider>(trigger, other));
            EngineHost.TriggerEnter(trigger, other);
        }
        else {
            inside.Remove(new KeyValuePair<Collider, Collider>(trigger, other));
            EngineHost.TriggerExit(trigger, other);
        }
    }

    private void Break(string name) {
        Joint joint = Find(name, go => go.GetComponent<Joint>() != null).GetComponent<Joint>();
        if(joint == null) {
            throw new CommandError(name + " has no joint");
        }
        // The physics engine never breaks a joint of infinite strength.
        if(float.IsPositiveInfinity(joint.breakForce)) {
            throw new CommandError(name + "'s joint holds");
        }
        EngineHost.BreakJoint(joint);
    }

    /// <summary>
    /// Scene name, the active texts (not the buttons' labels), buttons and toggles; then what the
    /// screen shows of the arms (pose in whole degrees, gripper, control), rails (carriage target),
    /// the camera (position, focus) and the shown sprites (not a control's own placeholder art).
    /// </summary>
    private void Look() {
        List<string> texts = new List<string>();
        List<string> buttons = new List<string>();
        List<string> toggles = new List<string>();
        List<string> arms = new List<string>();
        List<string> rails = new List<string>();
        List<string> cameras = new List<string>();
        List<string> sprites = new List<string>();
        // One pass over the active objects fills every list, so entries keep the engine's object
        // order.
        foreach(GameObject go in ActiveObjects()) {
            RobotController arm = go.GetComponent<RobotController>();
            RailController rail = go.GetComponent<RailController>();
            FocusSwitchCamera focus = go.GetComponent<FocusSwitchCamera>();
            Image image = go.GetComponent<Image>();
            if(arm != null) {
                Syrania.RobotInterface pose = arm.getRobotInterface();
                // Angles are rounded to whole degrees with Math.Round's default, which rounds
                // halves to even: 44.6 becomes 45, and 44.5 becomes 44.
                arms.Add(go.transform.root.name + " " + string.Join(" ", Array.ConvertAll(pose.angle, a => (int)Math.Round(a)))
                    + (pose.gripper ? " closed" : " open") + (arm.ActiveControl ? " (control)" : ""));
            }
            // The target is shown with one decimal in the invariant culture, e.g. 3.14159 as
            // "3.1".
            if(rail != null) rails.Add(go.name + " target " + rail.getTargetValue().ToString("F1", CultureInfo.InvariantCulture));
            if(focus != null) cameras.Add(go.transform.position.ToString() + " on " + (focus.target != null ? focus.target.name : "nothing"));
            // An image on a control whose sprite is named after the control is its placeholder art
            // and is left out.
            if(image != null && image.enabled && image.sprite != null && !(IsControl(go) && image.sprite.name == go.name)) {
                sprites.Add(go.name + "=" + image.sprite.name);
            }
            Button button = go.GetComponent<Button>();
            Toggle toggle = go.GetComponent<Toggle>();
            Text text = go.GetComponent<Text>();
            // Button, toggle and text are exclusive, checked in that order, so a button's own Text
            // is never listed as a text.
            if(button != null) {
                string entry = go.name;
                Text label = go.GetComponentInChildren<Text>();
                // The label is added only when it differs from the object's name and is not empty;
                // otherwise just the name is shown.
                if(label != null && label.text != go.name && label.text != string.Empty) {
                    entry += " \"" + label.text + "\"";
                }
                buttons.Add(entry + (button.IsInteractable() ? "" : " (locked)"));
            }
            else if(toggle != null) {
                toggles.Add(go.name + (toggle.isOn ? " on" : " off") + (toggle.IsInteractable() ? "" : " (locked)"));
            }
            else if(text != null && text.text != string.Empty && !IsControlLabel(go)) {
                texts.Add("\"" + text.text + "\"");
            }
        }
        Print("scene: " + EngineHost.LoadedSceneName);
        // Empty groups print nothing, but the scene line is always printed.
        if(texts.Count > 0) Print("texts: " + string.Join(" | ", texts));
        if(buttons.Count > 0) Print("buttons: " + string.Join(", ", buttons));
        if(toggles.Count > 0) Print("toggles: " + string.Join(", ", toggles));
        if(arms.Count > 0) Print("arms: " + string.Join(" | ", arms));
        if(rails.Count > 0) Print("rails: " + string.Join(", ", rails));
        if(cameras.Count > 0) Print("camera: " + string.Join(", ", cameras));
        if(sprites.Count > 0) Print("sprites: " + string.Join(", ", sprites));
    }

    private static bool IsControlLabel(GameObject go) {
        Transform parent = go.transform.parent;
        return parent != null && (parent.GetComponent<Button>() != null || parent.GetComponent<Toggle>() != null);
    }

    /// <summary>Writes to the console and keeps a copy for Run's result.</summary>
    private class Tee : TextWriter {
        private TextWriter first, second;
        public Tee(TextWriter first, TextWriter second) { this.first = first; this.second = second; }
        /// <summary>
        /// The encoding reported is that of the real console writer.
        /// </summary>
        public override Encoding Encoding { get { return first.Encoding; } }
        /// <summary>
        /// Only these members are overridden; TextWriter's other Write overloads fall back to
        /// Write(char), so they reach both writers too.
        /// </summary>
        public override void Write(char value) { first.Write(value); second.Write(value); }
        public override void Write(string value) { first.Write(value); second.Write(value); }
        public override void WriteLine(string value) { first.WriteLine(value); second.WriteLine(value); }
        public override void Flush() { first.Flush(); second.Flush(); }
    }
}
