/*
 * Declares a native callVibration import, but the public CallVibration wrapper is empty.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class NpVibrateController
{
    [DllImport("__Internal")]
    private static extern void callVibration();

    public static void CallVibration()
    {
    }
}
