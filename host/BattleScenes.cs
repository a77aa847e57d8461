// The battle: the GameMain scene, its prefabs and animation groups.
using UnityEngine;

public static class BattleScenes
{
    public static void Register()
    {
    }
}
