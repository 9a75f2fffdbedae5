/*
 * Builds the StartPage scene and a CommonUIRoot message box from code, runs the load and thirty
 * frames, then prints the coins label, gift collider, music source, weapon list and level map.
 * Both builders are registered before the level loads, and the reports are read only after the
 * frames have run. Child<T> lays out each object path the way the editor hierarchy names it and
 * reuses any part already made, so several paths can share one branch.
 */
using System;
using UnityEngine;

/// <summary>
/// The start: does the host's part for the first scene, StartPage. It assembles the scene's objects as the
/// editor asset holds them, runs a second of frames and prints what the screen would show.
/// </summary>
public static class Program
{
    public static void Main()
    {
        EngineHost.RegisterPrefab("CommonUIRoot", BuildMessageBox);
        EngineHost.RegisterScene(Global.startPage, BuildStartPage);
        Application.LoadLevel(Global.startPage);
        for (int i = 0; i < 30; i++)
        {
            EngineHost.Frame();
        }

        StartHunt startHunt = UnityEngine.Object.FindObjectOfType<StartHunt>();
        AudioSource music = GameObject.Find("AudioManager").GetComponent<AudioSource>();
        Console.WriteLine("Scene: " + Application.loadedLevelName);
        Console.WriteLine("Coins: " + startHunt._coinsLbl.text);
        Console.WriteLine("Gift: " + (startHunt.gift.enabled ? "on" : "off"));
        Console.WriteLine("Music: " + (music.isPlaying ? music.clip.name : "none"));
        Console.WriteLine("Weapons:");
        foreach (Weapon weapon in Data.weaponList)
        {
            // Owned means free or bought, as GunShop.IsOwned decides from PlayerPrefs.
            Console.WriteLine("  " + weapon.id + " " + weapon.name + ", price " + weapon.sellPrice
                + (GunShop.IsOwned(weapon) ? ", owned" : ""));
        }
        Console.WriteLine("Levels:");
        foreach (var level in Data.levelMap)
        {
            // The key is the level's index, the same number LevelManager looks levels up by.
            Console.WriteLine("  " + level.Key + " " + level.Value.title + " (" + level.Value.mode + "): " + level.Value.state);
        }
    }

    static void BuildStartPage()
    {
        var audio = new GameObject("AudioManager", typeof(AudioSource));
        audio.AddComponent<AudioManager>();

        var options = new GameObject("Options");
        options.AddComponent<TweenAlpha>();
        // Makes Contains, Option, Music and Slider under Options and puts the slider on the last
        // one; the next call finds Contains and Option again and adds only Sound and its Slider.
        Child<UISlider>(options, "Contains/Option/Music/Slider");
        Child<UISlider>(options, "Contains/Option/Sound/Slider");
        Child<UISprite>(options, "Contains/Btn_Back");
        Child<UISprite>(options, "Contains/Btn_Rate");
        Options panel = options.AddComponent<Options>();

        var hunt = new GameObject("StartHunt").AddComponent<StartHunt>();
        hunt.weaponPath = "Data/Weapon";
        hunt.levelPath = "Data/Level";
        hunt._options = panel;
        hunt._coinsLbl = new GameObject("CoinsLbl").AddComponent<UILabel>();
        hunt.flow = new GameObject("Flow", typeof(MeshRenderer));
        hunt.gift = new GameObject("Gift").AddComponent<BoxCollider>();
    }

    static GameObject BuildMessageBox()
    {
        var root = new GameObject("CommonUIRoot");
        CommonUIDetail detail = root.AddComponent<CommonUIDetail>();
        detail._tween = root.AddComponent<TweenAlpha>();
        detail._titleLbl = Child<UILabel>(root, "Title");
        detail._contentLbl = Child<UILabel>(root, "Content");
        for (int i = 0; i < detail.buttonGroups.Length; i++)
        {
            // One child per slot, named Buttons0, Buttons1 and so on; the number of slots comes
            // from the length of CommonUIDetail's array.
            detail.buttonGroups[i] = Child<Transform>(root, "Buttons" + i).gameObject;
        }
        return root;
    }

    /// <summary>Makes the objects along path under parent and adds T to the last one.</summary>
    static T Child<T>(GameObject parent, string path) where T : Component
    {
        Transform at = parent.transform;
        foreach (string part in path.Split('/'))
        {
            // Transform.Find with a single name looks only among the direct children, so each pass
            // of the loop goes one level down.
            Transform next = at.Find(part);
            if (next == null)
            {
                next = new GameObject(part).transform;
                next.parent = at;
            }
            at = next;
        }
        // Returns a T already on the last object instead of adding a second one.
        return at.GetComponent<T>() ?? at.gameObject.AddComponent<T>();
    }
}
