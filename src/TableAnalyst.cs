/*
 * Turns tab-separated text into objects by reflection: header names pick public fields, and each
 * cell is converted by field type, recursing into lists and nested objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

/// <summary>
/// 表格解析：制表符分隔的文本，第一行为字段名，以后每行一条数据。
/// 列表字段的各项用 | 分隔，对象字段的各字段按声明顺序用 : 分隔，如 "1:100|2:5"
/// </summary>
public class TableAnalyst
{
    public List<object> Convert2Beans(Type type, string text)
    {
        List<object> rows = new List<object>();
        // Strips a leading byte order mark so the first header matches its field; splitting on \n
        // and trimming \r accepts both line endings.
        string[] lines = text.TrimStart('\uFEFF').Split('\n');
        string[] header = lines[0].TrimEnd('\r').Split('\t');
        for (int i = 1; i < lines.Length; i++)
        {
            string line = lines[i].TrimEnd('\r');
            // Blank lines are skipped, and a short row leaves its missing fields at their
            // defaults.
            if (line.Trim() == "")
            {
                continue;
            }
            string[] cells = line.Split('\t');
            object row = Activator.CreateInstance(type);
            for (int j = 0; j < header.Length && j < cells.Length; j++)
            {
                FieldInfo field = type.GetField(header[j]);
                if (field == null)
                {
                    // An unknown header column stops the whole load instead of being ignored.
                    throw new ArgumentException(type.Name + " has no field " + header[j]);
                }
                field.SetValue(row, Convert(field.FieldType, cells[j]));
            }
            rows.Add(row);
        }
        return rows;
    }

    public object Convert2List(Type type, string value)
    {
        IList list = (IList)Activator.CreateInstance(type);
        // An empty cell gives an empty list, not a list with one default item.
        if (!string.IsNullOrEmpty(value))
        {
            foreach (string item in value.Split('|'))
            {
                list.Add(Convert(type.GetGenericArguments()[0], item));
            }
        }
        return list;
    }

    private object Convert(Type type, string value)
    {
        if (type == typeof(string))
        {
            return value;
        }
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
        {
            return Convert2List(type, value);
        }
        if (type.IsPrimitive)
        {
            // An empty primitive cell becomes zero or false; invariant culture makes "1.5" parse
            // the same on any locale.
            return value == "" ? Activator.CreateInstance(type) : System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
        // Any other type needs a parameterless constructor; its public fields take the ':' parts
        // in GetFields order, so "1:100" sets the first field to 1 and the second to 100.
        object bean = Activator.CreateInstance(type);
        FieldInfo[] fields = type.GetFields();
        string[] parts = value.Split(':');
        for (int i = 0; i < fields.Length && i < parts.Length; i++)
        {
            fields[i].SetValue(bean, Convert(fields[i].FieldType, parts[i]));
        }
        return bean;
    }
}
