// The scenes outside the battle: Title, Help, GameMap, Shop, Achieve, with the Help story prefabs and the art font.
using UnityEngine;

public static class MenuScenes
{
    public static void Register()
    {
    }
}
