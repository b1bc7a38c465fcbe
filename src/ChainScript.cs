/*
 * A chain-choice card on the chain selection screen. InitChainButton fills it from two consecutive
 * CSV rows: the first gives difficulty and steps, the second gives title and description. Start
 * wires the button to UIManager.ChooseChain, and SetFinished marks the card done and disables it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ChainScript : MonoBehaviour {

    public int ChainId = 0;
    public int Steps = 0;
    public string Difficulty;
    public string Description;

    public TextMeshProUGUI ChainTitleText;
    public TextMeshProUGUI StepsText;
    public TextMeshProUGUI DifficultyText;

    public TextMeshProUGUI CardsTitleText;
    public TextMeshProUGUI DifficultyTitleText;

    public Image StatusImage;
    public GameObject FinishedImage;
    public bool Finished;

    public Button ChooseButton;



    // Start is called before the first frame update
    void Start()
    {
        FinishedImage.SetActive(false);
        // ChooseChain finds the chain by searching upward from the selected UI object, so this
        // button has to sit under this ChainScript.
        ChooseButton.onClick.AddListener(Game2.UIManager.Instance.ChooseChain);
    }

    public void SetFinished()
    {
        Finished = true;
        FinishedImage.SetActive(true);
        ChooseButton.interactable = false;
    }

    public void InitChainButton(int id)
    {
        Game2.CSVImporter csv = Game2.CSVImporter.Instance;
        ChainId = id;

        Difficulty = csv.ItemList[id].Difficulty;
        // Counts steps up to the first empty entry, so ["a","b","",...] gives 2. Steps is never
        // reset, so a second call adds to the earlier count.
        for (int i = 0; i < csv.ItemList[id].Steps.Count; i++)
        {
            if (csv.ItemList[id].Steps[i].Equals(string.Empty)) break;
            Steps++;
        }

        StepsText.text = Steps.ToString();
        DifficultyText.text = Difficulty;

        // Matches against the localized Easy and Medium texts; any other string, including one
        // that matches neither, shows red.
        if (Difficulty.Equals(TextManager.Instance.Language.Easy)) StatusImage.color = Color.green;
        else if (Difficulty.Equals(TextManager.Instance.Language.Medium)) StatusImage.color = Color.yellow;
        else StatusImage.color = Color.red;

        // Title and description both come from row id+1, so that row must exist in ItemList.
        Description = csv.ItemList[id + 1].Description;
        ChainTitleText.text = csv.ItemList[id + 1].Difficulty;
        CardsTitleText.text = TextManager.Instance.Language.Cards;
        DifficultyTitleText.text = TextManager.Instance.Language.Difficulty;
    }

    // Update is called once per frame
    void Update()
    {
       
    }
}
