using System.Collections.Generic;
using GameCore;
using UnityEngine;

/// <summary>Builds UI the way the scenes hold it (objects inactive until their fields are set).</summary>
static class Ui
{
    public static GameObject Go(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        // The object starts inactive, so it is only activated once it sits under its parent.
        go.SetActive(false);
        if (parent != null) go.transform.parent = parent.transform;
        go.SetActive(active);
        return go;
    }

    public static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component
    {
        // On an inactive object, Awake waits until activation, which leaves time to set the
        // fields.
        return Go(name, parent, active).AddComponent<T>();
    }

    /// <summary>The menu root tagged "UIManager", inactive (activate it once its pages are built).</summary>
    public static MenuRoot Root()
    {
        var ui = Go("UI", null, false);
        ui.tag = "UIManager";
        return ui.AddComponent<MenuRoot>();
    }

    public static T Page<T>(MenuRoot root, string name) where T : Component
    {
        return Add<T>(name, root.gameObject, false);
    }

    public static MenuButton Button(Component page, string message, string variable, bool exclusive = false)
    {
        var b = Add<MenuButton>("Button", page.gameObject);
        b.MessageToSend = message;
        b.VariableToSend = variable;
        b.isExclusive = exclusive;
        return b;
    }

    /// <summary>The buy query (its two messages' keys) and the buy process panels under parent, hidden; the process times out at once.</summary>
    public static MenuBuyProcessPanel BuyPanels(GameObject parent, string[] messages, out MenuBuyPanel buy)
    {
        buy = Add<MenuBuyPanel>("MenuBuy", parent, false);
        buy.msgLabel = Label(buy.gameObject);
        buy.locKeyMsg = messages;
        var process = Add<MenuBuyProcessPanel>("MenuBuyProcess", parent, false);
        process.loader = Add<LoadingPopup>("Loader", process.gameObject);
        process.loader.label = Label(process.loader.gameObject);
        process.timeOut = 0f;
        return process;
    }

    public static UILabel Label(GameObject parent, string name = "Label") { return Add<UILabel>(name, parent); }

    public static void Click(Component c) { c.gameObject.SendMessage("OnClick"); }

    public static GameContext Context(bool withBonjour = false)
    {
        GameContext ctx = ServiceLocator<GameContext>.Instance;
        if (withBonjour)
        {
            ctx.Bonjour = Add<BonjourManager>("EntryPoint");
            // The BonjourManager must survive the scene loads made by mode changes.
            Object.DontDestroyOnLoad(ctx.Bonjour.gameObject);
        }
        return ctx;
    }

    /// <summary>The menu mode loaded and entered (current mode "MenuGameMode").</summary>
    public static MenuGameMode MenuMode()
    {
        MenuGameMode mode = null;
        // The scene builder hands back the mode it creates.
        Host.RegisterScene("MenuGameMode", () => mode = MenuModeObject());
        Context().Modes.ChangeMode("MenuGameMode");
        // Three frames are needed to load the scene and enter the mode.
        Host.Frames(3);
        return mode;
    }

    /// <summary>The menu mode's object with its state, as the menu scene holds it.</summary>
    public static MenuGameMode MenuModeObject()
    {
        var go = Go("MenuGameMode", null, false);
        var state = go.AddComponent<MSMenuState>();
        var mode = go.AddComponent<MenuGameMode>();
        // The entry state is set before activation so that the mode finds it when it wakes.
        mode.EntryState = state;
        go.SetActive(true);
        return mode;
    }

    public static void Buy() { Context().Profile.GetGameModeState().SetBought("com.selmelix.motionsport.fullgame"); }
}

/// <summary>Receives the messages a test scene's widgets send upwards.</summary>
class Inbox : MonoBehaviour
{
    /// <summary>
    /// The method names must match the messages sent, since SendMessage calls them by name.
    /// </summary>
    public List<string> Got = new List<string>();
    void Ok() { Got.Add("Ok"); }
    void Error() { Got.Add("Error"); }
    void Count() { Got.Add("Count"); }
}
