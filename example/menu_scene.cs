// Does the engine's part for the menu scene, on the stand-ins of stubs/: builds the scene, fills
// main_menu's inspector fields, calls Awake and Start, then runs one frame for each input.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

public static class menu_scene
{
    public static main_menu menu;

    // How long the scene makes each array that the code reads.
    static readonly Dictionary<string, int> lengths = new Dictionary<string, int>
    {
        ["level_btn"] = 11, ["hot_games_btn"] = 3, ["shield_btn"] = 5, ["mission_selection_btn"] = 3, ["customStyles"] = 19
    };

    static int places;

    public static void Main(string[] args)
    {
        Build();
        foreach (string input in args)
        {
            Frame(input);
        }
        Console.WriteLine($"level_no {GameManager.level_no}, isSoundMute {GameManager1.isSoundMute}, isMusicMute {GameManager1.isMusicMute}, shield_value {main_menu.shield_value}");
    }

    public static void Build(bool ads = true)
    {
        GameObject.scene.Clear();
        Application.identifier = "com.example.game.main";
        Screen.width = 1280;
        Screen.height = 800;
        places = 0;
        GameObject menu_obj = new GameObject("menu");
        menu = menu_obj.AddComponent<main_menu>();
        menu_obj.AddComponent<store>();
        foreach (FieldInfo field in typeof(main_menu).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
        {
            field.SetValue(menu, Fill(field.Name, field.FieldType));
        }
        menu.skin = new GUISkin { customStyles = (GUIStyle[])Fill("customStyles", typeof(GUIStyle[])) };
        menu.share_script = menu_obj.AddComponent<Share>();
        menu.moreGames = new GameObject("moreGames");
        menu.moreGames.SetActive(false);
        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioSource>();
        camera.AddComponent<click_sound>().click = new AudioClip { name = "click" };
        if (ads)
        {
            new GameObject("ads") { tag = "ads_obj" }.AddComponent<AdsManager>();
        }
        Call("Awake", false);
        Call("Start", false);
    }

    // Each style and texture is named after its field; each rect is a place of its own.
    static object Fill(string name, Type type)
    {
        if (type == typeof(Rect))
        {
            int n = places++;
            return new Rect(n % 10 * 128 + 14, n / 10 * 130 + 15, 100, 100);
        }
        if (type == typeof(GUIStyle))
        {
            return new GUIStyle { name = name };
        }
        if (type == typeof(Texture2D))
        {
            return new Texture2D { name = name };
        }
        if (!type.IsArray)
        {
            return null;
        }
        Array array = Array.CreateInstance(type.GetElementType(), lengths[name.TrimEnd('R')]);
        for (int i = 0; i < array.Length; i++)
        {
            array.SetValue(Fill($"{name}[{i}]", type.GetElementType()), i);
        }
        return array;
    }

    // An input is a Rect field of main_menu (clicked at its centre), Escape, a public method of
    // main_menu with an int after a colon where it takes one, or WIDTHxHEIGHT.
    public static void Frame(string input)
    {
        Console.WriteLine("== " + input);
        Input.keyUp = input == "Escape" ? KeyCode.Escape : KeyCode.None;
        Input.clickPoint = null;
        Match size = Regex.Match(input, @"^(\d+)x(\d+)$");
        Match name = Regex.Match(input, @"^(\w+)(?::(-?\d+)|\[(\d+)\])?$");
        MethodInfo method = typeof(main_menu).GetMethod(name.Groups[1].Value);
        if (size.Success)
        {
            Screen.width = int.Parse(size.Groups[1].Value);
            Screen.height = int.Parse(size.Groups[2].Value);
        }
        else if (method != null)
        {
            method.Invoke(menu, name.Groups[2].Success ? new object[] { int.Parse(name.Groups[2].Value) } : null);
        }
        else if (input != "Escape")
        {
            object value = typeof(main_menu).GetField(name.Groups[1].Value).GetValue(menu);
            Rect r = name.Groups[3].Success ? ((Rect[])value)[int.Parse(name.Groups[3].Value)] : (Rect)value;
            Input.clickPoint = new Vector3((r.x + r.width / 2) * Screen.width / 1280, (r.y + r.height / 2) * Screen.height / 800, 0);
        }
        Call("Update", true);
        Call("OnGUI", true);
    }

    // Calls the method on each behaviour of each active GameObject that has it; as in Unity, GUI.matrix
    // starts as the identity in each call.
    static void Call(string name, bool only_enabled)
    {
        foreach (GameObject game_object in GameObject.scene.ToArray())
        {
            foreach (Behaviour behaviour in game_object.GetComponents<Behaviour>())
            {
                MethodInfo method = behaviour.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (game_object.activeSelf && (behaviour.enabled || !only_enabled) && method != null)
                {
                    GUI.matrix = Matrix4x4.identity;
                    method.Invoke(behaviour, null);
                }
            }
        }
    }
}
