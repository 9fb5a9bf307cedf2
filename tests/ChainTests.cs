using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ChainTests
{
    [Fact]
    public void Chapter1PuzzleChainFromChapterStartToCompleteAnimation()
    {
        G.Chapter(1);
        // South: the exit-sign coin and the broom.
        G.Do("swipe left north", "swipe left east",
            "tap EmergencyExitZone", "tap EmergencyExitCoin", "swipe down ItemCoin_ExitMark/ItemImage", "swipe down EmergencyExitZone",
            "tap BroomZone", "tap Broom", "swipe down ItemBroom/ItemImage", "swipe down BroomZone");
        Assert.Equal(1, G.Value(Flag.ItemBroom));
        // North: the broom knocks down the paper plane, which is unfolded.
        G.Do("swipe right south", "swipe right east",
            "tap SpeakerZone", "tap ItemBroom/ItemImage", "tap Speaker", "tap ItemPaperPlane/ItemImage",
            "swipe down ItemPaperPlane/ItemImage", "swipe down SpeakerZone");
        Assert.Equal(2, G.Value(Flag.ItemPaperPlane));
        Assert.Equal(10, G.Value(Flag.ItemBroom));
        // Light off, a look east in the dark, light on again.
        G.Do("tap LightSwitchZone", "tap LightSwitch", "swipe down LightSwitchZone", "swipe left north", "swipe right east",
            "tap LightSwitchZone", "tap LightSwitch", "swipe down LightSwitchZone");
        Assert.Equal(1, G.Value(Flag.ConfirmLuminous));
        // West: the switch from the desk.
        G.Do("swipe right north", "tap DeskZone", "tap Chair", "tap Chair", "swipe down ItemSwitch/ItemImage", "swipe down DeskZone");
        Assert.Equal(1, G.Value(Flag.ItemSwitch));
        // East: the battery under the desk goes into the back of the switch.
        G.Do("swipe left west", "swipe left north", "tap UnderDeskZone", "tap UnderDeskItem", "swipe down ItemBattery/ItemImage",
            "swipe down UnderDeskZone", "hold ItemSwitch/ItemImage");
        G.TapItemEdge("ItemSwitch");
        G.Do("tap ItemBattery/ItemImage", "tap TouchItemSwitch");
        G.TapItemEdge("ItemSwitch");
        G.Do("swipe down ItemSwitch/ItemImage");
        Assert.Equal(2, G.Value(Flag.ItemSwitch));
        // The coin still under the desk is drawn there, and taken.
        G.Do("tap UnderDeskZone");
        Assert.Equal("undergacha2", G.Obj("UnderDeskZone").GetComponent<Image>().sprite.name);
        G.Do("tap UnderDeskItem", "swipe down ItemCoin_Desk/ItemImage", "swipe down UnderDeskZone");
        Assert.Equal(1, G.Value(Flag.ItemCoin_Desk));
        // North in the dark: the black light.
        G.Do("swipe right east", "tap LightSwitchZone", "tap LightSwitch", "swipe down LightSwitchZone",
            "hold ItemSwitch/ItemImage", "tap TouchItemSwitch", "swipe down ItemSwitch/ItemImage",
            "tap LightSwitchZone", "tap LightSwitch", "swipe down LightSwitchZone");
        Assert.Equal(1, G.Value(Flag.TurnOnBlackLight));
        // Keypad 13-2-8, then the drawer gives the safe, the chalk and a coin.
        G.Do("tap KyotakuZone", "tap DrawerLockZone", "tap InputBtns:13", "tap InputBtns:2", "tap InputBtns:8", "swipe down DrawerLockZone");
        Assert.Equal(10, G.Value(Flag.ItemPaperPlane));
        G.Do("tap Drawer", "tap Drawer", "swipe down ItemKinko/ItemImage", "tap Drawer", "swipe down ItemChork/ItemImage",
            "tap Drawer", "swipe down ItemCoin_Drawer/ItemImage", "swipe down KyotakuZone");
        Assert.Equal(1, G.Value(Flag.ItemCoin_Drawer));
        // The chalk on the eraser gives its coin.
        G.Do("tap EraserZone", "tap Eraser", "swipe down ItemEraser/ItemImage", "swipe down EraserZone",
            "hold ItemChork/ItemImage", "tap TouchItemChork", "swipe down ItemChork/ItemImage",
            "tap ItemChork/ItemImage", "hold ItemEraser/ItemImage", "tap ItemEraser/ItemImage", "tap ItemEraser/ItemImage",
            "tap ItemEraser/ItemImage", "swipe down ItemCoin_Eraser/ItemImage");
        Assert.Equal(1, G.Value(Flag.ItemCoin_Eraser));
        Assert.Equal(10, G.Value(Flag.ItemEraser));
        // East: four coins in the gacha give the four capsules, each opened.
        G.Do("swipe left north", "tap GachaponZone", "tap GachaponSlotZone");
        string[] coins = { "ItemCoin_ExitMark", "ItemCoin_Desk", "ItemCoin_Drawer", "ItemCoin_Eraser" };
        string[] capsules = { "ItemCapsule_Red", "ItemCapsule_Yellow", "ItemCapsule_Green", "ItemCapsule_Blue" };
        for (int i = 0; i < 4; i++)
            G.Do($"tap {coins[i]}/ItemImage", "tap CoinHole", "tap GachaHundle", "wait 2.5", "tap Capsule",
                $"tap {capsules[i]}/ItemImage", $"swipe down {capsules[i]}/ItemImage");
        foreach (var c in capsules) Assert.Equal(2, G.Value(c));
        // South: the red capsule's key opens the aquarium, the three figures go in, zooming out ends it.
        G.Do("swipe down GachaponSlotZone", "swipe down GachaponZone", "swipe left east",
            "tap AquariumZone", "tap AquariumTop", "tap ItemCapsule_Red/ItemImage", "tap AquariumKey", "tap AquariumKey",
            "tap ItemCapsule_Blue/ItemImage", "tap AquariumDesk", "tap ItemCapsule_Yellow/ItemImage", "tap AquariumChair",
            "tap ItemCapsule_Green/ItemImage", "tap AquariumGacha", "swipe down AquariumTop", "swipe down AquariumZone", "wait 8");
        Assert.Equal(12, DataManager.Instance.GetHintNo());
        Assert.Equal("COMPLETE", GameManager.Instance.completeText.GetComponent<Text>().text);
        Assert.True(GameManager.Instance.btnChapterVideo.activeSelf);
    }
}

public class Chapter2ChainTests
{
    static void TurnDial(int number)
    {
        var dial = G.Obj("TouchkinkoDial");
        var c = Play.ScreenPoint(dial);
        int from = dial.GetComponent<DragRotateUI>().CurrentNumber();
        var points = new System.Collections.Generic.List<Vector2>();
        // Clockwise from the top, one point a number.
        for (int n = from; n <= (number < from ? number + 10 : number); n++)
        {
            float a = (90 - n * 36) * Mathf.Deg2Rad;
            points.Add(new Vector2(c.x + 80 * (float)System.Math.Cos(a), c.y + 80 * (float)System.Math.Sin(a)));
        }
        Play.Drag(points.ToArray());
    }

    [Fact]
    public void Chapter2PuzzleChainFromChapterStartToTheEscape()
    {
        G.Chapter(2);
        G.Do("wait 26");
        Assert.Equal(2, G.Value(Flag.FinishChangeRoom));
        // North: the paper from the wall hollow.
        G.Do("swipe left west", "tap WallHollowZone", "tap WallHollow", "tap ItemPaper/ItemImage",
            "swipe down ItemPaper/ItemImage", "swipe down WallHollowZone");
        Assert.Equal(2, G.Value(Flag.ItemPaper));
        // The safe: close-up, dial 3 then 7, button; then the pen and the remote.
        G.Do("hold ItemKinko/ItemImage");
        G.TapItemEdge("ItemKinko");
        TurnDial(DragRotateUI.FirstNumber);
        TurnDial(DragRotateUI.SecondNumber);
        Assert.Equal(2, G.Obj("TouchkinkoDial").GetComponent<DragRotateUI>().stateUnLock);
        G.Do("tap TouchkinkoBtn");
        Assert.Equal(2, G.Value(Flag.ItemKinko));
        G.TapItemEdge("ItemKinko");
        G.TapItemEdge("ItemKinko");
        G.Do("tap TouchItemBallpen");
        // A continue with the safe open and the pen at 2: the safe's spots are made again.
        G.Boot();
        G.Do("tap StartButton", "wait 2", "hold ItemPen/ItemImage", "tap TouchItemBallpen", "swipe down ItemPen/ItemImage", "hold ItemKinko/ItemImage");
        G.TapItemEdge("ItemKinko");
        G.Do("swipe down ItemRemote/ItemImage");
        Assert.Equal(3, G.Value(Flag.ItemPen));
        Assert.Equal(10, G.Value(Flag.ItemKinko));
        // The remote on the speaker starts the projection and the fish.
        G.Do("tap SpeakerZone", "tap ItemRemote/ItemImage", "tap Speaker", "swipe down SpeakerZone");
        Assert.Equal(10, G.Value(Flag.ItemRemote));
        Assert.NotNull(ActionManager.Instance.eastFish);
        // South: colour dials 4-1-5-2 lower the clock.
        G.Do("swipe left north", "swipe left east");
        int[] code = { 4, 1, 5, 2 };
        for (int i = 0; i < 4; i++)
            for (int k = 0; k < code[i]; k++) G.Do("tap ColorCircle:" + i);
        Assert.Equal(1, G.Value(Flag.SolveColorPuzzle));
        // North: the ballpen opens the clock, hands 5-0-1-4 give the card key.
        G.Do("swipe right 320 900", "swipe right east", "tap DownClockZone", "tap DownClockOverZone", "tap ItemPen/ItemImage", "tap ClockHole");
        Assert.Equal(10, G.Value(Flag.ItemPen));
        int[] hands = { 5, 0, 1, 4 };
        for (int i = 0; i < 4; i++)
            for (int k = 0; k < hands[i]; k++) G.Do("tap ClockBtn:" + i);
        G.Do("tap ClockHollow", "swipe down ItemCardKey/ItemImage", "swipe down DownClockOverZone", "swipe down DownClockZone");
        Assert.Equal(1, G.Value(Flag.ItemCardKey));
        // South: card key, locker, bomb, exit, three swipes up, the goal.
        G.Do("swipe left north", "swipe left east", "tap LockerZone", "tap CardkeyZone", "tap ItemCardKey/ItemImage", "tap Cardkey",
            "swipe down CardkeyZone", "tap LockerKnob", "tap Bombe", "swipe down ItemBombe/ItemImage", "tap ItemBombe/ItemImage", "tap Exit");
        Assert.Equal(1, ActionManager.Instance.exitCount);
        G.Do("wait 2");
        Assert.Equal(Color.white, G.Obj("view1").GetComponent<Image>().color);
        G.Do("swipe up view1", "swipe up view1", "swipe up view1", "wait 10");
        Assert.Equal(2, G.Value(Flag.ClearChapter));
        Assert.True(ActionManager.Instance.resultBtns.activeSelf);
        Assert.Equal(GameManager.State.Finish, GameManager.Instance.state);
    }
}
