using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// The games' tables from Resources: a text table (tab-separated, a header row naming the item's fields) per name.
internal class GameRes : LMMonoSingleton<GameRes>
{
    private readonly Dictionary<Type, object> _tables = new Dictionary<Type, object>();

    // The tables load from Resources when a game asks for them: before the games start there is only the instance to make.
    internal static void Init()
    {
        GetInstance();
    }

    // Load the table at path into its items (kept by item type).
    internal void LoadTable<TTable, TItem>(string path, bool a, bool b) where TItem : new()
    {
        List<TItem> items = new List<TItem>();
        TextAsset asset = Resources.Load<TextAsset>(path);
        if (asset != null)
        {
            string[] lines = asset.text.Split('\n');
            string[] header = lines[0].TrimEnd('\r').Split('\t');
            for (int i = 1; i < lines.Length; i++)
            {
                string line = lines[i].TrimEnd('\r');
                if (line.Length == 0)
                {
                    continue;
                }
                string[] values = line.Split('\t');
                TItem item = new TItem();
                for (int j = 0; j < header.Length && j < values.Length; j++)
                {
                    PropertyInfo property = typeof(TItem).GetProperty(header[j]);
                    if (property != null)
                    {
                        property.SetValue(item, Convert.ChangeType(values[j], property.PropertyType));
                    }
                }
                items.Add(item);
            }
        }
        else
        {
            Debug.LogError("GameRes: no table " + path);
        }
        _tables[typeof(TItem)] = items;
    }

    // The items of a loaded table.
    internal List<TItem> GetItems<TItem>()
    {
        object items;
        if (_tables.TryGetValue(typeof(TItem), out items))
        {
            return (List<TItem>)items;
        }
        return new List<TItem>();
    }
}
