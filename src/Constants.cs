/// <summary>
/// The enums that the games, the labels and the importers share.
/// </summary>
public static class Constants
{
    public enum GameType
    {
        Game1,
        Game2,
        Game3
    }

    public enum LanguageType
    {
        English,
        German
    }

    public enum CardType
    {
        Customer,
        DistributionCenter,
        Handling,
        ProductionFacility,
        Port,
        Store,
        Train,
        Truck,
        Vessel
    }

    public enum VehicleType
    {
        Rail,
        Road,
        Waterway
    }
}
