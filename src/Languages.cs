/*
 * Holds the game's display text as public string and string-array fields on a ScriptableObject, so
 * one set of text can be stored as an asset and filled in through the Unity Inspector. The fields
 * hold no logic and depend on no call order; whatever reads this object picks the fields it needs.
 */
using UnityEngine;

public class Languages : ScriptableObject {

    /// <summary>
    /// Header only adds a group label in the Inspector; it does not change serialization or how the
    /// fields are read at runtime.
    /// </summary>
    [Header("Main Menu")]

    public string SubTitle;
    public string NewGame_Button;
    public string EndGame_Button;
    public string BackToMenu_Button;

    public string CurrentPointsText;

    [Header("Global")]
    public string Game1_Name;
    public string Game2_Name;
    public string Game3_Name;
    public string Game1_Description;
    public string Game2_Description;
    public string Game3_Description;

    public string Skip_Button;
    public string Ship;
    public string Waterway;
    public string Rail;
    public string Road;
    public string Pluses;
    public string Minuses;
    public string Yes;
    public string No;
    public string DoYouWantToGoBack;

    public string NextGame;

    [Header("Game 1 Result")]

    public string Game1_GameOverText;
    public string Game1_OverBonus;

    public string PossibleContainers;
    public string CorrectContainers;
    public string WrongContainers;



    [Header("Game 1")]
    public string Game1_IntroText_1;
    public string Game1_IntroText_2;
    public string Game1_IntroText_3;
    public string Game1_IntroText_4;

    public string ShowLastShipment;
    public string MoveCrane;
    public string RotateCrane;
    public string Unload;
    public string Lift;

    [Header("Game 2")]
    public string Game2_IntroText_1;
    public string Game2_IntroText_2;
    public string Game2_IntroText_3;

    public string Task;
    public string Card;
    public string Cards;
    public string From;

    public string Game2_GameOverText;
    public string Game2_OverBonus;
    public string DifficultyPoints;

    public string WrongPlaced;
    public string CorrectPlaced;
    public string StartGameButton;
    public string HintsButton;

    public string Difficulty;
    public string Easy;
    public string Medium;
    public string Hard;

    [Header("Game 2 Cards")]

    public string Truck;
    public string Train;
    public string Vessel;
    public string Handling;
    public string Port;
    public string DistributionCenter;
    public string Customer;
    public string Store;
    public string ProductionFacility;

    [Header("Game 3")]
    public string Game3_GameOverText;
    public string Game3_TimeBonusText;
    public string Game3_JobsPlayedText;
    public string Game3_CorrectPlacedText;
    public string Game3_WrongPlacedText;

    public string Game3_ShortInformation;
    public string Game3_Tasks;
    public string Game3_Qualities;
    public string Game3_YourFutureProfession;
    public string Game3_ShortInformationText;
    public string Game3_YourFutureProfessionText;
    public string BackToJobMenu;
    public string TheWayToThisProfession;

    /// <summary>
    /// The array lengths are set per asset in the Inspector and may be zero, so a reader must not
    /// assume any element exists.
    /// </summary>
    public string[] BotResponse_TaskCorrect;
    public string[] BotResponse_TaskWrong;
    public string[] BotResponse_QualityCorrect;
    public string[] BotResponse_QualityWrong;

    [Header("Road Description")]
    public string Road_Description;
    /// <summary>
    /// Each transport type keeps its pluses and minuses in two independent arrays, whose lengths
    /// need not match.
    /// </summary>
    public string[] Road_Pluses;
    public string[] Road_Minuses;

    [Header("Rail Description")]
    public string Rail_Description;
    public string[] Rail_Pluses;
    public string[] Rail_Minuses;

    [Header("Waterway Description")]
    public string Waterway_Description;
    public string[] Waterway_Pluses;
    public string[] Waterway_Minuses;

    /// <summary>
    /// Three separate texts are kept, and nothing here chooses among them.
    /// </summary>
    public string Points2_Text;
    public string Points1_Text;
    public string Points0_Text;

}
