// Stand-in for the CsvParser2 script of the asset store, which is not in the project: splits a
// CSV text into rows of fields, handing the parsing on to CsvHelper.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using CsvHelper;

public static class CsvParser2
{
    public static string[][] Parse(string text)
    {
        var rows = new List<string[]>();
        using (var parser = new CsvParser(new StringReader(text), CultureInfo.InvariantCulture))
        {
            while (parser.Read())
            {
                rows.Add(parser.Record);
            }
        }
        return rows.ToArray();
    }
}
