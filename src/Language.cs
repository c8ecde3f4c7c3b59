/*
 * Loads system and dialog strings for the current language from two CSV files into key lookups,
 * and System and Dialog answer from them. Until Init runs, or when a file is missing, that table
 * is null and every lookup returns null.
 */
using System.Collections.Generic;
using System.IO;

public class Language
{
    private static int numberOfLanguages = 2;


    private enum Languages
    {
        ENGLISH,
        NORWEGIAN
    }

    private static Languages language;

    private static Dictionary<string, string> system;
    private static Dictionary<string, string> dialog;

    private static Dictionary<string, int> be;

    public static void Init()
    {
        system = GetFileContent("System");
        dialog = GetFileContent("Dialog");
    }

    private static Dictionary<string, string> GetFileContent(string contentType)
    {
        Dictionary<string, string> entries = null;


        string path = "Assets/Resources/Language files/" + contentType + ".csv";

        if (File.Exists(path))
        {
            entries = new Dictionary<string, string>();
            IEnumerable<IList<string>> rows = CSV.FromFile(path, false);

            // rows is lazy, so the header is read here in one pass and the foreach below reopens
            // the file from the start; the header row is then added too if it has the expected
            // field count.
            int index = GetLanguageIndex(rows);

            foreach (IList<string> row in rows)
            {
                // Keeps only rows with a key plus one field per language, three fields while
                // numberOfLanguages is 2; a repeated key makes Add throw.
                if (row.Count == numberOfLanguages + 1)
                {
                    entries.Add(row[0], row[index]);
                }
            }

        }

        return entries;
    }

    private static int GetLanguageIndex(IEnumerable<IList<string>> content)
    {

        IList<string> header = null;

        foreach (IList<string> row in content)
        {
            header = row;
            break;
        }

        for (int i = 0; i < header.Count; i++)
        {
            if (header[i] == GameManager.Instance.language)
            {
                return i;
            }
        }

        // With no matching header cell, index 0 is the key column, so every value equals its key.
        return 0;

    }

    public static string System(string keyWord)
    {
        return GetWord("system", keyWord);
    }

    public static string Dialog(string keyWord)
    {
        return GetWord("dialog", keyWord);
    }

    private static string GetWord(string type, string keyWord)
    {
        Dictionary<string, string> entries = null;
        switch (type)
        {
            case "system":
                entries = system;
                break;
            case "dialog":
                entries = dialog;
                break;
        }

        if (entries != null && entries.ContainsKey(keyWord))
        {
            return entries[keyWord];
        }
        else
        {
            return null;
        }

    }
}
