/*
 * Drives the crane game's on-screen panels: the intro slideshow, item details, avatar speech text,
 * results, vehicle descriptions, the menu prompt and the game-over summary. Each panel is an
 * EasyTween that is opened or closed by animation. Text panels are filled by coroutines started by
 * name, so each Show method stops the running copy before restarting it. The shared item and
 * vehicleType fields tell each coroutine what to display. The main menu is build index 0 and the
 * next game is build index 2.
 */
using UnityEngine;
using System.Collections;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
namespace Game1
{
    public class UIManager : AManager<UIManager>
    {
        [HeaderAttribute("Text Variables")]
        public EasyTween ItemTextTween;
        public TextMeshProUGUI TitleText, StartPortText, TargetPortText, WeightText, DistanceText,InfoShortText;

        [HeaderAttribute("Avatar")]
		public EasyTween AvatarTextTween;
		public TextMeshProUGUI InfoAvatarText;
		public EasyTween PreviousTextButton;

		[HeaderAttribute("Point Count")]
		public EasyTween ResultTextTween;
		public TextMeshProUGUI ResultPointsText, ResultDescriptionText;

		[HeaderAttribute("Vehicle Descriptions")]
		public EasyTween VehicleTextTween;
		public TextMeshProUGUI VehicleTitle, VehicleDescription, VehiclePluses, VehicleMinuses;
		public Image VehicleIcon;

		[HeaderAttribute("UI Elements")]
        public TextMeshProUGUI DebugText;
        public Toggle ToggleTouch;
        public GameObject LiftButton,DropButton,MovementStick,RotationStick;
        public Sprite TrainSprite, TruckSprite, ShipSprite;

		/// <summary>
		/// The item whose texts the item, avatar and result coroutines read. ShowItemText,
		/// ShowResultText and ShowLastItem set it.
		/// </summary>
		private ItemType item;
		private string vehicleType;

		[HeaderAttribute("Intro Menu")]
        public EasyTween IntroAvatar;
        public EasyTween IntroPanel;
		public EasyTween MenuPrompt;
		public RectTransform[] IntroPanels;
		public GameObject PreviousButton;
		/// <summary>
		/// Index of the intro panel that is currently centered. A value equal to IntroPanels.Length
		/// means the intro has finished.
		/// </summary>
		private int currentPanel;

		[HeaderAttribute("Game Over Menu")]
        public EasyTween GameOverPrompt;
        public TextMeshProUGUI GameOverText,GameOverPoints,GameOverBonus,GameOverTime,WrongContainers,PossibleContainers,CorrectContainers;

        private void Start()
        {
			EnableLift();
			DisableDrop();
            IntroAvatar.OpenAnimation();
			// Panels are shown by sliding them to anchor position zero over one second.
			IntroPanels[0].DOAnchorPos3D(new Vector3(0, 0, 0), 1);
            PreviousButton.SetActive(false);
        }

        public void ShowGameOver(float time, int points, int bonus, int wrongCont, int possCont, int correctCont)
        {
            GameOverText.text = global::TextManager.Instance.Language.Game1_GameOverText;
            GameOverTime.text = Utilities.DisplayTime(time);
            GameOverPoints.text = points.ToString();
            GameOverBonus.text = global::TextManager.Instance.Language.Game1_OverBonus + ": <b>+" + bonus + "</b>";
            PossibleContainers.text = global::TextManager.Instance.Language.PossibleContainers + ": <b>+" + possCont + "</b>";
            CorrectContainers.text = global::TextManager.Instance.Language.CorrectContainers + ": <b>+" + correctCont + "</b>";
            WrongContainers.text = global::TextManager.Instance.Language.WrongContainers + ": <b>-" + wrongCont + "</b>";
            GameOverPrompt.OpenAnimation();
        }

		/// <summary>
		/// Slides the next panel in and moves the old one out to x = -1500. Example with three
		/// panels: from index 2 the counter reaches 3, which equals the length, so the game starts
		/// instead. Calls after that only update the button.
		/// </summary>
		public void NextIntroPanel()
		{
			currentPanel++;
			if (currentPanel < IntroPanels.Length)
			{
				IntroPanels[currentPanel].DOAnchorPos3D(new Vector3(0, 0, 0), 1);
				IntroPanels[currentPanel-1].DOAnchorPos3D(new Vector3(-1500, 0, 0), 1);
			}
			else if (currentPanel == IntroPanels.Length)
			{
				StartGame();
			}

			PreviousButton.SetActive(currentPanel > 0 ? true:false);
		}

		/// <summary>
		/// Reverses NextIntroPanel and sends the current panel out to x = 1500. It relies on
		/// currentPanel being above zero, which is also when the previous button is visible.
		/// </summary>
		public void PreviousIntroPanel()
		{
			currentPanel--;
			IntroPanels[currentPanel].DOAnchorPos3D(new Vector3(0, 0, 0), 1);
			IntroPanels[currentPanel+1].DOAnchorPos3D(new Vector3(1500, 0, 0), 1);

			PreviousButton.SetActive(currentPanel > 0 ? true:false);
		}

        public void StartGame()
        {
			IntroPanel.CloseAnimation();
            GameManager.Instance.SetGameStarted(true);
        }

        public void EnableLift()
        {
            LiftButton.SetActive(true);
        }

        public void DisableLift()
        {
            LiftButton.SetActive(false);
        }

        public void EnableDrop()
        {
            DropButton.SetActive(true);
        }

        public void DisableDrop()
        {
            DropButton.SetActive(false);
        }
       
		public void ShowLastItem()
		{
			// If the crane holds no item, the item shown last stays in the field and is displayed
			// again.
			if(GameManager.Instance.Crane.GetComponent<CraneControl>().CurrentItem != null)
			item = GameManager.Instance.Crane.GetComponent<CraneControl>().CurrentItem.GetComponent<ItemType>();

			StopCoroutine("AnimateItemText");
			StartCoroutine("AnimateItemText");
		}

        public void ShowItemText(ItemType item)
        {
			this.item = item;
			StopCoroutine("AnimateItemText");
            StartCoroutine("AnimateItemText");
        }
        
        public void CloseItemText()
        {
			// When the item panel closes, the previous-text button is shown in its place.
			if(ItemTextTween.IsObjectOpened())
				ItemTextTween.CloseAnimation();

            if(!PreviousTextButton.IsObjectOpened())
                PreviousTextButton.OpenAnimation();
        }

        /// <summary>
        /// An open panel is closed first, and the 0.5 second wait lets that finish before the texts
        /// change. The panel is reopened, and the long info sent to the avatar, only if it reports
        /// closed after the wait.
        /// </summary>
        private IEnumerator AnimateItemText()
        {
			if (ItemTextTween.IsObjectOpened()) 
			{
				ItemTextTween.CloseAnimation ();
				CloseAvatarText ();
			}

			yield return new WaitForSeconds(0.5f);
            TitleText.text = item.Name;
            StartPortText.text = item.StartPort;
            TargetPortText.text = item.TargetPort;
            WeightText.text = item.Weight;
			DistanceText.text = item.Distance;
			InfoShortText.text = item.InfoShort;

			if (!ItemTextTween.IsObjectOpened())
			{
				ItemTextTween.OpenAnimation ();

				if (PreviousTextButton.IsObjectOpened ())
					PreviousTextButton.CloseAnimation ();

				ShowItemText ("item");
			}
        }

		/// <summary>
		/// The state "item" shows InfoLong and "result" shows Result. Any other value keeps the
		/// current avatar text but still opens the avatar panel.
		/// </summary>
		private void ShowItemText(string state)
		{
			if (state.Equals ("item")) {
				InfoAvatarText.text = item.InfoLong;
			} 
			if (state.Equals ("result")) 
			{
				InfoAvatarText.text = item.Result;
			}
		
			if (!AvatarTextTween.IsObjectOpened ())
				AvatarTextTween.OpenAnimation ();

			if (PreviousTextButton.IsObjectOpened ())
				PreviousTextButton.CloseAnimation ();
		}

		/// <summary>
		/// Points and the short text are written at once. Restarting the coroutine also restarts
		/// its five second close timer.
		/// </summary>
		public void ShowResultText(ItemType item, int points, string vehicles, string shortText)
		{
			this.item = item;
			ResultDescriptionText.text = shortText;
			ResultPointsText.text = points.ToString();
			StopCoroutine ("AnimatePointsText");
			StartCoroutine ("AnimatePointsText");
		}

		public void CloseResulText()
		{
			if (ResultTextTween.IsObjectOpened ())
				ResultTextTween.CloseAnimation ();
		}

		/// <summary>
		/// The avatar shows the item's Result while the points panel is open.
		/// </summary>
		private IEnumerator AnimatePointsText()
		{
			if (!ResultTextTween.IsObjectOpened ())
				ResultTextTween.OpenAnimation ();

			ShowItemText ("result");

			yield return new WaitForSeconds (5f);

			if (ResultTextTween.IsObjectOpened ())
				ResultTextTween.CloseAnimation ();
		}

		public void CloseAvatarText()
		{
			// The previous-text button appears only while the item panel is still open.
			if (!PreviousTextButton.IsObjectOpened () && ItemTextTween.IsObjectOpened ())
				PreviousTextButton.OpenAnimation ();
			
			if (AvatarTextTween.IsObjectOpened ())
				AvatarTextTween.CloseAnimation ();
		}

		#region VehicleDescription

		public void ShowVehicleText(string type)
		{
			vehicleType = type;
			StopCoroutine("AnimateVehicleText");
			StartCoroutine("AnimateVehicleText");
		}

		/// <summary>
		/// Closes the panel, waits 0.5 seconds, then fills it from the truck, ship or train sprite
		/// and the road, waterway or rail texts for "LKW", "Schiff" or "Zug". Any other type keeps
		/// the previous contents. A panel that was closed at that point opens and then closes
		/// itself after 15 seconds. Stopping the coroutine in ShowVehicleText cancels that pending
		/// close.
		/// </summary>
		private IEnumerator AnimateVehicleText()
		{
			if(VehicleTextTween.IsObjectOpened())
				VehicleTextTween.CloseAnimation();
			
			yield return new WaitForSeconds(0.5f);

			switch(vehicleType)
			{
				case "LKW":
					VehicleIcon.sprite = TruckSprite;
					VehicleDescription.text = global::TextManager.Instance.Language.Road_Description;
					VehiclePluses.text = global::TextManager.Instance.GetList (global::TextManager.Instance.Language.Road_Pluses, "plus");
					VehicleMinuses.text = global::TextManager.Instance.GetList (global::TextManager.Instance.Language.Road_Minuses, "minus");
					VehicleTitle.text = global::TextManager.Instance.Language.Road;
					break;
				case "Schiff":
					VehicleIcon.sprite = ShipSprite;
					VehicleDescription.text = global::TextManager.Instance.Language.Waterway_Description;
					VehiclePluses.text = global::TextManager.Instance.GetList (global::TextManager.Instance.Language.Waterway_Pluses, "plus");
					VehicleMinuses.text = global::TextManager.Instance.GetList (global::TextManager.Instance.Language.Waterway_Minuses, "minus");
					VehicleTitle.text = global::TextManager.Instance.Language.Waterway;
					break;
				case "Zug":
					VehicleIcon.sprite = TrainSprite;
					VehicleDescription.text = global::TextManager.Instance.Language.Rail_Description;
					VehiclePluses.text = global::TextManager.Instance.GetList (global::TextManager.Instance.Language.Rail_Pluses, "plus");
					VehicleMinuses.text = global::TextManager.Instance.GetList (global::TextManager.Instance.Language.Rail_Minuses, "minus");
					VehicleTitle.text = global::TextManager.Instance.Language.Rail;
					break;
			}

			if (!VehicleTextTween.IsObjectOpened())
			{
				VehicleTextTween.OpenAnimation ();

				yield return new WaitForSeconds (15f);

				if (VehicleTextTween.IsObjectOpened ())
					VehicleTextTween.CloseAnimation ();
			}
		}

		public void CloseVehicleText()
		{
			VehicleTextTween.CloseAnimation();
		}
		#endregion

		public void ShowMenuPrompt()
		{
			if(!MenuPrompt.IsObjectOpened())
				MenuPrompt.OpenAnimation();
		}

		public void CloseMenuPrompt()
		{
			if(MenuPrompt.IsObjectOpened())
				MenuPrompt.CloseAnimation();
		}

		public void MainMenu()
		{
			GameManager.Instance.SetGameStarted(false);
            // The new scene loads in the next frame, so CloseMenuPrompt below still acts on this
            // scene's prompt.
            SceneManager.LoadScene(0);
			CloseMenuPrompt();
		}

		public void NextGame()
		{
            // Build index 2 is loaded only while Game2 is not finished; otherwise the call does
            // nothing.
            if(!GlobalControl.Instance.Game2.GameFinished)
			    SceneManager.LoadScene(2);
		}
    }
}
