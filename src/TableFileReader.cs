/*
 * A lazily created shared reader that loads a TextAsset named after the row class from
 * Resources/Table and parses it into a typed list with one shared TableAnalyst.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 数据表读取：表在Resources/Table/下，以类名为表名
/// </summary>
public class TableFileReader
{
    private static TableFileReader instance;
    private TableAnalyst analyst = new TableAnalyst();

    public static TableFileReader Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new TableFileReader();
            }
            return instance;
        }
    }

    public TableAnalyst GetCurrentAnalystd()
    {
        return analyst;
    }

    /// <summary>
    /// 读出一张表的所有行；type为表的类（T的子类，如某种语言的文本表），为空时用T
    /// </summary>
    public List<T> LoadToBean<T>(Type type = null)
    {
        type = type ?? typeof(T);
        TextAsset table = Resources.Load<TextAsset>("Table/" + type.Name);
        if (table == null)
        {
            // A missing table throws instead of returning an empty list.
            throw new ArgumentException("no table Resources/Table/" + type.Name);
        }
        List<T> rows = new List<T>();
        foreach (object row in analyst.Convert2Beans(type, table.text))
        {
            // Each row is created as type and cast to T, so type must be T or derive from it, or
            // the cast throws.
            rows.Add((T)row);
        }
        return rows;
    }
}
