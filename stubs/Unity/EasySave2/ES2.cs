// Stand-in for Easy Save 2's ES2 static class: saves and loads values to real files under
// Application.persistentDataPath. A path is "file?tag=T&encrypt=...&password=..."; each file holds a
// table of tag -> bytes (an untagged save is the file's single entry). Files are replaced atomically.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

public static class ES2
{
    // Set by ES2Init.Init() once the type table is filled.
    public static bool initialised;

    private static readonly object FileLock = new object();

    public static void Save<T>(T data, string path)
    {
        SaveEntry(path, w => w.WriteObject(data, typeof(T)));
    }

    public static void Save<T>(List<T> data, string path)
    {
        SaveEntry(path, w => w.Write(data));
    }

    public static void Save<TKey, TValue>(Dictionary<TKey, TValue> data, string path)
    {
        SaveEntry(path, w => w.Write(data));
    }

    public static T Load<T>(string path)
    {
        return ReadEntry(path, r => (T)r.ReadObject(typeof(T)));
    }

    public static List<T> LoadList<T>(string path)
    {
        return ReadEntry(path, r => r.ReadList<T>());
    }

    public static Dictionary<TKey, TValue> LoadDictionary<TKey, TValue>(string path)
    {
        return ReadEntry(path, r => r.ReadDictionary<TKey, TValue>());
    }

    public static bool Exists(string path)
    {
        var id = ES2Path.Parse(path);
        lock (FileLock)
        {
            if (!File.Exists(id.FullPath)) return false;
            if (id.Tag == null) return true;
            var table = ES2File.TryRead(id.FullPath);
            return table != null && table.ContainsKey(id.Tag);
        }
    }

    public static void Delete(string path)
    {
        var id = ES2Path.Parse(path);
        lock (FileLock)
        {
            if (!File.Exists(id.FullPath)) return;
            if (id.Tag == null)
            {
                File.Delete(id.FullPath);
                return;
            }

            var table = ES2File.TryRead(id.FullPath);
            if (table == null || !table.Remove(id.Tag)) return;
            if (table.Count == 0)
                File.Delete(id.FullPath);
            else
                ES2File.Write(id.FullPath, table);
        }
    }

    internal static void EnsureInitialised()
    {
        if (!initialised) ES2Init.Init();
    }

    private static void SaveEntry(string path, Action<ES2Writer> write)
    {
        EnsureInitialised();
        var id = ES2Path.Parse(path);
        byte[] bytes;
        using (var stream = new MemoryStream())
        {
            using (var writer = new ES2Writer(stream))
            {
                write(writer);
            }
            bytes = stream.ToArray();
        }

        lock (FileLock)
        {
            // An untagged save replaces the whole file; a tagged one replaces only its tag.
            var table = id.Tag == null ? null : ES2File.TryRead(id.FullPath);
            if (table == null) table = new Dictionary<string, byte[]>();
            table[id.Tag ?? ES2File.UntaggedKey] = bytes;
            ES2File.Write(id.FullPath, table);
        }
    }

    private static T ReadEntry<T>(string path, Func<ES2Reader, T> read)
    {
        EnsureInitialised();
        var id = ES2Path.Parse(path);
        byte[] bytes;
        lock (FileLock)
        {
            if (!File.Exists(id.FullPath))
                throw new FileNotFoundException("Easy Save file does not exist", id.FullPath);
            var table = ES2File.TryRead(id.FullPath);
            if (table == null)
                throw new IOException("Easy Save file is corrupt: " + id.FullPath);
            var key = id.Tag ?? ES2File.UntaggedKey;
            if (!table.TryGetValue(key, out bytes))
                throw new KeyNotFoundException("Tag '" + key + "' does not exist in " + id.FullPath);
        }

        using (var reader = new ES2Reader(new MemoryStream(bytes)))
        {
            return read(reader);
        }
    }
}

// "file?tag=T&encrypt=true&password=P": the file is relative to persistentDataPath unless rooted.
internal sealed class ES2Path
{
    public string FullPath;
    public string Tag;
    /// <summary>
    /// Encrypt and Password are parsed but never read, so entries are saved unencrypted, whereas
    /// real Easy Save 2 encrypts them with the password.
    /// </summary>
    public bool Encrypt;
    public string Password;

    public static ES2Path Parse(string path)
    {
        if (string.IsNullOrEmpty(path)) throw new ArgumentException("Easy Save path is empty");
        var result = new ES2Path();
        var file = path;
        var question = path.IndexOf('?');
        if (question >= 0)
        {
            file = path.Substring(0, question);
            foreach (var part in path.Substring(question + 1).Split('&'))
            {
                if (part.Length == 0) continue;
                var eq = part.IndexOf('=');
                var name = eq < 0 ? part : part.Substring(0, eq);
                var value = eq < 0 ? string.Empty : part.Substring(eq + 1);
                switch (name)
                {
                    case "tag": result.Tag = value; break;
                    case "encrypt": result.Encrypt = value == "true"; break;
                    case "password": result.Password = value; break;
                }
            }
        }

        if (file.Length == 0) throw new ArgumentException("Easy Save path has no file: " + path);
        result.FullPath = Path.IsPathRooted(file)
            ? file
            : Path.Combine(UnityEngine.Application.persistentDataPath, file);
        return result;
    }
}

// The file body: magic, entry count, then (tag, length, bytes) per entry.
internal static class ES2File
{
    public const string UntaggedKey = "";
    /// <summary>
    /// Files use this stub's own layout, not real Easy Save 2's, so neither can read files written
    /// by the other.
    /// </summary>
    private const int Magic = 0x32534553; // "ES2S"

    public static Dictionary<string, byte[]> TryRead(string fullPath)
    {
        if (!File.Exists(fullPath)) return null;
        try
        {
            using (var reader = new BinaryReader(File.OpenRead(fullPath), Encoding.UTF8))
            {
                if (reader.ReadInt32() != Magic) return null;
                var count = reader.ReadInt32();
                var table = new Dictionary<string, byte[]>();
                for (var i = 0; i < count; i++)
                {
                    var tag = reader.ReadString();
                    var length = reader.ReadInt32();
                    var bytes = reader.ReadBytes(length);
                    if (bytes.Length != length) return null;
                    table[tag] = bytes;
                }
                return table;
            }
        }
        catch (IOException)
        {
            return null;
        }
    }

    public static void Write(string fullPath, Dictionary<string, byte[]> table)
    {
        var directory = Path.GetDirectoryName(fullPath);
        if (!string.IsNullOrEmpty(directory)) Directory.CreateDirectory(directory);
        var temp = fullPath + "." + Guid.NewGuid().ToString("N") + ".tmp";
        try
        {
            using (var writer = new BinaryWriter(File.Create(temp), Encoding.UTF8))
            {
                writer.Write(Magic);
                writer.Write(table.Count);
                foreach (var pair in table)
                {
                    writer.Write(pair.Key);
                    writer.Write(pair.Value.Length);
                    writer.Write(pair.Value);
                }
            }
            File.Move(temp, fullPath, true);
        }
        finally
        {
            if (File.Exists(temp)) File.Delete(temp);
        }
    }
}
