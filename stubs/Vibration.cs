/*
 * Stand-in for the phone's vibrator (a device): keeps what was asked for, for the host to show.
 */
using System.Collections.Generic;

public static class Vibration
{
    public static List<long> asked = new List<long>();

    public static void vibrate(long milliseconds) => asked.Add(milliseconds);
}
