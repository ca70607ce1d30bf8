// Missing from the first commit: a random player name for the naming panel's Random button.
using UnityEngine;

public static class RandomName
{
    private static readonly string[] First = { "Swift", "Silent", "Brave", "Lucky", "Iron", "Wild", "Red", "Cold" };

    private static readonly string[] Second = { "Wolf", "Hawk", "Fox", "Bear", "Tiger", "Viper", "Raven", "Lynx" };

    public static string Name()
    {
        return First[Random.Range(0, First.Length)] + Second[Random.Range(0, Second.Length)] + Random.Range(0, 100);
    }
}
