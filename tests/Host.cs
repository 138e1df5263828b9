/*
 * Tests run one at a time because they share static state, such as singletons, Screen size, the
 * system language and Console output.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// What the Unity host does for the scripts under test: sets serialized fields, runs frames, clicks, and
// keeps the console log.
static class Host
{
    public static void SetField(object target, string field, object value)
    {
        // GetField looks only at the runtime type's own instance fields. A wrong name makes it
        // return null, so the call throws NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    public static T GetField<T>(object target, string field)
    {
        return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
    }

    public static void Frames(float seconds)
    {
        // Time moves in fixed 0.05 s frames, and the count is rounded. For example, 0.25 gives 5
        // frames, 0.9 gives 18, and 0.02 gives none.
        for (int frame = (int)Math.Round(seconds / 0.05f); frame > 0; frame--)
        {
            EngineLoop.Frame(0.05f);
        }
    }

    public static void Click(GameObject obj)
    {
        UnityEngine.UI.Button button = obj.GetComponent<UnityEngine.UI.Button>();
        // A button that is inactive or disabled is silently not clicked, as with a real tap. An
        // object without a Button throws here.
        if (button.isActiveAndEnabled)
        {
            button.onClick.Invoke();
        }
    }

    public static StringWriter CaptureLog()
    {
        StringWriter log = new StringWriter();
        // Console.Out stays redirected, process-wide, until it is set again.
        Console.SetOut(TextWriter.Synchronized(log));
        return log;
    }
}
