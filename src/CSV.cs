using System.Collections.Generic;
using System;
using System.IO;
using System.Text;

/// <summary>
/// Reads rows of comma-separated fields. A field may be wrapped in single or double quotes, and
/// either CR or LF ends a row.
/// </summary>
public static class CSV
{ 
    private static bool ignoreFirstLineDefault = false;

    /// <summary>
    /// Returns an IEnumerable from reading a csv. The first line is read as data. If you need to skip a header 
    /// use the other overload.
    /// </summary>
    /// <param name="fileName">The name of the file to read from</param>
    /// <returns></returns>
    public static IEnumerable<IList<string>> FromFile(string fileName)
    {
        foreach (var item in FromFile(fileName, ignoreFirstLineDefault))
            yield return item;
    }

    /// <summary>
    /// Returns an IEnumerable from reading a csv. 
    /// </summary>
    /// <param name="fileName">The name of the file to read from</param>
    /// <param name="ignoreFirstLine">Whether or not to ignore the first line in the csv</param>
    /// <returns></returns>
    public static IEnumerable<IList<string>> FromFile(string fileName, bool ignoreFirstLine)
    {
        // The file is opened when enumeration starts and closed when it ends or is disposed, so
        // each enumeration reads the file again from the top.
        using (var rdr = new StreamReader(fileName))
        {
            foreach (var item in FromReader(rdr, ignoreFirstLine))
                yield return item;
        }
    }

    /// <summary>
    /// Returns an IEnumerable from reading a csv. The first line is read as data. If you need to skip a header 
    /// use the other overload.
    /// </summary>
    /// <param name="csv">The System.IO.Stream to read from</param>
    /// <returns></returns>
    public static IEnumerable<IList<string>> FromStream(Stream csv)
    {
        foreach (var item in FromStream(csv, ignoreFirstLineDefault))
            yield return item;
    }

    /// <summary>
    /// Returns an IEnumerable from reading a csv from a stream.
    /// </summary>
    /// <param name="csv">The stream object to read from</param>
    /// <param name="ignoreFirstLine">Whether or not to ignore the first line in the csv</param>
    /// <returns></returns>
    public static IEnumerable<IList<string>> FromStream(Stream csv, bool ignoreFirstLine)
    {
        // Disposing the reader also closes the given stream, so this result can be enumerated only
        // once.
        using (var rdr = new StreamReader(csv))
        {
            foreach (var item in FromReader(rdr, ignoreFirstLine))
                yield return item;
        }
    }

    /// <summary>
    /// Returns an IEnumerable from reading a csv from a Text.TextReader. The first line is read as data. If you need 
    /// to skip a header use the other overload.
    /// </summary>
    /// <param name="csv">The Text.TextReader to read from</param>
    /// <returns></returns>
    public static IEnumerable<IList<string>> FromReader(TextReader csv)
    {
        foreach (var item in FromReader(csv, ignoreFirstLineDefault))
            yield return item;
    }

    /// <summary>
    /// Returns an IEnumerable from reading a csv.
    /// </summary>
    /// <param name="csv">The Text.TextReader to read from</param>
    /// <param name="ignoreFirstLine">Whether or not to ignore the first line in the csv</param>
    /// <returns></returns>
    public static IEnumerable<IList<string>> FromReader(TextReader csv, bool ignoreFirstLine)
    {
        // The header skip reads a whole line, before any quote handling.
        if (ignoreFirstLine)
        {
            //First Readline will be ignored to skip the header
            csv.ReadLine();
        }

        IList<string> result = new List<string>();
        StringBuilder curValue = new StringBuilder();
        // Read gives -1 at the end of the input, which is this as a char.
        const char endOfInput = '\uffff';
        // A comma was read, so one more field follows even if the row ends here.
        bool fieldDue = false;
        // c always holds the next unhandled character; each case reads past what it used.
        char c = (char)csv.Read();

        //Our line returned
        while (c != endOfInput)
        {
            switch (c)
            {
                // A comma after a field is consumed with that field, so a comma seen here means an
                // empty field. The row "a,,b" followed by a line break gives "a", "" and "b".
                case ',': //empty value to add
                    result.Add(String.Empty);
                    c = (char)csv.Read();
                    fieldDue = true;
                    break;
                case '"':
                case '\'':
                    // Only the same quote character closes the field. Doubled, it stands for one
                    // literal quote, so 'it''s' reads as it's.
                    char q = c;
                    c = (char)csv.Read();
                    bool inQuotes = true;

                    while (inQuotes && c != endOfInput)
                    {
                        if (c == q)
                        {
                            c = (char)csv.Read();
                            if (c != q)
                                inQuotes = false;
                        }

                        if (inQuotes)
                        {
                            curValue.Append(c);
                            c = (char)csv.Read();
                        }
                    }

                    result.Add(curValue.ToString());
                    curValue = new StringBuilder();

                    fieldDue = c == ',';
                    if (fieldDue)
                        c = (char)csv.Read();
                    break;
                case '\n':
                case '\r':
                    // Only non-empty rows are returned, so the second character of CRLF and blank
                    // lines yield nothing.
                    if (fieldDue)
                        result.Add(String.Empty);
                    fieldDue = false;
                    if (result.Count > 0)
                    {
                        yield return result;
                        // A new list is made after each yield, so callers may keep the rows they
                        // were given.
                        result = new List<string>();
                    }
                    c = (char)csv.Read();
                    break;
                default:
                    while (c != ',' && c != '\r' && c != '\n' && c != endOfInput)
                    {
                        curValue.Append(c);
                        c = (char)csv.Read();
                    }

                    result.Add(curValue.ToString());
                    curValue = new StringBuilder();
                    fieldDue = c == ',';
                    if (fieldDue)
                        c = (char)csv.Read();
                    break;
            }
        }

        //If our line read ended in an empty value
        if (fieldDue)
            result.Add(String.Empty);

        if (result.Count > 0)
            yield return result;
    }
}
