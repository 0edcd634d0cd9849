// Stand-in for Easy Save 2 (ES2), which no registry serves: each save is a JSON file of that name
// under Application.persistentDataPath, holding the component's public fields of plain data.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine;

public static class ES2
{
    static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };

    static string PathOf(string name) => Path.Combine(Application.persistentDataPath, name);

    /// <summary>
    /// Numbers, bools, strings, enums, Vector2 and lists of these; no references to engine objects.
    /// </summary>
    static IEnumerable<FieldInfo> PlainFields(Type type)
    {
        return type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly).Where(f => Plain(f.FieldType));
    }

    static bool Plain(Type t)
    {
        return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(Vector2)
            || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Plain(t.GetGenericArguments()[0]));
    }

    public static bool Exists(string name)
    {
        return File.Exists(PathOf(name));
    }

    public static void Save<T>(T value, string name)
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(PathOf(name), JsonSerializer.Serialize(PlainFields(typeof(T)).ToDictionary(f => f.Name, f => f.GetValue(value)), Options));
    }

    /// <summary>
    /// Writes the saved values into the existing instance, the one FindObjectOfType finds, and returns it.
    /// </summary>
    public static T Load<T>(string name) where T : Component
    {
        T target = UnityEngine.Object.FindObjectOfType<T>();
        Dictionary<string, JsonElement> saved = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(PathOf(name)));
        foreach (FieldInfo f in PlainFields(typeof(T)).Where(f => saved.ContainsKey(f.Name)))
        {
            f.SetValue(target, saved[f.Name].Deserialize(f.FieldType, Options));
        }
        return target;
    }
}
