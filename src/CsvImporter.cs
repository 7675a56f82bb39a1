using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// Reads a CSV table into rows of T: UTF-8, first line the headers, one row a line, cells split
/// on commas. Each [ColumnMapping] field takes the cell under one of its names. An empty cell or
/// a missing column leaves the field at its default; a value that does not convert is
/// logged and leaves the default too.
/// </summary>
public static class CsvImporter
{
    public static T[] Parser<T>(byte[] bytes) where T : new()
    {
        string table = typeof(T).Name;
        string[] lines = Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF').Split('\n');
        List<string> headers = new List<string>(lines[0].TrimEnd('\r').Split(','));

        // field -> column index, -1 when the table lacks it
        List<KeyValuePair<FieldInfo, int>> columns = new List<KeyValuePair<FieldInfo, int>>();
        foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            ColumnMappingAttribute mapping = field.GetCustomAttribute<ColumnMappingAttribute>();
            if (mapping == null)
                continue;
            int col = -1;
            foreach (string name in mapping.names)
            {
                col = headers.IndexOf(name);
                if (col >= 0)
                    break;
            }
            if (col < 0)
                Debug.LogWarning(table + ": no column " + string.Join("/", mapping.names));
            columns.Add(new KeyValuePair<FieldInfo, int>(field, col));
        }

        List<T> rows = new List<T>();
        for (int i = 1; i < lines.Length; i++)
        {
            string line = lines[i].TrimEnd('\r');
            if (line.Trim().Length == 0)
                continue;
            string[] cells = line.Split(',');
            T row = new T();
            foreach (var column in columns)
            {
                FieldInfo field = column.Key;
                string cell = column.Value >= 0 && column.Value < cells.Length ? cells[column.Value].Trim() : "";
                if (cell.Length == 0)
                    continue;
                try
                {
                    field.SetValue(row, Convert.ChangeType(cell, field.FieldType, CultureInfo.InvariantCulture));
                }
                catch (Exception)
                {
                    Debug.LogError(table + " line " + (i + 1) + ": bad value '" + cell + "' in " + headers[column.Value]);
                }
            }
            rows.Add(row);
        }
        return rows.ToArray();
    }
}
