// Stand-in for HarmonyX, the Harmony that the mod loader ships: it reads the patch attributes as
// HarmonyX does and hands each patch to Lib.Harmony, which does the patching.
extern alias Lib;

using System;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace HarmonyLib;

public enum ArgumentType
{
    Normal,
    Ref,
}

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = true)]
public class HarmonyPatch : Attribute
{
    public Type DeclaringType { get; }
    public string MethodName { get; }
    public Type[] ArgumentTypes { get; }

    public HarmonyPatch()
    {
    }

    public HarmonyPatch(Type declaringType, string methodName)
    {
        DeclaringType = declaringType;
        MethodName = methodName;
    }

    public HarmonyPatch(Type declaringType, string methodName, Type[] argumentTypes, ArgumentType[] argumentVariations)
        : this(declaringType, methodName)
    {
        ArgumentTypes = argumentTypes
            .Select((type, i) => argumentVariations[i] == ArgumentType.Ref ? type.MakeByRefType() : type)
            .ToArray();
    }
}

public class HarmonyPrefix : Attribute
{
}

public class HarmonyPostfix : Attribute
{
}

public class Harmony
{
    private readonly Lib::HarmonyLib.Harmony harmony;

    public Harmony(string id)
    {
        harmony = new Lib::HarmonyLib.Harmony(id);
    }

    // Patches with every type of the calling assembly, so this must not be inlined into the caller.
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void PatchAll()
    {
        foreach (var type in Assembly.GetCallingAssembly().GetTypes())
        {
            PatchAll(type);
        }
    }

    // A prefix carries [HarmonyPrefix] or is named Prefix, a postfix carries [HarmonyPostfix]; each
    // patches every target of its own [HarmonyPatch] attributes, else those of its class.
    public void PatchAll(Type type)
    {
        foreach (var method in type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.DeclaredOnly))
        {
            bool prefix = method.IsDefined(typeof(HarmonyPrefix)) || method.Name == "Prefix";
            bool postfix = method.IsDefined(typeof(HarmonyPostfix));
            if (!prefix && !postfix)
            {
                continue;
            }
            var targets = method.GetCustomAttributes<HarmonyPatch>().ToArray();
            if (targets.Length == 0)
            {
                targets = type.GetCustomAttributes<HarmonyPatch>().ToArray();
            }
            foreach (var target in targets.Where(target => target.DeclaringType != null))
            {
                var original = Lib::HarmonyLib.AccessTools.Method(target.DeclaringType, target.MethodName, target.ArgumentTypes);
                var patch = new Lib::HarmonyLib.HarmonyMethod(method);
                harmony.Patch(original, prefix ? patch : null, postfix ? patch : null);
            }
        }
    }
}
