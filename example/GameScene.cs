/*
 * Builds a fresh scene for one run: Load clears the engine's static state, creates the root's four
 * managers and hands them to GameRoot, lays out the game UI tree and an inactive end screen, then
 * gives GameLogic its references and starts play. The engine wakes nothing before Play, so every
 * field set here by reflection is in place before any Awake reads it. OpenDialogs, Show and
 * IconText read that tree back by child position. Child position follows the order in which
 * objects were created, so the order of the add calls fixes what these methods return.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scene in code, as the scene file would hold it, and plays it on the engine
/// stand-in. The example and the tests both run this scene.
/// </summary>
public class GameScene
{
    public GameObject game;
    public GameObject end;
    public ConfigManager cfgMgr;
    public GameData gameData;
    public GameLogic gameLogic;
    public EffectManager effMgr;
    public MainWin mainWin;
    public IconCtrl iconFood;
    public IconCtrl iconEnergy;
    public Text txtTech;
    public NoticeBoard noticeBoard;
    public UGUITextFlow txtNotice;
    public AutoCircle circle;
    public Text txtEnd;

    public static GameScene Load()
    {
        // Clears the object and coroutine lists and resets the clock. It must run before the first
        // new GameObject, because the constructor registers each object in that list; otherwise
        // objects from an earlier Load, such as a previous test's, would keep getting frames.
        Engine.NewScene();
        var s = new GameScene();

        var root = new GameObject("GameRoot");
        var gameRoot = root.AddComponent<GameRoot>();
        s.cfgMgr = root.AddComponent<ConfigManager>();
        s.gameData = root.AddComponent<GameData>();
        s.gameLogic = root.AddComponent<GameLogic>();
        s.effMgr = root.AddComponent<EffectManager>();
        set(gameRoot, "cfgMgr", s.cfgMgr);
        set(gameRoot, "gameData", s.gameData);
        set(gameRoot, "gameLogic", s.gameLogic);
        set(gameRoot, "effMgr", s.effMgr);

        s.game = new GameObject("Game");
        s.mainWin = add<MainWin>("MainWin", s.game);
        s.mainWin.txtTitle = add<Text>("Title", s.mainWin.gameObject);
        s.mainWin.txtMain = add<UGUITextFlow>("Main", s.mainWin.gameObject);
        var dialogs = new GameObject("Dialogs");
        dialogs.transform.parent = s.mainWin.transform;
        s.mainWin.dialogPrefab = add<sDialog>("Dialog", dialogs);
        // The inactive template never wakes, so its injected properties stay null. Name is added
        // before Desc, so Show reads the name as child 0 and the description as child 1.
        s.mainWin.dialogPrefab.gameObject.SetActive(false);
        set(s.mainWin.dialogPrefab, "txtName", add<Text>("Name", s.mainWin.dialogPrefab.gameObject));
        set(s.mainWin.dialogPrefab, "txtDesc", add<Text>("Desc", s.mainWin.dialogPrefab.gameObject));

        // An icon shows its key's value over maxValue as a percent, capped at full: food at 2250
        // of 4500 shows 50%, and energy at 300000 of 200000 shows 100%.
        s.iconFood = icon("Food", s.game, "food", 4500);
        s.iconEnergy = icon("Energy", s.game, "energy", 200000);
        s.txtTech = add<Text>("Tech", s.game);
        s.noticeBoard = add<NoticeBoard>("NoticeBoard", s.game);
        s.txtNotice = add<UGUITextFlow>("Notice", s.noticeBoard.gameObject);
        set(s.noticeBoard, "mNotice", s.txtNotice);
        s.circle = add<AutoCircle>("Circle", s.game);
        set(s.circle, "circleOut", add<Image>("Out", s.circle.gameObject));
        set(s.circle, "circleIn", add<Image>("In", s.circle.gameObject));
        s.circle.cMin = 0.2f;
        s.circle.cMax = 0.8f;
        s.circle.rsMin = 30;
        s.circle.rsMax = 90;

        s.end = new GameObject("End");
        // Activating this object is what stops the example's loop, and it is what the timeline
        // test waits for.
        s.end.SetActive(false);
        s.txtEnd = s.end.AddComponent<Text>();
        s.txtEnd.text = "旅程结束";

        set(s.gameLogic, "winMain", s.mainWin);
        set(s.gameLogic, "iconFood", s.iconFood);
        set(s.gameLogic, "iconEnergy", s.iconEnergy);
        set(s.gameLogic, "txtTech", s.txtTech);
        set(s.gameLogic, "game", s.game);
        set(s.gameLogic, "end", s.end);

        Engine.Play();
        return s;
    }

    /// <summary>
    /// The dialogs open now, in the order they opened.
    /// </summary>
    public List<sDialog> OpenDialogs()
    {
        var list = new List<sDialog>();
        // The inactive template is skipped, and a dialog removed by Destroy is no longer in the
        // engine's object list, so neither is counted.
        var parent = mainWin.dialogPrefab.transform.parent;
        for (int i = 0; i < parent.childCount; i++)
        {
            if (parent.GetChild(i).gameObject.activeSelf)
                list.Add(parent.GetChild(i).GetComponent<sDialog>());
        }
        return list;
    }

    /// <summary>
    /// A dialog's button label and text.
    /// </summary>
    public static string Show(sDialog dialog)
    {
        return dialog.transform.GetChild(0).GetComponent<Text>().text + ": " + dialog.transform.GetChild(1).GetComponent<Text>().text;
    }

    public static string IconText(IconCtrl icon)
    {
        return icon.transform.GetChild(1).GetComponent<Text>().text;
    }

    static IconCtrl icon(string name, GameObject parent, string keyValue, int maxValue)
    {
        var icon = add<IconCtrl>(name, parent);
        set(icon, "imgFill", add<Image>("Fill", icon.gameObject));
        set(icon, "txtTab", add<Text>("Tab", icon.gameObject));
        set(icon, "keyValue", keyValue);
        set(icon, "maxValue", maxValue);
        return icon;
    }

    static T add<T>(string name, GameObject parent) where T : Component, new()
    {
        var go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go.AddComponent<T>();
    }

    // Sets a private [SerializeField] field, as the scene file would.
    static void set(object target, string field, object value)
    {
        // Finds only non-public instance fields, and not private ones declared on a base class. A
        // misspelt name makes GetField return null, so this call throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
