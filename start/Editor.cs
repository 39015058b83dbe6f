// The start: it plays the Unity editor's part. It builds the two scenes in code (Scenes.cs), runs the frames,
// 1/60 s of game time each, and turns the commands typed on standard input, one a line, into input.
using System;
using System.Globalization;
using System.Linq;
using Steamworks;
using TMPro;
using Unity.Netcode;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Editor
{
    public const float FrameTime = 1f / 60f;

    public static void Main()
    {
        Boot();
        string line;
        while ((line = Console.ReadLine()) != null) Run(line);
    }

    // A fresh run: Steam signed out, nothing loaded, then the "Lobby" scene, as pressing Play does.
    public static void Boot()
    {
        SteamClient.Shutdown();
        World.Reset();
        SceneManager.scenes["Lobby"] = Scenes.Lobby;
        SceneManager.scenes["Game"] = Scenes.Game;
        SceneManager.LoadScene("Lobby");
        Frame();
    }

    static void Frame()
    {
        SteamClient.RunCallbacks();
        World.Frame(FrameTime);
    }

    public static void Run(string line)
    {
        line = line.Trim();
        if (line == "" || line.StartsWith("#")) return;
        if (line == "show") { Frame(); Show(); return; }
        string[] words = line.Split(' ', 2);
        string rest = words.Length > 1 ? words[1].Trim() : "";
        try
        {
            if (words[0] == "wait")
            {
                int frames = (int)Math.Round(float.Parse(rest, CultureInfo.InvariantCulture) / FrameTime);
                for (int i = 1; i < frames; i++) Frame();
            }
            else if (!Command(words[0], rest))
            {
                Console.WriteLine("unknown command: " + line);
                return;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(line + ": " + e.Message);
        }
        Frame();
    }

    static bool Command(string command, string rest)
    {
        switch (command + (command == "scroll" || command == "friend" ? " " + rest.Split(' ')[0] : ""))
        {
            case "press": Input.Press(Enum.Parse<KeyCode>(rest)); break;
            case "click": Input.Click(); break;
            case "scroll up": Input.Scroll(1); break;
            case "scroll down": Input.Scroll(-1); break;
            case "goto": GoTo(rest); break;
            case "host": Need<GameManager>("GameManager").HostButton(); break;
            case "client": Need<GameManager>("GameManager").ClientButton(); break;
            case "address": TypeInto("AddressInput", rest); break;
            case "port": TypeInto("PortInput", rest); break;
            case "start": StartGame(Need<SteamLobbyManager>("SteamLobbyManager")); break;
            case "join": UnityEngine.Object.FindObjectsOfType<SteamInviteBTN>().Last().JoinFriend(); break;
            case "friend joins": Console.WriteLine(SteamMatchmaking.FriendJoins(rest.Split(' ', 2)[1])); break;
            case "friend invites": Console.WriteLine(SteamMatchmaking.FriendInvites(rest.Split(' ', 2)[1])); break;
            case "friend starts": Console.WriteLine(SteamMatchmaking.FriendStarts(rest.Split(' ', 2)[1])); break;
            default: return false;
        }
        return true;
    }

    // The Start Game button can be clicked only while it is shown.
    static void StartGame(SteamLobbyManager lobby)
    {
        if (lobby.startGameBTN.gameObject.activeInHierarchy) lobby.StartGame();
        else Console.WriteLine("The Start Game button is not shown");
    }

    static T Need<T>(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go == null) throw new InvalidOperationException("no " + name + " in this scene");
        return go.GetComponent<T>();
    }

    // Typing into an input field: its value-changed event calls GameManager.OnValueChanged, as the scene wires it.
    static void TypeInto(string field, string text)
    {
        Need<TMP_InputField>(field).text = text;
        Need<GameManager>("GameManager").OnValueChanged();
    }

    // The first-person controller's part: the player stands D units in front of NAME, the camera facing it.
    static void GoTo(string rest)
    {
        string[] words = rest.Split(' ');
        bool hasDistance = words.Length > 1 && float.TryParse(words[^1], NumberStyles.Float, CultureInfo.InvariantCulture, out _);
        float distance = hasDistance ? float.Parse(words[^1], CultureInfo.InvariantCulture) : 1.5f;
        Vector3 target = Need<Transform>(string.Join(" ", hasDistance ? words[..^1] : words)).position;
        NetworkObject player = NetworkManager.Singleton == null ? null : NetworkManager.Singleton.LocalClient.PlayerObject;
        if (player == null) throw new InvalidOperationException("no player: host first");
        player.transform.position = target - new Vector3(0, 0, distance);
        player.GetComponent<PlayerScript>().Camera.transform.LookAt(target);
    }

    // What the screen shows: every active text, and the hotbar slot that the slot UI highlights.
    static void Show()
    {
        foreach (TMP_Text text in UnityEngine.Object.FindObjectsOfType<TMP_Text>()) Console.WriteLine(text.name + ": " + text.text.Replace("\n", "\\n"));
        foreach (Image image in UnityEngine.Object.FindObjectsOfType<Image>().Where(i => i.color.Equals(Color.green))) Console.WriteLine("highlighted: " + image.name);
    }
}
