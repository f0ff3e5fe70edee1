/*
 * Inspector-set data for one achievement entry: an id, a numeric condition and a group type.
 */
using UnityEngine;

public class AchievementItem : MonoBehaviour
{
    public string achievementId;
    public int condition;
    public string groupType;
}
