/*
 * Reads each guide step's row: whether the hand and tip show, the tip text, and positions and
 * arrow rotation stored as three "|"-separated numbers parsed into a Vector3.
 */
using UnityEngine;

/// <summary>
/// 新手引导表，编号即GuideType
/// </summary>
public class GuideData : CsvTable<GuideData>
{
    public bool GetHandState(int id) { return GetBool(id, "handState"); }
    public bool GetTipState(int id) { return GetBool(id, "tipState"); }
    public string GetTipContent(int id) { return GetString(id, "tipContent"); }
    public Vector3 GetHandPos(int id) { return GetVector3(id, "handPos"); }
    public Vector3 GetTipPos(int id) { return GetVector3(id, "tipPos"); }
    public Vector3 GetArrowPos(int id) { return GetVector3(id, "arrowPos"); }
    public Vector3 GetArrowRot(int id) { return GetVector3(id, "arrowRot"); }
}
