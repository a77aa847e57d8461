// Choosing heroes and upgrading them: the Choose and LevelUp2 scenes.
using UnityEngine;

public static class ChooseScenes
{
    public static void Register()
    {
    }
}
