// Stand-in for the Android share sheet (AndroidSocialGate): nothing is shared here. Each form prints what it
// would share, and to which app.
using System;
using UnityEngine;

public static class AndroidSocialGate
{
    public static void StartShareIntent(string caption, string message, string packageNamePattern) =>
        Console.WriteLine($"share to {App(packageNamePattern)}: {message}");

    public static void StartShareIntent(string caption, string subject, string message, Texture2D texture, string packageNamePattern) =>
        Console.WriteLine($"share to {App(packageNamePattern)}: {message}" + (texture is null ? "" : " [image " + texture.name + "]"));

    static string App(string packageNamePattern) => packageNamePattern == "" ? "any app" : packageNamePattern;
}
