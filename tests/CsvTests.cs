/*
 * Feeds each of the three games' CSV importers a table with a header and one row, after
 * Play.Start, through components added to GlobalControl's object. It checks that quoted fields
 * keep their commas and that an empty field arrives as an empty string.
 */
using Xunit;

public class CsvTests
{
    [Fact]
    public void EachImporterTurnsAQuotedCommaAndAnEmptyFieldIntoItems()
    {
        Play.Start();
        Game1.CSVImporter game1 = UnityEngine.Object.FindObjectOfType<GlobalControl>().gameObject.AddComponent<Game1.CSVImporter>();
        // The header and the row both have 15 fields: the seventh, empty, is expected as points0,
        // and the quoted eighth as points1.
        game1.Load("h" + new string(',', 14) + "\n1,Autos,Hamburg,\"Rotterdam, NL\",20 t,500 km,,\"LKW,Zug\",Schiff,s,l,a,b,c,Autos\n");
        Assert.Equal("Rotterdam, NL", game1.ItemList[0].targetPort);
        Assert.Equal("", game1.ItemList[0].points0);
        Assert.Equal("LKW,Zug", game1.ItemList[0].points1);

        Game2.CSVImporter game2 = UnityEngine.Object.FindObjectOfType<GlobalControl>().gameObject.AddComponent<Game2.CSVImporter>();
        // Both lines have 17 fields; the twelve trailing commas leave empty fields after Truck, so
        // Steps begin Production, Truck and an empty one.
        game2.Load("h" + new string(',', 16) + "\nEasy,\"Milk, fresh\",s,Production,Truck" + new string(',', 12) + "\n");
        Assert.Equal("Milk, fresh", game2.ItemList[0].Description);
        Assert.Equal(new[] { "Production", "Truck", "" }, game2.ItemList[0].Steps.GetRange(0, 3));

        Game3.CSVImporter game3 = UnityEngine.Object.FindObjectOfType<GlobalControl>().gameObject.AddComponent<Game3.CSVImporter>();
        // Ten fields: the second gives Titel and the fourth AufgabenbereichKorrekt, and the only
        // empty field, the last, must be what Ausbildung holds.
        game3.Load("h,,,,,,,,,\nDriver,\"Driver,(Goods)\",Hi/Bye,\"a,b\",c,Q,d,e,R,\n");
        Assert.Equal("Driver,(Goods)", game3.ItemList[0].Titel);
        Assert.Equal("a,b", game3.ItemList[0].AufgabenbereichKorrekt);
        Assert.Equal("", game3.ItemList[0].Ausbildung);
    }
}
