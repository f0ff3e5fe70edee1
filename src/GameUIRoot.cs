/*
 * Unity component whose Start and Update hooks do nothing at all.
 */
using UnityEngine;
using belviren;

public class GameUIRoot : MonoBehaviour {  
    void Start () {  
	}
	
	void Update () {
	}
}
