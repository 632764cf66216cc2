// Plays the engine's part, which these machines lack: loads the scene in code, calls Awake, Start
// and Update on the game's scripts, and passes on clicks and animation events read from standard
// input. Its printout stands in for the renderer.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static ShopManager shop;
    public static GameObject player;
    public static GameObject enemy;

    public static void Main(string[] args)
    {
        // Makes float.Parse and the F2 number formats use '.' whatever the machine's locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        LoadScene(args);
        Console.WriteLine(Describe());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 3 && words[0] == "player")
            {
                player.transform.position = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
            }
            else if (words.Length == 1 && (words[0] == "destroySimpleEnemy" || words[0] == "disableCollider"))
            {
                // After destroySimpleEnemy the enemy compares equal to null, so later events for
                // it are skipped.
                if (enemy != null)
                {
                    enemy.SendMessage(words[0]);
                }
            }
            else if (words.Length == 1 && !Click(words[0]))
            {
                Console.WriteLine(words[0] + " cannot be clicked");
            }
            Frame();
            Console.WriteLine(Describe());
        }
    }

    // The scene as the editor holds it, each KEY=VALUE argument a saved PlayerPrefs int.
    public static void LoadScene(params string[] prefs)
    {
        // Clearing first lets the tests call LoadScene again and again without objects or prefs
        // left over from an earlier load.
        GameObject.scene.Clear();
        PlayerPrefs.DeleteAll();
        foreach (string pref in prefs)
        {
            string[] pair = pref.Split('=');
            // An argument without '=' or with a non-integer value throws here.
            PlayerPrefs.SetInt(pair[0], int.Parse(pair[1]));
        }

        // Created first, so SendToAll, which walks the scene in load order, gives it each message
        // before any other object.
        new GameObject("ScoreManager").AddComponent<ScoreManager>();
        player = new GameObject("LightSphere") { tag = "_LightSphere" };
        enemy = new GameObject("SimpleEnemy");
        enemy.AddComponent<SimpleEnemy>().speed = 2;
        enemy.AddComponent<CapsuleCollider2D>();
        enemy.transform.position = new Vector3(6, 8, 0);

        GameObject panel = new GameObject("ShopPanel");
        panel.AddComponent<Animator>().SetBool("ShowShopPanel", true);
        shop = panel.AddComponent<ShopManager>();
        shop.audioFX = panel.AddComponent<AudioSource>();
        shop.title = new GameObject("Title");
        shop.title.SetActive(false);
        foreach (string name in ButtonNames())
        {
            // Each public Button field of ShopManager gets a child button of the panel, stored
            // into that field by reflection as the editor would.
            Button button = new GameObject(name, panel.transform).AddComponent<Button>();
            button.gameObject.AddComponent<Image>();
            typeof(ShopManager).GetField(name).SetValue(shop, button);
            // GET buttons start unclickable; the tests expect the first frame to turn them on from
            // 500 stars.
            if (name.EndsWith("GET"))
            {
                button.interactable = false;
            }
            else if (name.EndsWith("SET"))
            {
                // Of the SET buttons only the standard one starts clickable and shows its Equipped
                // label; Equipped() later reads that label.
                button.interactable = name == "standardBtnSET";
                new GameObject("Text", button.transform);
                new GameObject("Equipped", button.transform).SetActive(name == "standardBtnSET");
            }
        }
        // The hidden image keeps startBtn out of Clickable; the closing test expects clicking
        // closeBtn to turn it on.
        shop.startBtn.image.enabled = false;

        // With the enemy's speed 2, the tests expect 0.5 units per frame: from (6, 8), 10 units
        // off the player at the origin, to (5.7, 7.6).
        Time.deltaTime = 0.25f;
        // Every object gets Awake before any gets Start, then one Update frame runs, so callers
        // see the scene after its first frame.
        SendToAll("Awake");
        SendToAll("Start");
        Frame();
    }

    public static void Frame()
    {
        SendToAll("Update");
    }

    // Clicks a ShopManager button by its field name, as the UI does: only when it can be clicked.
    public static bool Click(string name)
    {
        Button button = FindButton(name);
        if (button == null || !Clickable(button))
        {
            return false;
        }
        button.onClick.Invoke();
        return true;
    }

    public static string Describe()
    {
        string equipped = string.Join(" ", Equipped());
        string clickable = string.Join(" ", ButtonNames().Where(n => Clickable(FindButton(n))));
        string enemyState = enemy == null ? "gone" : $"at {enemy.transform.position} rotation {enemy.transform.rotation} collider {(enemy.GetComponent<CapsuleCollider2D>().enabled ? "on" : "off")}";
        return $"Stars {PlayerPrefs.GetInt("Stars")} PlayerSphere {PlayerPrefs.GetInt("PlayerSphere")} equipped {equipped} ShowShopPanel {shop.GetComponent<Animator>().GetBool("ShowShopPanel")} title {(shop.title.activeInHierarchy ? "shown" : "hidden")} start image {(shop.startBtn.image.enabled ? "on" : "off")}\n"
            + $"  clickable: {clickable}\n  enemy {enemyState} score {ScoreManager.instance.score}";
    }

    // A ShopManager button by its field name, or null.
    public static Button FindButton(string name)
    {
        // Null for a name that is no public field of ShopManager, or whose field holds no Button.
        return typeof(ShopManager).GetField(name)?.GetValue(shop) as Button;
    }

    // The SET buttons that show their "Equipped" label.
    public static string[] Equipped()
    {
        // Relies on LoadScene having given every SET button an Equipped child; Transform.Find
        // finds it even when hidden, and activeInHierarchy decides.
        return ButtonNames().Where(n => n.EndsWith("SET") && FindButton(n).transform.Find("Equipped").gameObject.activeInHierarchy).ToArray();
    }

    private static void SendToAll(string methodName)
    {
        // Walks a copy, since scripts may create or Destroy objects mid-walk.
        foreach (GameObject obj in GameObject.scene.ToList())
        {
            obj.SendMessage(methodName);
        }
    }

    private static bool Clickable(Button button)
    {
        // activeInHierarchy also fails when a parent is inactive, so hiding a button's parent
        // blocks clicks on it.
        return button.interactable && button.image.enabled && button.gameObject.activeInHierarchy;
    }

    private static string[] ButtonNames()
    {
        return typeof(ShopManager).GetFields().Where(f => f.FieldType == typeof(Button)).Select(f => f.Name).ToArray();
    }
}
