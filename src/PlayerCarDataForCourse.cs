/*
 * Serializable settings of the player's car for a course, with default field values.
 */
using System;
[Serializable]
public class PlayerCarDataForCourse
{
    public float Nitro = 0;
    public float Nitro_time = 0;
    public float Time = 0;
    public string Vehicle_ID = "Vehicle_17";
    public int Rev_min = 1000;
    public int REV_max = 8000;
    public int Top_gear = 5;
    /// <summary>
    /// Comma-separated values; the default has five of them, matching Top_gear.
    /// </summary>
    public string Gear = "120,75,47,32,23";

    public float Weight = 915;
    public float Power = 582000;
    public float Grip = 26000;
    public float ShiftTime = 415;

    public float Windage = 0.05f;
    public string Color_main = "RD";
    public string Hub = "Hub_07";

    /// <summary>
    /// The default is one of the keys that CarLicenseManager fills.
    /// </summary>
    public string License = "License_01";
    public string License_txt = "Mark_R";
}
