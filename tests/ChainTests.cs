using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ChainTests
{
    [Fact]
    public void Job11_Chapter1PuzzleChainFromChapterStartToCompleteAnimation()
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
        // East: battery and coin under the desk.
        G.Do("swipe left west", "swipe left north", "tap UnderDeskZone", "tap UnderDeskItem", "swipe down ItemBattery/ItemImage",
            "tap UnderDeskItem", "swipe down ItemCoin_Desk/ItemImage", "swipe down UnderDeskZone");
        Assert.Equal(1, G.Value(Flag.ItemCoin_Desk));
        // The battery goes into the back of the switch.
        G.Do("hold ItemSwitch/ItemImage");
        G.TapItemEdge("ItemSwitch");
        G.Do("tap ItemBattery/ItemImage", "tap TouchItemSwitch");
        G.TapItemEdge("ItemSwitch");
        G.Do("swipe down ItemSwitch/ItemImage");
        Assert.Equal(2, G.Value(Flag.ItemSwitch));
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
