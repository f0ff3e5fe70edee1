/// <summary>
/// A car's look: colour, hub, tail, licence and plate text, in that order in the constructor.
/// </summary>
public class CarShapeData
{
    public string m_Color_main;
    public string m_Hub;
    public string m_Tail;
    public string m_License;
    public string m_License_text;
    public string m_Vehicle_ID;
    public int m_IsHaveTail;

    public CarShapeData(string[] parts)
    {
        m_Color_main = parts[0];
        m_Hub = parts[1];
        m_Tail = parts[2];
        m_License = parts[3];
        m_License_text = parts[4];
    }
}
