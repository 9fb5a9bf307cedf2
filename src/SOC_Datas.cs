/*
 * Holds the shared constants: counts, tag strings, object names, item numbers and the PlayerPrefs
 * keys that DataManager and AdManager read and write. Every string constant's value equals its own
 * name, so a key found in saved data maps back to its constant. Value.Hint sizes the stored hint
 * array, and Number and Flag list the coins and items in the same order.
 */
using UnityEngine;

//定数クラス
public class Value
{
    /// <summary>
    /// Highest hint number; DataManager.Awake stores Hint + 1 slots, so index 16, the last value
    /// GetHintNo returns, stays in range.
    /// </summary>
    public const int Hint = 16;
    /// <summary>
    /// Equal to the largest value in Number, the 20 given to Paper.
    /// </summary>
    public const int Item = 20;
}

//タグクラス
public class Tag
{
    /// <summary>
    /// These are compared as strings, so changing a value changes what it matches, while renaming
    /// only the constant leaves behaviour unchanged.
    /// </summary>
    public const string Item = "Item";
    public const string Flick = "Flick";
    public const string Zoom = "Zoom";
    public const string Action = "Action";
    public const string UI = "UI";
    public const string ItemAction = "ItemAction";
    public const string Image = "Image";
    public const string Edge = "Edge";
}

//オブジェクト名クラス
public class Name
{
    //スピーカーゾーン
    public const string SpeakerZone = "SpeakerZone";
    /// <summary>
    /// Name values are plain strings; a mismatch with the string they are compared against is not
    /// caught at compile time.
    /// </summary>
    public const string Speaker = "Speaker";
    public const string CoinHole = "CoinHole";
    //照明スイッチゾーン
    public const string LightSwitchZone = "LightSwitchZone";
    public const string LightSwitch = "LightSwitch";
    //机引き出しゾーン
    public const string KyotakuZone = "KyotakuZone";
    public const string DrawerLockZone = "DrawerLockZone";
    public const string Drawer = "Drawer";
    //黒板消しゾーン
    public const string EraserZone = "EraserZone";
    public const string Eraser = "Eraser";
    //時計はめ込み穴ゾーン
    public const string WallHollowZone = "WallHollowZone";
    public const string ClockHole = "ClockHole";
    public const string ClockBtn = "ClockBtn";
    public const string ClockHollow = "ClockHollow";
    public const string WallHollow = "WallHollow";
    //時計外郭ゾーン
    public const string DownClockZone = "DownClockZone";
    //時計外郭外ゾーン
    public const string DownClockOverZone = "DownClockOverZone";
    //ガチャポン投入孔ゾーン
    public const string GachaponZone = "GachaponZone";
    public const string GachaponSlotZone = "GachaponSlotZone";
    public const string InputBtns = "InputBtns";
    public const string GachaHundle = "GachaHundle";
    //カプセルゾーン
    public const string Capsule = "Capsule";
    //机下アイテムゾーン
    public const string UnderDeskZone = "UnderDeskZone";
    public const string UnderDeskItem = "UnderDeskItem";
    //水槽ゾーン
    public const string AquariumZone = "AquariumZone";
    public const string AquariumTop = "AquariumTop";
    public const string AquariumKey = "AquariumKey";
    public const string AquariumDesk = "AquariumDesk";
    public const string AquariumChair = "AquariumChair";
    public const string AquariumGacha = "AquariumGacha";   
    public const string AquariumCount = "AquariumCount";
    //箒ゾーン
    public const string BroomZone = "BroomZone";
    public const string Broom = "Broom";
    //非常口ゾーン
    public const string EmergencyExitZone = "EmergencyExitZone";
    public const string EmergencyExitCoin = "EmergencyExitCoin";
    //光るスポットゾーン
    public const string CardkeyZone = "CardkeyZone";
    public const string Cardkey = "Cardkey";
    public const string LockerZone = "LockerZone";
    public const string LockerKnob = "LockerKnob";
    public const string Bombe = "Bombe";
    public const string Exit = "Exit";
    //色パズルゾーン
    public const string DeskZone = "DeskZone";
    public const string ColorCircle = "ColorCircle";
    public const string Chair = "Chair";
    //水中風景パズルゾーン
    public const string WestSea = "WestSea";
    public const string EastSea = "EastSea";
    public const string Stone = "Stone";
    public const string BlackScreen = "BlackScreen";
    public const string BlackScreen2 = "BlackScreen2";
    public const string Fishs = "Fishs";
    public const string FarFishs = "FarFishs";
    //仮想アイテムゾーン（タッチで操作できるアイテム）
    public const string TouchItemSwitch = "TouchItemSwitch"; // 懐中電灯（スイッチ）
    public const string TouchItemBallpen = "TouchItemBallpen"; // 金庫
    public const string TouchItemChork = "TouchItemChork"; // チョーク
    //仮想金庫ゾーン
    public const string TouchkinkoBtn = "TouchkinkoBtn";
    public const string TouchkinkoDial = "TouchkinkoDial";
}

//変数・アイテムのナンバング
public class Number
{
    //Coin
    public const int Coin_ExitMark = 1;
    /// <summary>
    /// Coins take 1 to 4 and items 5 to 20, in the same order as the item keys in Flag, so a number
    /// pairs with its key by position.
    /// </summary>
    public const int Coin_Desk = 2;
    public const int Coin_Eraser = 3;
    public const int Coin_Drawer = 4;
    //Item
    public const int Eraser = 5;
    public const int Switch = 6;
    public const int Broom = 7;
    public const int PaperPlane = 8;
    public const int CapsuleRed = 9;
    public const int CapsuleYellow = 10;
    public const int CapsuleGreen = 11;
    public const int CapsuleBlue = 12;
    public const int Kinko = 13;
    public const int Battery = 14;
    public const int Chork = 15;
    public const int Pen = 16;
    public const int Remote = 17;
    public const int CardKey = 18;
    public const int Bombe = 19;
    public const int Paper = 20;
}

//フラグ
public class Flag
{
    /// <summary>
    /// Holds "JP" or "EN" as set by DataManager.Awake and survives DeleteAllData.
    /// </summary>
    public const string Language = "Language";

    /// <summary>
    /// Set to 1 or 2 by StartGameCoroutine right after the data wipe.
    /// </summary>
    public const string PlayingChapter = "PlayingChapter";
    /// <summary>
    /// Kept through DeleteAllData, so it outlasts a chapter restart.
    /// </summary>
    public const string ClearChapter = "ClearChapter";
    /// <summary>
    /// Key of the stored int array of unlocked hints; AddVideoReward sets the slot for
    /// selectedHintNo to 1, and DeleteAllData carries the array over.
    /// </summary>
    public const string Hint = "Hint";

    //Coin
    public const string ItemCoin_ExitMark = "ItemCoin_ExitMark";
    /// <summary>
    /// Item and coin keys are read through the DataManager indexer; GetHintNo treats 0 as not found
    /// and 10 as done for several of them, the values chapter 2 setup writes.
    /// </summary>
    public const string ItemCoin_Desk = "ItemCoin_Desk";
    public const string ItemCoin_Eraser = "ItemCoin_Eraser";
    public const string ItemCoin_Drawer = "ItemCoin_Drawer";
    //Item
    public const string ItemEraser = "ItemEraser";
    public const string ItemSwitch = "ItemSwitch";
    public const string ItemBroom = "ItemBroom";
    public const string ItemPaperPlane = "ItemPaperPlane";
    public const string ItemCapsule_Red = "ItemCapsule_Red";
    public const string ItemCapsule_Yellow = "ItemCapsule_Yellow";
    public const string ItemCapsule_Green = "ItemCapsule_Green";
    public const string ItemCapsule_Blue = "ItemCapsule_Blue";
    /// <summary>
    /// Chapter 2 setup starts this at 1, not 10, and GetHintNo still treats 1 as unfinished.
    /// </summary>
    public const string ItemKinko = "ItemKinko";
    public const string ItemBattery = "ItemBattery";
    public const string ItemChork = "ItemChork";
    public const string ItemPen = "ItemPen";
    public const string ItemRemote = "ItemRemote";
    public const string ItemCardKey = "ItemCardKey";
    public const string ItemBombe = "ItemBombe";
    public const string ItemPaper = "ItemPaper";
    //Switch
    public const string ConfirmLuminous = "ConfirmLuminous";
    //LightSwitchZone
    public const string TurnOnBlackLight = "TurnOnBlackLight";
    
    public const string SetCoin = "SetCoin";

    public const string FinishChangeRoom = "FinishChangeRoom";
    /// <summary>
    /// Read by GetHintNo, which gives hint 14 while it is 0.
    /// </summary>
    public const string SolveColorPuzzle = "SolveColorPuzzle";
    public const string SolveClockPuzzle = "SolveClockPuzzle";
}
