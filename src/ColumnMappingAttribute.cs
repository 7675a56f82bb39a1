using System;

/// <summary>
/// Names the CSV column(s) a table row field is read from (CsvImporter).
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class ColumnMappingAttribute : Attribute
{
    public string[] names;

    public ColumnMappingAttribute(params string[] names)
    {
        this.names = names;
    }
}
