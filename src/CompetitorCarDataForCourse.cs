/*
 * Serializable settings of an opposing car for a course, with default field values.
 */
using System;
[Serializable]
public class CompetitorCarDataForCourse
{
    public string Vehicle_ID = "Vehicle_14";
    public string Gear = "";
    
    public int Rev_min = 0;
    public int REV_max = 0;
    public int Top_gear = 0;

    public float Weight = 0;
    public float Power = 0;
    public float Grip = 0;
    public float ShiftTime = 0;

    public string Color_main = "YE";
    public string Hub = "Hub_01";

    /// <summary>
    /// The default is one of the keys that CarLicenseManager fills, License_01 to License_10.
    /// </summary>
    public string License = "License_05";
    public string License_txt = "Bane";

    public float Time = 10.182f;

    public float Nitro = 0;
    public float Nitro_time = 0;

    public float Windage = 0;
}
