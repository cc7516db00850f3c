/// <summary>
/// 护身符控制
/// </summary>
public class Amulet
{
    /// <summary>
    /// Plain data only: the class declares fields and no methods.
    /// </summary>
    public int id;
    public int qualityId;
    public int[] recoveryId;
    public int[] defenseId;
    public int[] plusId;
    public int[] extraHarvest;
}
