/*
 * Holds inspector-assigned references to the main menu's panels. Its Start and Update methods are
 * empty, so the class does no work of its own.
 */
using UnityEngine;

public class MainRoot : MonoBehaviour
{
    public GameObject m_CarPropertiespanel;
    public GameObject m_CarDealerpanel;
    public GameObject m_CustomizeAllpanel;
    public GameObject m_Garagepanel;
    public GameObject m_MainPagepanel;
    public GameObject m_Mode;
    void Start()
    {
    }
    // Update is called once per frame
    void Update()
    {
    }
}
