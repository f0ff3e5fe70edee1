/*
 * Start launches one coroutine that loads ten license textures from Resources into licenseDic,
 * keyed License_01 through License_10.
 */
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
        for (int i = 1; i <= 10; i++)
        {
            // The zero padding covers 1 to 9; without the next line, 10 would become License_010.
            string licenseTxt = "License_0" + i;
            if (i == 10) licenseTxt = "License_10";

            // "as Texture" gives null when nothing loads under that path, so such a key maps to
            // null.
            licenseDic.Add(licenseTxt, Resources.Load("License/" + licenseTxt) as Texture);
        }
        yield return null;
   }


    
}
