/*
 * Stand-in for the OneSignal push service. No server is reached: each tag is printed with its value.
 */
using System;

public static class OneSignal
{
    public static void SendTag(string tagName, string tagValue) { Console.WriteLine("OneSignal: tag " + tagName + " = " + tagValue); }
}
