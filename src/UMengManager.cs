/*
 * Thin static wrappers that report gameplay events through PlatformManager.UMengEventLabel, each
 * under a fixed event name. Level methods label the value as Level_ plus the number; for example,
 * PlayLevel(3) sends Event_Play_Level with Level_3. Their parameterless forms use GameDataCenter's
 * current level.
 */
using UnityEngine;

public class UMengManager {

	public static void UMengEvent(string eventName,string eventValue){
        // Passes any event name and value through unchanged.
        PlatformManager.UMengEventLabel(eventName, eventValue);
	}

	public static void PlayLevel(int level){
        PlatformManager.UMengEventLabel("Event_Play_Level", "Level_" + level.ToString());
	}
	public static void PlayLevel(){
		PlayLevel(GameDataCenter.mInstance.GetCurrentLevel());
    }

	public static void WinLevel(int level){
        PlatformManager.UMengEventLabel("Event_Win_Level", "Level_" + level.ToString());
	}
	public static void WinLevel(){
		WinLevel(GameDataCenter.mInstance.GetCurrentLevel());
	}

	public static void LoseLevel(int level){
        PlatformManager.UMengEventLabel("Event_Lose_Level", "Level_" + level.ToString());
	}
	public static void LoseLevel(){
		LoseLevel(GameDataCenter.mInstance.GetCurrentLevel());
	}

	public static void LevelUp(string upItem){
        PlatformManager.UMengEventLabel("Event_Lv_Up", upItem);
	}

	public static void BuyCoins(string buyItem){
        PlatformManager.UMengEventLabel("Event_Buy_Coins", buyItem);
    }

	public static void UseItem(string itemName){
        // Item use is reported under the Event_Buy_Item name.
        PlatformManager.UMengEventLabel("Event_Buy_Item", itemName);
    }

    public static void UseSkill(string skill)
    {
        PlatformManager.UMengEventLabel("Event_Use_Skill", skill);
    }
}
