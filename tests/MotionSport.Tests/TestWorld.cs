using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

/// <summary>
/// Puts the engine stand-in and the game's static state back to a fresh start: every test class calls
/// Reset() in its constructor.
/// </summary>
public static class TestWorld
{
    /// <summary>The native stand-in's host setter: 1 = the device has no camera.</summary>
    [DllImport("SkeletonMotion")]
    internal static extern void _SetNoCamera(int none);

    /// <summary>The native stand-in's host setter: the width of the player's body.</summary>
    [DllImport("SkeletonMotion")]
    internal static extern void _SetBodyWidth(float width);

    public static void Reset()
    {
        // Destroy the objects first: their OnDestroy may still reach the singletons.
        UnityEngine.Host.Reset();
        MotionSkeleton.Stop();
        // The native setters go back to their defaults: a camera present and a body width of 0.25.
        _SetNoCamera(0);
        _SetBodyWidth(0.25f);
        BillingStore.TestReset();
        RemoteCompanion.TestReset();
        Localization.language = "English";
        MenuRoot.CanNavigate = true;
        LoadingMgr.IsLoadingInProgress = false;
        LoadingMgr.Ready = false;
        LoadingMgr.LevelToLoad = null;
        LoadingMgr.context = null;
        BKMessageBox.CurrentData = new BKMessageBoxData();
        BKMessageBox.LastResult = BKMessageBoxResult.MBR_None;

        Assembly game = typeof(GameCore.GameContext).Assembly;
        // The open generic type is compared with each closed base type.
        Type locator = game.GetType("GameCore.ServiceLocator`1");
        foreach (Type type in SafeTypes(game))
        {
            // Every ServiceLocator<T> singleton (GameContext, CameraManager, GameSettings, StoreServices...).
            Type baseType = type.BaseType;
            // Only closed bases hold a static field that can be cleared.
            if (baseType != null && baseType.IsGenericType && !baseType.ContainsGenericParameters
                && baseType.GetGenericTypeDefinition() == locator)
            {
                baseType.GetField("s_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            }
            // An open generic type's static fields cannot be set through reflection.
            if (type.ContainsGenericParameters)
            {
                continue;
            }
            // Static events, handlers and engine objects kept across scenes (BKButton.current, ...).
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                // Constants cannot be set, and read-only fields are left as they are.
                if (field.IsLiteral || field.IsInitOnly)
                {
                    continue;
                }
                // Only delegates and engine objects are cleared here; other static values are
                // reset by name above.
                if (typeof(Delegate).IsAssignableFrom(field.FieldType)
                    || typeof(UnityEngine.Object).IsAssignableFrom(field.FieldType))
                {
                    field.SetValue(null, null);
                }
            }
        }
    }

    static Type[] SafeTypes(Assembly assembly)
    {
        try
        {
            return assembly.GetTypes();
        }
        catch (ReflectionTypeLoadException e)
        {
            // When some types fail to load, the ones that did load still get reset.
            return e.Types.Where(t => t != null).ToArray();
        }
    }
}
