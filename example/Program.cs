using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

// The host: loads the splash scene, then reads one action a line from standard input until it ends.
//   wait <seconds>             runs frames for that long
//   <Type>.<Method> [arg]      calls that public method on the active scene's component of that
//                              type, as a button press does
Scenes.Register();
SceneManager.LoadScene(0);
Assembly[] assemblies = { typeof(GameManager).Assembly, typeof(Engine).Assembly };
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] parts = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
    if (parts.Length == 0)
        continue;
    if (parts[0] == "wait")
    {
        Engine.Run(float.Parse(parts[1], CultureInfo.InvariantCulture));
        continue;
    }
    string[] call = parts[0].Split('.');
    Type type = assemblies.SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.Name == call[0] && typeof(Component).IsAssignableFrom(t));
    UnityEngine.Object target = type == null ? null : UnityEngine.Object.FindObjectOfType(type);
    MethodInfo method = type?.GetMethods().FirstOrDefault(m => m.Name == call.Last() && m.GetParameters().Length == parts.Length - 1);
    if (!target || method == null)
    {
        Console.Error.WriteLine("No active " + parts[0] + " to call");
        continue;
    }
    try
    {
        object[] arguments = parts.Length > 1 ? new[] { Convert.ChangeType(parts[1], method.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) } : null;
        method.Invoke(target, arguments);
    }
    catch (Exception e)
    {
        Console.Error.WriteLine(parts[0] + ": " + (e.InnerException ?? e).Message);
    }
}
