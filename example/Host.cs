// Does Unity's part for the program: builds the scene, runs the frames and takes the commands
// from standard input, one a line, between two frames (see README.md).
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;

public static class Host
{
    /// <summary>
    /// buildScene deactivates these GameObjects by name as its last step, after every reference to
    /// them has been wired. Each name must already be in the scene, because find returns null for
    /// an unknown name and SetActive on null throws.
    /// </summary>
    static readonly string[] hiddenAtStart = { "panel_adjust", "panel_adjust_liact", "numberpad", "panel_popup", "panel_reportMaker", "FileDialog", "panel_infotable" };
    /// <summary>
    /// The reflective loop in buildScene skips these script types because buildScene attaches them
    /// itself. VectorLine and cameraCapture go on "camera", adjust_liact on panel_adjust_liact, and
    /// myinput on each digit label. Without this list they would also get their own GameObjects and
    /// run twice.
    /// </summary>
    static readonly Type[] placedApart = { typeof(VectorLine), typeof(cameraCapture), typeof(myinput), typeof(adjust_liact) };
    /// <summary>
    /// With these flags, command can reach private and static members as well as public ones.
    /// </summary>
    const BindingFlags members = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

    public static void Main()
    {
        run(Console.In, Console.Out);
    }

    public static GameObject find(string name)
    {
        // Returns the first GameObject in creation order whose name matches exactly, or null. If
        // two objects share a name, the earlier one wins.
        return Player.scene.Find(gameObject => gameObject.name == name);
    }

    // A GameObject for each script component, named after it; the camera holds Camera, VectorLine and cameraCapture;
    // a GameObject for each widget field, named after the field.
    public static void buildScene()
    {
        // Unloads first, so calling buildScene again starts from an empty scene. The objects left
        // over from before then compare equal to null.
        Player.unload();
        var camera = new GameObject("camera");
        camera.AddComponent<Camera>();
        camera.AddComponent<VectorLine>();
        camera.AddComponent<cameraCapture>();
        // Every MonoBehaviour subclass in the scripts' assembly gets its own GameObject named
        // after the type, so panel_currentState lives on a GameObject called "panel_currentState".
        // Open generic definitions such as Singleton<T> are skipped because they cannot be
        // instantiated.
        foreach (Type type in typeof(middlewear).Assembly.GetTypes())
            if (type.IsSubclassOf(typeof(MonoBehaviour)) && !type.IsGenericTypeDefinition && Array.IndexOf(placedApart, type) < 0)
                new GameObject(type.Name).AddComponent(type);
        // This find must succeed, so the loop above must have made a GameObject with this name;
        // otherwise this line throws a NullReferenceException.
        find("panel_adjust_liact").AddComponent<adjust_liact>();

        // The loop works on a ToArray snapshot because new GameObject adds to Player.scene, and
        // changing the list while enumerating it would throw. For that reason the widget objects
        // made here are not scanned themselves. Only public instance fields whose type comes from
        // the widget library's assembly are filled. When two scripts have a field with the same
        // name, two GameObjects share that name and find returns the first one.
        foreach (GameObject owner in Player.scene.ToArray())
            foreach (Component component in owner.GetComponents())
                foreach (FieldInfo field in component.GetType().GetFields())
                    if (field.FieldType.Assembly == typeof(UILabel).Assembly)
                        field.SetValue(component, new GameObject(field.Name).AddComponent(field.FieldType));

        // the labels that the user types digits into
        foreach (string label in new[] { "input_Scale_ch1", "input_Scale_ch2", "input_truthvalue_ch1", "input_truthvalue_ch2", "input_error1", "input_error2",
            "label_realLiact1_low", "label_realLiact1_high", "label_realLiact2_low", "label_realLiact2_high", "label_tranformNumber" })
            find(label).AddComponent<myinput>().label_present = find(label).GetComponent<UILabel>();

        // the Inspector's values
        find("connectionChecker").GetComponent<connectionChecker>().panel_connection = find("panel_Connect");
        find("panel_currentState").GetComponent<panel_currentState>().panel_adjust = find("panel_adjust");
        find("panel_currentState").GetComponent<panel_currentState>().panel_adjust_liact = find("panel_adjust_liact");
        find("btn_openCLose").GetComponent<btn_openCLose>().panel = find("panel_infotable");
        // Sizes and position are in screen pixels, because world units are screen pixels in this
        // Camera.
        UISprite graphArea = find("sprite_GraphArea").GetComponent<UISprite>();
        graphArea.width = 800;
        graphArea.height = 400;
        graphArea.transform.position = new Vector3(100, 100);
        // These values are set before the first frame, so the scripts' Awake and Start already see
        // them.
        find("pop_maxvolt_ch1").GetComponent<UIPopupList>().value = "2 V";
        find("pop_maxvolt_ch2").GetComponent<UIPopupList>().value = "2 V";
        find("pop_xLength").GetComponent<UIPopupList>().value = "30 ms";

        // Deactivating the panels before the first frame keeps their behaviours from getting Awake
        // or Start until they are shown. Because they have not awoken, no OnDisable is sent to
        // them here.
        foreach (string name in hiddenAtStart) find(name).SetActive(false);
    }

    // Builds the scene and runs the frames; a command runs between two frames; the end of the input quits.
    public static void run(TextReader input, TextWriter output)
    {
        // A background thread reads the input so that a blocking ReadLine never stalls the frames.
        // Marking it as background lets the process exit while a read is still pending.
        // CompleteAdding at end of input is what later lets the loop quit.
        var lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = input.ReadLine()) != null) lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        buildScene();
        var clock = Stopwatch.StartNew();
        double waitUntil = 0;
        Player.run(() =>
        {
            string line;
            // While a wait is running, frames continue but no command is taken.
            if (clock.Elapsed.TotalSeconds < waitUntil) return;
            // At most one line is taken per frame, and TryTake never blocks. The program quits
            // only when the queue is empty and the input has ended, so every command runs first.
            if (lines.TryTake(out line))
            {
                line = line.Trim();
                // For example, "wait 0.5" sets waitUntil to the current time plus 0.5 s, so the
                // next 30 or so frames at 60 per second take no command.
                if (line.StartsWith("wait ")) waitUntil = clock.Elapsed.TotalSeconds + double.Parse(line.Substring(5), CultureInfo.InvariantCulture);
                else if (line.Length > 0) command(line, output);
            }
            else if (lines.IsCompleted) Application.Quit();
        });
    }

    // NAME.MEMBER prints a field or property of the first component that has it (else of the GameObject), or calls a method; NAME.MEMBER = VALUE sets it; NAME.METHOD VALUE calls it with the value.
    public static void command(string line, TextWriter output)
    {
        int dot = line.IndexOf('.');
        int space = line.IndexOf(' ');
        string target = space < 0 ? line : line.Substring(0, space);
        string rest = space < 0 ? null : line.Substring(space + 1).Trim();
        bool set = rest != null && rest.StartsWith("=");
        if (set) rest = rest.Substring(1).Trim();
        // The dot must come before the first space. In "foo bar.baz" the only dot is in the value,
        // so the line is rejected. In "panel.width = 3.5" the target is "panel.width", the value
        // is "3.5" and set is true.
        if (dot < 0 || dot > target.Length) { output.WriteLine("not a command: " + line); return; }
        // The name is split at the first dot, so "a.b.c" gives the name "a" and the member "b.c",
        // which matches no member.
        string name = target.Substring(0, dot), member = target.Substring(dot + 1);

        GameObject gameObject = find(name);
        if (gameObject == null) { output.WriteLine("no GameObject " + name); return; }
        // Candidates are tried in order: the components in the order they were added (Transform
        // first, since the GameObject constructor adds it), then the GameObject itself.
        var candidates = new System.Collections.Generic.List<object>(gameObject.GetComponents());
        candidates.Add(gameObject);
        foreach (object component in candidates)
        {
            Type type = component.GetType();
            FieldInfo field = type.GetField(member, members);
            PropertyInfo property = type.GetProperty(member, members);
            MethodInfo method = null;
            foreach (MethodInfo m in type.GetMethods(members))
                if (m.Name == member && m.GetParameters().Length == (rest == null || set ? 0 : 1)) method = m;
            try
            {
                // The order of priority is field set, property set, field read, property read,
                // then method call. A value given without "=" to a field or property is ignored
                // and the current value is printed. "=" with only a method falls through to "has
                // no".
                if (field != null && set) field.SetValue(component, convert(rest, field.FieldType));
                else if (property != null && set) property.SetValue(component, convert(rest, property.PropertyType));
                else if (field != null) print(field.GetValue(component), output);
                else if (property != null) print(property.GetValue(component), output);
                else if (method != null && !set)
                {
                    // The value goes through convert, so a parameter type that Convert.ChangeType
                    // cannot produce throws here, and the catch below prints it.
                    object result = method.Invoke(component, rest == null ? null : new[] { convert(rest, method.GetParameters()[0].ParameterType) });
                    if (method.ReturnType != typeof(void)) print(result, output);
                }
                else continue;
            }
            catch (Exception e)
            {
                // Invoke and property SetValue wrap a script's exception in a
                // TargetInvocationException. Unwrapping it makes the printed name and message
                // those of the script's own error.
                output.WriteLine((e.InnerException ?? e).GetType().Name + ": " + (e.InnerException ?? e).Message);
            }
            // The search stops at the first candidate with a matching member, even if that member
            // threw.
            return;
        }
        output.WriteLine(name + " has no " + member);
    }

    static object convert(string value, Type type)
    {
        // The invariant culture makes "0.5" parse the same way whatever the machine's locale.
        return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }

    static void print(object value, TextWriter output)
    {
        // Arrays are printed one element per line, and a null value prints "null" instead of an
        // empty line.
        if (value is Array)
            foreach (object element in (Array)value) output.WriteLine(element);
        else output.WriteLine(value == null ? "null" : value);
    }
}
