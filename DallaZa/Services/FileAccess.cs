/*
 * Stores each kind of app data as one indented JSON file in the user's Documents folder, picking
 * the file name from the FileType value through a fixed map. Reads fall back to a new T for a
 * missing, null or unparseable file, writes replace the whole file and report failure as false,
 * and deletes treat a missing file as done. Between calls the class keeps nothing but the map and
 * the folder path.
 */
using System.Text.Json;

namespace DallaZa.Services;

public class FileAccess
{
    public enum FileType
    {
        accountFilename = 1,
        sitesFilename = 2,
        fixedreadingsFilename = 3,
        randomreadingsFilename = 4,
        quarterlyreadingsFilename = 5,
        tmvreadingsFilename = 6,
        flushinglogsFilename = 7,
        temperaturesystemsFilename = 8,
        randomtemperaturelocationsFilename = 9,
        quarterlytemperaturelocationsFilename = 10,
        tmvtemperaturelocationsFilename = 11,
        flushingoutletsFilename = 12,
        previousfixedreadingsFilename = 13,
        previousrandomreadingsFilename = 14,
        previousquarterlyreadingsFilename = 15,
        previoustmvreadingsFilename = 16
    }

    /// <summary>
    /// Every FileType value from 1 to 16 has an entry; a cast value outside the map makes ReadFile
    /// and DeleteFile throw KeyNotFoundException, while SaveFile catches it and returns false.
    /// </summary>
    private readonly Dictionary<FileType, string> _fileNames = new()
    {
        { FileType.accountFilename, "account.json" },
        { FileType.sitesFilename, "sites.json" },
        { FileType.fixedreadingsFilename, "fixedreadings.json" },
        { FileType.randomreadingsFilename, "randomreadings.json" },
        { FileType.quarterlyreadingsFilename, "quarterlyreadings.json" },
        { FileType.tmvreadingsFilename, "tmvreadings.json" },
        { FileType.flushinglogsFilename, "flushinglogs.json" },
        { FileType.temperaturesystemsFilename, "temperaturesystems.json" },
        { FileType.randomtemperaturelocationsFilename, "randomtemperaturelocations.json" },
        { FileType.quarterlytemperaturelocationsFilename, "quarterlytemperaturelocations.json" },
        { FileType.tmvtemperaturelocationsFilename, "tmvtemperaturelocations.json" },
        { FileType.flushingoutletsFilename, "flushingoutlets.json" },
        { FileType.previousfixedreadingsFilename, "previousfixedreadings.json" },
        { FileType.previousrandomreadingsFilename, "previousrandomreadings.json" },
        { FileType.previousquarterlyreadingsFilename, "previousquarterlyreadings.json" },
        { FileType.previoustmvreadingsFilename, "previoustmvreadings.json" }
    };

    private readonly string _documentsPath =
        Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

    /// <summary>
    /// The new() constraint lets every fallback return an empty object, such as an empty
    /// List&lt;Site&gt;, instead of null.
    /// </summary>
    public T ReadFile<T>(FileType fileType) where T : new()
    {
        var path = Path.Combine(_documentsPath, _fileNames[fileType]);
        if (!File.Exists(path))
            return new T();
        try
        {
            var json = File.ReadAllText(path);
            // A file holding the JSON literal null deserialises to null, which is replaced by a
            // new T here.
            return JsonSerializer.Deserialize<T>(json) ?? new T();
        }
        catch
        {
            // The unreadable file is kept aside, so that a later save cannot overwrite its records.
            File.Move(path, path + ".unreadable", true);
            // Because the rename overwrites, a later failure replaces any earlier .unreadable copy
            // of the same file.
            return new T();
        }
    }

    public bool SaveFile<T>(T data, FileType fileType)
    {
        try
        {
            var json = JsonSerializer.Serialize(data, new JsonSerializerOptions { WriteIndented = true });
            var path = Path.Combine(_documentsPath, _fileNames[fileType]);
            File.WriteAllText(path, json);
            return true;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Returns true both when the file was deleted and when there was none; an exception thrown by
    /// File.Delete is not caught here.
    /// </summary>
    public bool DeleteFile(FileType fileType)
    {
        var path = Path.Combine(_documentsPath, _fileNames[fileType]);
        if (File.Exists(path))
            File.Delete(path);
        return true;
    }
}
