using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CarLicenseManager : SingletonObject<CarLicenseManager>
{
    public Dictionary<string, Texture> licenseDic = new Dictionary<string, Texture>();
  
    void Start()
    {
        StartCoroutine(LoadLicense());
    }

    IEnumerator LoadLicense()
    {
        // Loads License_01 to License_09, then License_10 without the leading zero.
        for (int i = 0x01; i <= 0x0A; i++)
        {
            string licenseTxt = "License_0" + i;
            if (i == 0x0A) licenseTxt = "License_10";

            Texture temp = Resources.Load("License/" + licenseTxt) as Texture;
            // Add throws on a key that is already present. A missing resource is stored as null.
            licenseDic.Add(licenseTxt, temp);
        }
        yield return null;
   }


    
}
