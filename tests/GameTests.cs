/*
 * Each test loads a fresh scene, advances simulated time with Engine.Run or Engine.Frame, and
 * checks the UI texts, the GameData values and the config tables read from the Resources folder
 * beside the test build. Engine.Run(0) plays exactly one frame, the one that calls Start, because
 * Run keeps playing while no frame has been played yet. Nothing sleeps, so seconds of game time
 * cost only loop iterations.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in's state is static, as Unity's is.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    [Fact]
    public void StartShowsStartEventIconsAndTech()
    {
        var s = GameScene.Load();
        // Run(0.2) plays frames at 0, 0.02 and so on up to 0.2 s. That is too little time to write
        // the whole description, so the shown text must be a non-empty strict prefix of it.
        Engine.Run(0.2f);
        var start = s.gameData.GetEvent("start");
        Assert.Equal(start.title, s.mainWin.txtTitle.text);
        Assert.NotEmpty(s.mainWin.txtMain.text);
        Assert.StartsWith(s.mainWin.txtMain.text, start.desc);
        Assert.NotEqual(start.desc, s.mainWin.txtMain.text);
        Engine.Run(3);
        Assert.Equal(start.desc, s.mainWin.txtMain.text);
        Assert.Equal("100%", GameScene.IconText(s.iconFood));
        Assert.Equal("100%", GameScene.IconText(s.iconEnergy));
        Assert.Equal("科技:38724", s.txtTech.text);
    }

    [Fact]
    public void TimelineFiresEventsAndEnds()
    {
        var s = GameScene.Load();
        // Each tick is 5 s, so the test expects e1 by 15 s, e2 by 30 s and so on up to e5 by 75 s,
        // with the end screen shown only from the 16th tick, at 80 s.
        var events = new[] { null, null, "e1", null, null, "e2", null, null, "e3", null, null, "earth", null, null, "e5" };
        Engine.Run(0);
        for (int tick = 1; tick <= 16; tick++)
        {
            var food = s.gameData.GetValue<int>("food");
            Engine.Run(5);
            Assert.Equal(food + s.gameData.GetValue<int>("foodUD"), s.gameData.GetValue<int>("food"));
            if (tick <= 15 && events[tick - 1] != null)
            {
                var evt = s.gameData.GetEvent(events[tick - 1]);
                Assert.Equal(evt.title, s.mainWin.txtTitle.text);
                Assert.StartsWith(s.mainWin.txtMain.text, evt.desc);
            }
            Assert.Equal(tick == 16, s.end.activeSelf);
        }
        Assert.False(s.game.activeSelf);
        Assert.False(s.game.activeInHierarchy);
    }

    [Fact]
    public void OptionsOpenAsDialogsAndChoosingOneRunsEffectsResultAndNext()
    {
        var s = GameScene.Load();
        Engine.Run(0);
        // Stopping 0.1 s short of the start event's time, then going 0.2 s further, brackets the
        // moment its options open.
        Engine.Run(s.gameData.GetEvent("start").time - 0.1f);
        Assert.Empty(s.OpenDialogs());
        Engine.Run(0.2f);
        Assert.Equal(new[] { "唤醒: 唤醒一部分船员。", "沉睡: 让所有人继续沉睡。" }, s.OpenDialogs().Select(GameScene.Show));

        // o6: energy -5000, then r1: mood below 0 costs 300 food, then the next event "earth".
        s.mainWin.LoadEvents("e3");
        Engine.Run(s.gameData.GetEvent("e3").time);
        Assert.Equal(4, s.OpenDialogs().Count);
        var energy = s.gameData.GetValue<int>("energy");
        var food = s.gameData.GetValue<int>("food");
        s.OpenDialogs().Single(d => GameScene.Show(d).StartsWith("回应")).OnClick();
        Assert.Equal(energy - 5000, s.gameData.GetValue<int>("energy"));
        Assert.Equal(food - 300, s.gameData.GetValue<int>("food"));
        Assert.Equal("地球", s.mainWin.txtTitle.text);
        // OnClick runs without a frame being played, and the stub's Destroy is immediate, so the
        // clicked dialog is already gone from this count.
        Assert.Equal(3, s.OpenDialogs().Count);
    }

    [Fact]
    public void NoticeBoardShowsANoticeFromTheTable()
    {
        var s = GameScene.Load();
        Engine.Run(3);
        var notices = s.cfgMgr.GetDataByName<NoticeVO>("NoticeVO").Select(n => n.desc);
        Assert.Contains(s.txtNotice.text, notices);
    }

    [Fact]
    public void IconsShowPercentCappedAtFull()
    {
        var s = GameScene.Load();
        Engine.Run(0);
        s.gameData.SetValue("food", 2250);
        s.gameData.SetValue("energy", 300000);
        s.gameLogic.UIRefresh();
        Assert.Equal("50%", GameScene.IconText(s.iconFood));
        Assert.Equal("100%", GameScene.IconText(s.iconEnergy));
    }

    [Fact]
    public void RingsTurnWithFillWithinRangeAtEachReroll()
    {
        var s = GameScene.Load();
        var rings = new[] { s.circle.transform.GetChild(0).GetComponent<Image>(), s.circle.transform.GetChild(1).GetComponent<Image>() };
        Engine.Run(0);
        // fRSOut changes only at a reroll, so each change is the point at which to check the new
        // speed and both fills. 200 frames at 0.02 s cover 4 s.
        var speed = s.circle.fRSOut;
        int rerolls = 0;
        for (int i = 0; i < 200; i++)
        {
            Engine.Frame();
            if (s.circle.fRSOut == speed)
                continue;
            rerolls++;
            speed = s.circle.fRSOut;
            Assert.InRange(speed, s.circle.rsMin, s.circle.rsMax);
            foreach (var ring in rings)
                Assert.InRange(ring.fillAmount, s.circle.cMin, s.circle.cMax);
        }
        Assert.True(rerolls >= 3);
        foreach (var ring in rings)
            Assert.InRange(ring.transform.localEulerAngles.z, 1f, 359f);
    }

    [Fact]
    public void TablesAreReadAsTypedRows()
    {
        var s = GameScene.Load();
        Engine.Run(0);
        var effects = s.cfgMgr.GetDataByName<EffectVO>("EffectVO");
        Assert.Contains(effects, e => e.id == "f_if_mood" && e.effect == "IFThen" && e.param.SequenceEqual(new[] { "mood", "Ls", "0", "f_food_loss" }));
        Assert.Equal(new[] { "o1", "o2" }, s.gameData.GetEvent("start").options);
        Assert.Equal("earth", s.gameData.GetOption("o6").next);
        Assert.Equal("方舟号离开了地球。\n船员们在冷冻舱中沉睡。", s.gameData.GetEvent("start").desc);
        Assert.Equal("不开护盾,\n直接穿过去。", s.gameData.GetOption("o4").desc);
        // An unknown table name gives null, not an empty array.
        Assert.Null(s.cfgMgr.GetDataByName<EventVO>("NoSuchVO"));

        // A table saved with CRLF and a blank line still loads.
        var crlf = Path.Combine(AppContext.BaseDirectory, "Resources", "Config", "CrlfVO.txt");
        // The table name comes from the file name without its extension. Each line is an id, a tab
        // and a JSON row; here the lines end in CRLF and an empty line sits between the two rows.
        File.WriteAllText(crlf, "n1\t{\"id\":\"n1\",\"desc\":\"甲\"}\r\n\r\nn2\t{\"id\":\"n2\",\"desc\":\"乙\"}\r\n");
        try
        {
            s.cfgMgr.LoadConfig();
        }
        finally
        {
            // Deleting the file in finally keeps a failed load from leaving it behind for later
            // tests; the rows already read stay in cfgMgr after the file is gone.
            File.Delete(crlf);
        }
        Assert.Equal(new[] { "甲", "乙" }, s.cfgMgr.GetDataByName<NoticeVO>("CrlfVO").Select(n => n.desc));
    }

    [Fact]
    public void InjectedPropertiesAreFilledOnWake()
    {
        var s = GameScene.Load();
        // No frame is run here, because Load's call to Play already woke every active object,
        // which is when injection happens.
        Assert.Same(s.gameData, s.iconFood.gData);
        Assert.Same(s.cfgMgr, s.noticeBoard.cfgMgr);
        Assert.Same(s.gameLogic, s.effMgr.gLogic);
        // The template is inactive, so it never woke and was never injected.
        Assert.Null(s.mainWin.dialogPrefab.gData);
    }

    [Fact]
    public void EffectHandlers()
    {
        var s = GameScene.Load();
        Engine.Run(0);
        var data = s.gameData;

        // AddInt on a key never set starts from 0.
        s.effMgr.AddInt(new[] { "fresh", "3" });
        Assert.Equal(3, data.GetValue<int>("fresh"));

        data.SetValue("k", 5);
        // Each tuple holds an operator, a right-hand value and whether the test against k = 5 is
        // met. f_food_up adds 500 when the test is met, so Gt 4 gives +500 and LE 4 gives nothing.
        foreach (var (opt, cmp, meet) in new[] { ("Eq", 5, true), ("Gt", 4, true), ("Ls", 4, false), ("GE", 5, true), ("LE", 4, false), ("Ne", 4, false) })
        {
            var food = data.GetValue<int>("food");
            s.effMgr.IFThen(new[] { "k", opt, cmp.ToString(), "f_food_up" });
            Assert.Equal(meet ? food + 500 : food, data.GetValue<int>("food"));
        }

        // Check: true runs the first effect, false the second, here a FireEvent reaching GameLogic.
        var mood = data.GetValue<int>("mood");
        s.effMgr.CallEffect("f_shield");
        // With shield set by f_shield, the check runs its true branch, which is worth 20 mood.
        s.effMgr.CallEffect("f_check_shield");
        Assert.Equal(mood + 20, data.GetValue<int>("mood"));
        s.effMgr.SetBool(new[] { "shield", "false" });
        s.effMgr.CallEffect("f_check_shield");
        Assert.Equal(mood + 20, data.GetValue<int>("mood"));
        Assert.Equal(data.GetEvent("e2").title, s.mainWin.txtTitle.text);

        var error = new StringWriter();
        var stderr = Console.Error;
        // The stub's Debug.LogError writes to Console.Error, so redirecting Console.Error captures
        // the message for the unknown effect.
        Console.SetError(error);
        try
        {
            var food = data.GetValue<int>("food");
            // An unknown name is logged and skipped, and the next effect in the list still runs.
            s.effMgr.CallEffect(new[] { "no_such_effect", "f_food_up" });
            Assert.Equal(food + 500, data.GetValue<int>("food"));
        }
        finally
        {
            Console.SetError(stderr);
        }
        Assert.Contains("CallEffect Error no_such_effect", error.ToString());
    }
}
