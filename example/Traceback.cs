// The start's third entry (`traceback`): the Traceback SDK's part and no more. The SDK finds each integration class
// in the game's assembly, makes it (its constructor and instance are private, so by reflection) and reads what it
// declares.
using System;
using System.Linq;
using System.Reflection;
using Soomla.Traceback.Integrations;

public static class Traceback
{
    public static int Run()
    {
        Type[] found = typeof(NativeTracebackIntegration).Assembly.GetTypes()
            .Where(t => t.IsSubclassOf(typeof(NativeTracebackIntegration)) && !t.IsAbstract).OrderBy(t => t.FullName).ToArray();
        foreach (Type t in found)
        {
            PropertyInfo instance = t.GetProperty("Instance", BindingFlags.NonPublic | BindingFlags.Static);
            var integration = (NativeTracebackIntegration)(instance != null ? instance.GetValue(null) : Activator.CreateInstance(t, true));
            Console.WriteLine("[traceback] " + t.FullName + ": name " + integration.GetIntegrationName() + ", display name " + integration.GetIntegrationDisplayName()
                + ", version " + integration.GetIntegrationVersion() + ", dependencies [" + string.Join(", ", integration.GetDependencies()) + "]"
                + ", iOS class \"" + integration.GetiOSClassName() + "\", Android class \"" + integration.GetAndroidClassName() + "\"");
        }
        Console.WriteLine("[traceback] " + found.Length + " integration(s)");
        return found.Length > 0 ? 0 : 1;
    }
}
