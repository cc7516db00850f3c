/*
 * Loads one comma-separated table from Resources in the constructor of each derived singleton,
 * then serves typed cell lookups by row id and column name. Rows are kept both in file order, for
 * access by row index, and in a dictionary keyed by the first cell, for access by id.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// 数据表基类：读取Resources/Data/表名.csv，第一行为表头，第一列为编号，单元格内的数组以“|”分隔
/// </summary>
public class CsvTable<T> : SingletonBase<T> where T : class, new()
{
    private readonly string[] header;
    private readonly List<string[]> rows = new List<string[]>();
    private readonly Dictionary<int, string[]> rowDict = new Dictionary<int, string[]>();

    public CsvTable()
    {
        // Carriage returns are stripped and blank lines dropped, so CRLF files and a trailing
        // newline parse the same.
        string[] lines = Resources.Load<TextAsset>("Data/" + typeof(T).Name).text.Replace("\r", "").Split('\n').Where(l => l.Length > 0).ToArray();
        header = lines[0].Split(',');
        for (int i = 1; i < lines.Length; i++)
        {
            string[] cells = lines[i].Split(',');
            rows.Add(cells);
            // If an id appears twice, the dictionary keeps the later row, while both rows stay in
            // the ordered list.
            rowDict[int.Parse(cells[0])] = cells;
        }
    }

    /// <summary>
    /// 行数（含表头）
    /// </summary>
    public virtual int GetDataRow()
    {
        // Counts the header line too, so a header plus 10 data rows returns 11.
        return rows.Count + 1;
    }

    /// <summary>
    /// 第row行（从1开始）的编号
    /// </summary>
    protected int GetIdAtRow(int row)
    {
        // Row 1 is the first data row after the header.
        return int.Parse(rows[row - 1][0]);
    }

    protected string GetString(int id, string column)
    {
        // An unknown id throws a KeyNotFoundException. An unknown column gives index -1, and
        // indexing with -1 throws. Cells are split on plain commas, so no cell can contain one.
        return rowDict[id][System.Array.IndexOf(header, column)];
    }

    protected int GetInt(int id, string column)
    {
        return int.Parse(GetString(id, column));
    }

    protected float GetFloat(int id, string column)
    {
        // The invariant culture keeps "." as the decimal point whatever the device locale.
        return float.Parse(GetString(id, column), CultureInfo.InvariantCulture);
    }

    protected bool GetBool(int id, string column)
    {
        return GetString(id, column) == "1";
    }

    protected int[] GetIntArr(int id, string column)
    {
        return Util.ParseIntArr(GetString(id, column));
    }

    protected Vector3 GetVector3(int id, string column)
    {
        float[] v = GetString(id, column).Split('|').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
        // Expects exactly three "|"-separated numbers, such as "0|1.5|-2".
        return new Vector3(v[0], v[1], v[2]);
    }
}
