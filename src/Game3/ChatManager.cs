/*
 * Runs a drag-and-drop chat game for one job. LoadJob fills the word lists from the imported CSV
 * row, posts the bot's intro lines and spawns answer bubbles that the player drops into the chat.
 * AddDraggable moves a dropped bubble into the chat column, starts a bot reply and scores the drop
 * through CheckProgress. CheckProgress then refills the on-screen choices, switches from the task
 * round to the quality round, or starts the result sequence. Each chat item is stacked below
 * PrevChatBubble, and ChangeChatSize grows the chat container; the shared coroutineFinished flag,
 * cleared by GoToPos during a move, makes new chat items wait for the previous move to end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

namespace Game3
{
	public class ChatManager : AManager<ChatManager>
	{
		/// <summary>
		/// Per-round tallies: ToPlace counts the correct items created for a round, while Correct
		/// and Wrong count placements; in Generated, Correct and Wrong count the choices currently
		/// offered on screen.
		/// </summary>
		[System.Serializable]
		public struct Count
		{
			public int ToPlace;
			public int Correct;
			public int Wrong;
			public int Placed;
		}

		/// <summary>
		/// Layout values in anchored UI units, where Threshold is the vertical gap kept between
		/// stacked items.
		/// </summary>
		[System.Serializable]
		public struct Positions
		{
			public float SpawnX;
			public float SpawnY;
			public float DropX;
			public float DropY;
			public float Threshold;
		}

		/// <summary>
		/// Intro lasts until the first task placement, after which CheckProgress moves the state on
		/// to Eigenschaften and then to Result.
		/// </summary>
		public enum ChatState
		{
			Intro,
			Aufgaben,
			Eigenschaften,
			Result,
		}
		public ChatState CurrentState;

		/// <summary>
		/// Sprites chosen by the keys smile, highfive and wave when EmojiReply is called with the
		/// Response type.
		/// </summary>
		public Sprite SmilingEmoji;
		public Sprite HighFiveEmoji;
		public Sprite WaveEmoji;


		[Header("UI Elements")]
		public GameObject DraggablePrefab;
		public GameObject ResponsePrefab;
		public GameObject EmojiPrefab;
		public GameObject DraggableParent;
		public GameObject ChatParent;
		/// <summary>
		/// Last item added to the chat; each new bubble is placed below it, and ChangeChatSize
		/// replaces it with the newly added item.
		/// </summary>
		RectTransform PrevChatBubble;

		[Header("Game Logic")]
		Vector3 _prevDraggablePos;

		public Positions MainLine;
		public Positions BotResponse;
		public Positions DraggablePos;
		public Positions EmojiPos;

		public Count Aufgaben;
		public Count Eigenschaften;
		/// <summary>
		/// Counts only the choices shown in the current batch; RandomizeNewDraggables raises these
		/// counts and CheckProgress lowers them on placement.
		/// </summary>
		public Count Generated;

		public int JobId;
		/// <summary>
		/// Index of the previous word reply, shared by all four reply lists, so WordReply does not
		/// pick the same index twice in a row even across lists.
		/// </summary>
		int _lastRandomAnswer;

		CSVImporter CSV;
		GlobalControl GC;

		[Header("Conversation Data")]
		public List<string> ChatIntro = new List<string>();
		public List<string> ChatResult = new List<string>();
		public List<string> AufgabenbereichKorrekt = new List<string>();
		public List<string> AufgabenbereichFalsch = new List<string>();
		public List<string> EigenschaftenKorrekt = new List<string>();
		public List<string> EigenschaftenFalsch = new List<string>();
		public List<string> Ausbildung = new List<string>();
		public List<string> EigenschaftenFrage = new List<string>();

		[Header("BotResponses")]
		public List<string> ResponsesAufgabenKorrekt = new List<string>();
		public List<string> ResponsesAufgabenFalsch = new List<string>();
		public List<string> ResponsesEigenschaftenKorrekt = new List<string>();
		public List<string> ResponsesEigenschaftenFalsch = new List<string>();
		/// <summary>
		/// Pools from which a scored emoji reply draws one sprite at random.
		/// </summary>
		public List<Sprite> ResponseEmojiCorrect = new List<Sprite>();
		public List<Sprite> ResponseEmojiWrong = new List<Sprite>();

		/// <summary>
		/// AllDraggables holds every created choice not yet placed; CorrectDraggables and
		/// WrongDraggables are the pools not yet shown; CurrentDraggables are the choices on
		/// screen.
		/// </summary>
		public List<Draggable> AllDraggables = new List<Draggable>();
		public List<Draggable> WrongDraggables = new List<Draggable>();
		public List<Draggable> CorrectDraggables = new List<Draggable>();
		public List<Draggable> CurrentDraggables = new List<Draggable>();

		/// <summary>
		/// Every object put into the chat, dropped choices included, so that ResetChat can destroy
		/// them all.
		/// </summary>
		public List<GameObject> ChatItems = new List<GameObject>();

		/// <summary>
		/// False while GoToPos is moving an item; the chat coroutines poll it each frame before
		/// adding anything, which keeps the bubbles from being stacked against a moving reference.
		/// </summary>
		bool coroutineFinished = true;

		// Start is called before the first frame update

		void Start()
		{
			CSV = CSVImporter.Instance;
			GC = GlobalControl.Instance;

			// The values below replace whatever the inspector holds for the spawn and drop
			// positions.
			CurrentState = ChatState.Intro;

			MainLine.SpawnX = -350f;
			MainLine.DropY = 250f;
			MainLine.Threshold = 15f;

			EmojiPos.SpawnX = -450;
			EmojiPos.Threshold = 15f;

			BotResponse.SpawnX = -350f;
			BotResponse.Threshold = 15f;

			DraggablePos.SpawnX = -300f;
			DraggablePos.SpawnY = -1000f;
			DraggablePos.DropX = -225f;
			DraggablePos.DropY = -50f;
			DraggablePos.Threshold = 15f;
		}

		/// <summary>
		/// Posts line i of the intro, question or result text. The first intro line is anchored at
		/// DropY and becomes its own reference bubble, so the chat starts at a fixed top position;
		/// every other line is placed under PrevChatBubble.
		/// </summary>
		IEnumerator AddBotMainLine(int i, ChatState state)
		{
			while (!coroutineFinished)
			{
				yield return new WaitForEndOfFrame();
			}

			GameObject newBotLine = Instantiate(ResponsePrefab);
			ChatItems.Add(newBotLine);
			RectTransform lineTransform = newBotLine.GetComponent<RectTransform>();
			newBotLine.transform.SetParent(ChatParent.transform);
			newBotLine.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);

			switch (state)
			{
				case ChatState.Intro:
					newBotLine.GetComponent<Response>().Content = ChatIntro[i];
					if (i == 0)
					{
						PrevChatBubble = lineTransform;
						lineTransform.anchoredPosition3D = new Vector3(MainLine.SpawnX, MainLine.DropY, 0f);
						lineTransform.DOScale(new Vector3(1f, 1f, 1f), 1f);
					}
					break;
				case ChatState.Result:
					newBotLine.GetComponent<Response>().Content = ChatResult[i];
					break;
				case ChatState.Eigenschaften:
					newBotLine.GetComponent<Response>().Content = EigenschaftenFrage[i];
					break;
			}



			// The target y is the previous bubble's centre minus half of each height and the gap;
			// e.g. a previous bubble at y 100 with height 80, a new height of 60 and a gap of 15
			// give 100 - 40 - 30 - 15 = 15.
			StartCoroutine(GoToPos(
				lineTransform,
				new Vector3(MainLine.SpawnX, PrevChatBubble.anchoredPosition3D.y - (PrevChatBubble.sizeDelta.y / 2) - (lineTransform.sizeDelta.y / 2) - MainLine.Threshold, 0f),
				1f));
			lineTransform.DOScale(new Vector3(1f, 1f, 1f), 1f);
			// ChangeChatSize runs at once, so the next item is measured against this bubble even
			// while this bubble is still moving.
			ChangeChatSize(lineTransform);
		}
		/// <summary>
		/// Picks the kind of reply to a dropped choice. A correct drop gets either a text or an
		/// emoji, chosen by the roll; a wrong drop always gets a text reply, with an emoji started
		/// before it on low rolls; a plain Response gets only the text.
		/// </summary>
		public IEnumerator AddQuickBotReply(Draggable.BubbleType type, string text)
		{
			while (!coroutineFinished)
			{
				yield return new WaitForEndOfFrame();
			}
			if (type == Draggable.BubbleType.AufgabeKorrekt || type == Draggable.BubbleType.EigenschaftKorrekt)
			{
				int roll = Utilities.RandomInt(0, 10);
				if (roll <= 5)
				{
					StartCoroutine(WordReply(type, text));
				}
				else
				{
					StartCoroutine(EmojiReply(type, text));
				}
			}
			if (type == Draggable.BubbleType.AufgabeFalsch || type == Draggable.BubbleType.EigenschaftFalsch)
			{
				int roll = Utilities.RandomInt(0, 10);
				if (roll <= 4)
				{
					StartCoroutine(EmojiReply(type, text));
				}
				StartCoroutine(WordReply(type, text));
			}
			if (type == Draggable.BubbleType.Response)
			{
				StartCoroutine(WordReply(type, text));
			}
		}

		/// <summary>
		/// Builds the reply text. For scored types it picks a random line of the current language
		/// whose index differs from the last one picked, then adds the points won or lost in green
		/// or red rich text; for Response the given text is used as is.
		/// </summary>
		IEnumerator WordReply(Draggable.BubbleType type, string text)
		{
			while (!coroutineFinished)
			{
				yield return new WaitForEndOfFrame();
			}
			string content = string.Empty;
			int randomAnswer = 0;
			switch (type)
			{
				case Draggable.BubbleType.AufgabeKorrekt:
					randomAnswer = Utilities.RandomInt(0, TextManager.Instance.Language.BotResponse_TaskCorrect.Length);
					while (randomAnswer == _lastRandomAnswer)
					{
						randomAnswer = Utilities.RandomInt(0, TextManager.Instance.Language.BotResponse_TaskCorrect.Length);
					}
					content = TextManager.Instance.Language.BotResponse_TaskCorrect[randomAnswer] + "\n" + "<b><color=green> + " + GlobalControl.Instance.Game3.PointsCorrect.ToString() + "</color></b>";
					_lastRandomAnswer = randomAnswer;
					break;
				case Draggable.BubbleType.AufgabeFalsch:
					randomAnswer = Utilities.RandomInt(0, TextManager.Instance.Language.BotResponse_TaskWrong.Length);
					while (randomAnswer == _lastRandomAnswer)
					{
						randomAnswer = Utilities.RandomInt(0, TextManager.Instance.Language.BotResponse_TaskWrong.Length);
					}
					content = TextManager.Instance.Language.BotResponse_TaskWrong[randomAnswer] + "\n" + "<b><color=red> - " + GlobalControl.Instance.Game3.PointsWrong.ToString() + "</color></b>";
					_lastRandomAnswer = randomAnswer;
					break;
				case Draggable.BubbleType.EigenschaftKorrekt:
					randomAnswer = Utilities.RandomInt(0, TextManager.Instance.Language.BotResponse_QualityCorrect.Length);
					while (randomAnswer == _lastRandomAnswer)
					{
						randomAnswer = Utilities.RandomInt(0, TextManager.Instance.Language.BotResponse_QualityCorrect.Length);
					}
					content = TextManager.Instance.Language.BotResponse_QualityCorrect[randomAnswer] + "\n" + "<b><color=green> + " + GlobalControl.Instance.Game3.PointsCorrect.ToString() + "</color></b>";
					_lastRandomAnswer = randomAnswer;
					break;
				case Draggable.BubbleType.EigenschaftFalsch:
					randomAnswer = Utilities.RandomInt(0, TextManager.Instance.Language.BotResponse_QualityWrong.Length);
					while (randomAnswer == _lastRandomAnswer)
					{
						randomAnswer = Utilities.RandomInt(0, TextManager.Instance.Language.BotResponse_QualityWrong.Length);
					}
					content = TextManager.Instance.Language.BotResponse_QualityWrong[randomAnswer] + "\n" + "<b><color=red> - " + GlobalControl.Instance.Game3.PointsWrong.ToString() + "</color></b>";
					_lastRandomAnswer = randomAnswer;
					break;
				case Draggable.BubbleType.Response:
					content = text;
					break;
			}

			GameObject newBotLine = Instantiate(ResponsePrefab);
			ChatItems.Add(newBotLine);
			RectTransform lineTransform = newBotLine.GetComponent<RectTransform>();
			newBotLine.transform.SetParent(ChatParent.transform);
			newBotLine.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
			// Stacked under the reference bubble the same way as in AddBotMainLine, but in the
			// BotResponse column.
			StartCoroutine(GoToPos(
				lineTransform,
				new Vector3(BotResponse.SpawnX, PrevChatBubble.anchoredPosition3D.y - (PrevChatBubble.sizeDelta.y / 2) - (lineTransform.sizeDelta.y / 2) - BotResponse.Threshold, 0f),
				1f));
			lineTransform.DOScale(new Vector3(1f, 1f, 1f), 1f);

			newBotLine.GetComponent<Response>().Content = content;
			ChangeChatSize(lineTransform);
		}
		/// <summary>
		/// Places an emoji bubble in its own column under the reference bubble. Scored types get a
		/// random sprite from the correct or wrong pool; Response maps the keys smile, highfive and
		/// wave to the three fixed sprites, and any other key keeps the prefab's sprite.
		/// </summary>
		IEnumerator EmojiReply(Draggable.BubbleType type, string text)
		{
			while (!coroutineFinished)
			{
				yield return new WaitForEndOfFrame();
			}
			GameObject newEmoji = Instantiate(EmojiPrefab);
			ChatItems.Add(newEmoji);
			RectTransform lineTransform = newEmoji.GetComponent<RectTransform>();
			newEmoji.transform.SetParent(ChatParent.transform);
			newEmoji.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
			StartCoroutine(GoToPos(
				lineTransform,
				new Vector3(EmojiPos.SpawnX, PrevChatBubble.anchoredPosition3D.y - (PrevChatBubble.sizeDelta.y / 2) - (lineTransform.sizeDelta.y / 2) - EmojiPos.Threshold, 0f),
				1f));
			lineTransform.DOScale(new Vector3(1f, 1f, 1f), 1f);

			switch (type)
			{
				case Draggable.BubbleType.AufgabeKorrekt:
					newEmoji.GetComponent<Image>().sprite = ResponseEmojiCorrect[Utilities.RandomInt(0, ResponseEmojiCorrect.Count)];
					break;
				case Draggable.BubbleType.AufgabeFalsch:
					newEmoji.GetComponent<Image>().sprite = ResponseEmojiWrong[Utilities.RandomInt(0, ResponseEmojiWrong.Count)];
					break;
				case Draggable.BubbleType.EigenschaftKorrekt:
					newEmoji.GetComponent<Image>().sprite = ResponseEmojiCorrect[Utilities.RandomInt(0, ResponseEmojiCorrect.Count)];
					break;
				case Draggable.BubbleType.EigenschaftFalsch:
					newEmoji.GetComponent<Image>().sprite = ResponseEmojiWrong[Utilities.RandomInt(0, ResponseEmojiWrong.Count)];
					break;
				case Draggable.BubbleType.Response:
					switch (text)
					{
						case "smile":
							newEmoji.GetComponent<Image>().sprite = SmilingEmoji;
							break;
						case "highfive":
							newEmoji.GetComponent<Image>().sprite = HighFiveEmoji;
							break;
						case "wave":
							newEmoji.GetComponent<Image>().sprite = WaveEmoji;
							break;
					}

					break;
			}
			ChangeChatSize(lineTransform);
		}
		/// <summary>
		/// Handles a choice the player dropped: it shrinks in place for half a second, waits for
		/// any running move, is reparented into the chat and slides to the drop column under the
		/// last bubble.
		/// </summary>
		public IEnumerator AddDraggable(GameObject draggable)
		{
			RectTransform draggableTransform = draggable.GetComponent<RectTransform>();
			Draggable draggableScript = draggable.GetComponent<Draggable>();
			ChatItems.Add(draggable);
			draggableTransform.DOScale(new Vector3(0.01f, 0.01f, 0.01f), 0.5f);
			yield return new WaitForSeconds(0.5f);
			while (!coroutineFinished)
			{
				yield return new WaitForEndOfFrame();
			}
			draggable.transform.SetParent(ChatParent.transform);
			draggableTransform.DOScale(new Vector3(1f, 1f, 1f), 0.3f);
			StartCoroutine(GoToPos(
				draggableTransform,
				new Vector3(DraggablePos.DropX, PrevChatBubble.anchoredPosition3D.y - (PrevChatBubble.sizeDelta.y / 2) - (draggableTransform.sizeDelta.y / 2) - DraggablePos.Threshold, 0f),
				2f));
			// GoToPos has already cleared coroutineFinished before this reply starts, so the reply
			// waits until the choice has landed; by then ChangeChatSize below has made the choice
			// the reference bubble.
			StartCoroutine(AddQuickBotReply(draggableScript.CurrentType, string.Empty));

			ChangeChatSize(draggableTransform);
			// Removing the choice from AllDraggables keeps CleanDraggables from destroying it
			// later, while it stays in ChatItems.
			RemoveDraggableFromLists(draggableScript);
			CheckProgress(draggableScript);
		}
		/// <summary>
		/// Spawns a tiny choice at the spawn point below the view. Only correct types add to
		/// ToPlace, so a round ends when all correct choices are placed, and wrong choices may stay
		/// unused.
		/// </summary>
		void CreateDraggable(string word, Draggable.BubbleType type)
		{
			GameObject newDraggable = Instantiate(DraggablePrefab);
			RectTransform dragTransform = newDraggable.GetComponent<RectTransform>();
			Draggable dragScript = newDraggable.GetComponent<Draggable>();

			newDraggable.transform.SetParent(DraggableParent.transform);
			newDraggable.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
			dragTransform.anchoredPosition3D = new Vector3(DraggablePos.SpawnX, DraggablePos.SpawnY, 0f);
			dragScript.Init(word, type, dragTransform.anchoredPosition3D);
			AllDraggables.Add(dragScript);
			switch (type)
			{
				case Draggable.BubbleType.AufgabeKorrekt:
					Aufgaben.ToPlace++;
					CorrectDraggables.Add(dragScript);
					break;
				case Draggable.BubbleType.EigenschaftKorrekt:
					Eigenschaften.ToPlace++;
					CorrectDraggables.Add(dragScript);
					break;
				case Draggable.BubbleType.AufgabeFalsch:
					WrongDraggables.Add(dragScript);
					break;
				case Draggable.BubbleType.EigenschaftFalsch:
					WrongDraggables.Add(dragScript);
					break;
			}
		}
		/// <summary>
		/// Lays out a batch of choices from the top down. Order 0 goes to DropY, and each later
		/// choice goes below the previous one by its height plus the gap; e.g. -50, then -50 - 60 -
		/// 15 = -125 for a bubble 60 high.
		/// </summary>
		void ShowDraggable(Draggable draggable, int order)
		{
			if (order == 0)
			{
				_prevDraggablePos = new Vector3(DraggablePos.SpawnX, DraggablePos.DropY, 0f);
				draggable.Show(_prevDraggablePos);
			}
			else
			{
				_prevDraggablePos = new Vector3(
					DraggablePos.SpawnX,
					_prevDraggablePos.y - draggable.GetComponent<RectTransform>().sizeDelta.y - DraggablePos.Threshold,
					0f);
				draggable.Show(_prevDraggablePos);
			}
			CurrentDraggables.Add(draggable);
		}
		void RemoveDraggableFromLists(Draggable draggable)
		{
			if (AllDraggables.Contains(draggable))
			{
				AllDraggables.Remove(draggable);
			}
			if (CurrentDraggables.Contains(draggable))
			{
				CurrentDraggables.Remove(draggable);
			}
			if (CorrectDraggables.Contains(draggable))
			{
				CorrectDraggables.Remove(draggable);
			}
			if (WrongDraggables.Contains(draggable))
			{
				WrongDraggables.Remove(draggable);
			}
		}
		/// <summary>
		/// Closes the current batch: wrong choices still on screen go back to the wrong pool and
		/// are hidden, while correct ones are not returned to any pool. CheckProgress refills only
		/// once Generated.Correct is zero, so no correct choice is on screen at that point.
		/// </summary>
		void MoveLeftOverDraggables()
		{
			foreach (var item in CurrentDraggables)
			{
				if (item.CurrentType == Draggable.BubbleType.AufgabeFalsch
					|| item.CurrentType == Draggable.BubbleType.EigenschaftFalsch)
				{
					WrongDraggables.Add(item);
					item.Hide();
				}
			}
			Generated.Correct = 0;
			Generated.Wrong = 0;
			CurrentDraggables.Clear();
		}
		/// <summary>
		/// Shows a new batch after two seconds. With three or fewer pooled choices, all are shown,
		/// correct first, and both pools are emptied. Otherwise three are drawn: each pick compares
		/// a random index into each pool and takes a correct choice when its index is larger or the
		/// wrong pool is empty, so the bigger pool tends to win.
		/// </summary>
		IEnumerator RandomizeNewDraggables()
		{
			MoveLeftOverDraggables();
			yield return new WaitForSeconds(2f);

			if (CorrectDraggables.Count + WrongDraggables.Count <= 3)
			{
				int j = 0;
				foreach (var item in CorrectDraggables)
				{
					ShowDraggable(item, j);
					Generated.Correct++;
					j++;
				}
				foreach (var item in WrongDraggables)
				{
					ShowDraggable(item, j);
					Generated.Wrong++;
					j++;
				}
				CorrectDraggables.Clear();
				WrongDraggables.Clear();
			}
			else
			{
				for (int i = 0; i < 3; i++)
				{
					int rndCorrect = Utilities.RandomInt(0, CorrectDraggables.Count);
					int rndWrong = Utilities.RandomInt(0, WrongDraggables.Count);

					// The third slot forces a correct choice if none was drawn yet, so a batch of
					// three offers at least one correct answer; the check below likewise forces a
					// wrong choice when none was drawn and some remain.
					if (Generated.Correct == 0 && i == 2)
					{
						while (!CorrectDraggables.Contains(CorrectDraggables[rndCorrect]))
						{
							rndCorrect = Utilities.RandomInt(0, CorrectDraggables.Count);
						}
						ShowDraggable(CorrectDraggables[rndCorrect], i);
						CorrectDraggables.RemoveAt(rndCorrect);
						Generated.Correct++;
						break;
					}

					if (Generated.Wrong == 0 && i == 2 && WrongDraggables.Count > 0)
					{
						while (!WrongDraggables.Contains(WrongDraggables[rndWrong]))
						{
							rndWrong = Utilities.RandomInt(0, WrongDraggables.Count);
						}
						ShowDraggable(WrongDraggables[rndWrong], i);
						WrongDraggables.RemoveAt(rndWrong);
						Generated.Wrong++;
						break;
					}

					if (rndCorrect > rndWrong || WrongDraggables.Count == 0)
					{
						while (!CorrectDraggables.Contains(CorrectDraggables[rndCorrect]))
						{
							rndCorrect = Utilities.RandomInt(0, CorrectDraggables.Count);
						}
						ShowDraggable(CorrectDraggables[rndCorrect], i);
						CorrectDraggables.RemoveAt(rndCorrect);
						Generated.Correct++;
					}
					else
					{
						while (!WrongDraggables.Contains(WrongDraggables[rndWrong]))
						{
							rndWrong = Utilities.RandomInt(0, WrongDraggables.Count);
						}
						ShowDraggable(WrongDraggables[rndWrong], i);
						WrongDraggables.RemoveAt(rndWrong);
						Generated.Wrong++;
					}
				}
			}
		}
		/// <summary>
		/// Starting point for a job: it clears the previous game before loading, so old coroutines
		/// and bubbles do not mix with the new ones.
		/// </summary>
		public void ChooseJob(int job)
		{
			ResetChat();
			StartCoroutine(LoadJob(job));
		}
		/// <summary>
		/// The short waits let the reset settle. Intro lines are posted two seconds apart, and then
		/// all task choices are created before the first batch is shown.
		/// </summary>
		public IEnumerator LoadJob(int job)
		{
			yield return new WaitForSeconds(0.1f);

			JobId = job;
			UIManager.Instance.Title.text = CSV.ItemList[JobId].Titel;
			LoadChoices();
			yield return new WaitForSeconds(0.1f);
			for (int i = 0; i < ChatIntro.Count; i++)
			{
				StartCoroutine(AddBotMainLine(i, ChatState.Intro));
				yield return new WaitForSeconds(2f);
			}
			for (int i = 0; i < AufgabenbereichKorrekt.Count; i++)
			{
				CreateDraggable(AufgabenbereichKorrekt[i], Draggable.BubbleType.AufgabeKorrekt);
			}
			for (int i = 0; i < AufgabenbereichFalsch.Count; i++)
			{
				CreateDraggable(AufgabenbereichFalsch[i], Draggable.BubbleType.AufgabeFalsch);
			}
			// Appends the training items as bullets to the text already in the panel, with a line
			// break before each item after the first.
			for (int i = 0; i < Ausbildung.Count; i++)
			{
				if (i == 0)
				{
					TextMeshProUGUI tmpRef = UIManager.Instance.AusbildungText;
					tmpRef.text = tmpRef.text + "• " + Ausbildung[i];
				}
				if (i > 0)
				{
					TextMeshProUGUI tmpRef = UIManager.Instance.AusbildungText;
					tmpRef.text = tmpRef.text + "\n" + "• " + Ausbildung[i];
				}
			}
			yield return new WaitForSeconds(0.1f);
			StartCoroutine(RandomizeNewDraggables());
		}
		/// <summary>
		/// Scores a placed choice. A correct one adds PointsCorrect, lists its text in the UI
		/// summary and lowers Generated.Correct; a wrong one subtracts PointsWrong and lowers
		/// Generated.Wrong. Only task choices set the state to Aufgaben.
		/// </summary>
		void CheckProgress(Draggable lastPlaced)
		{

			if (lastPlaced.CurrentType.Equals(Draggable.BubbleType.AufgabeKorrekt))
			{
				UIManager.Instance.AufgabenString += "\n" + "• " + lastPlaced.Content;
				GameManager.Instance.TotalPoints += GlobalControl.Instance.Game3.PointsCorrect;
				Aufgaben.Correct++;
				Generated.Correct--;
				GameManager.Instance.CorrectAnswers++;
				CurrentState = ChatState.Aufgaben;
			}
			if (lastPlaced.CurrentType.Equals(Draggable.BubbleType.AufgabeFalsch))
			{
				Aufgaben.Wrong++;
				Generated.Wrong--;
				GameManager.Instance.WrongAnswers++;
				GameManager.Instance.TotalPoints -= GlobalControl.Instance.Game3.PointsWrong;
				CurrentState = ChatState.Aufgaben;
			}
			if (lastPlaced.CurrentType.Equals(Draggable.BubbleType.EigenschaftKorrekt))
			{
				UIManager.Instance.EigenschaftenString += "\n" + "• " + lastPlaced.Content;
				GameManager.Instance.TotalPoints += GlobalControl.Instance.Game3.PointsCorrect;
				GameManager.Instance.CorrectAnswers++;
				Eigenschaften.Correct++;
				Generated.Correct--;
			}
			if (lastPlaced.CurrentType.Equals(Draggable.BubbleType.EigenschaftFalsch))
			{
				GameManager.Instance.WrongAnswers++;
				Eigenschaften.Wrong++;
				Generated.Wrong--;
				GameManager.Instance.TotalPoints -= GlobalControl.Instance.Game3.PointsWrong;
			}
			// The task round ends once all correct tasks are placed and no quality has been placed
			// yet; the quality round ends once all correct qualities are placed while in that
			// state. Any other placement refills the choices when the batch has no correct choice
			// left.
			if (Aufgaben.Correct == Aufgaben.ToPlace
					&& CurrentState.Equals(ChatState.Aufgaben)
					&& Eigenschaften.Correct == 0)
			{
				StartCoroutine(LoadEigenschaften());
				CurrentState = ChatState.Eigenschaften;
			}
			else if (Eigenschaften.Correct == Eigenschaften.ToPlace
					&& CurrentState.Equals(ChatState.Eigenschaften)
					&& Eigenschaften.Correct> 0)
			{
				StartCoroutine(FinishGame());
				CurrentState = ChatState.Result;
			}
			else
			{
				if (Generated.Correct == 0)
					StartCoroutine(RandomizeNewDraggables());
			}
		}
		/// <summary>
		/// Switches to the quality round: it sends a smile emoji, hides the leftover choices and
		/// posts the question lines one second apart. It then destroys the remaining task choices
		/// and creates and shows the quality choices.
		/// </summary>
		IEnumerator LoadEigenschaften()
		{
			while (!coroutineFinished)
			{
				yield return new WaitForEndOfFrame();
			}
			StartCoroutine(EmojiReply(Draggable.BubbleType.Response, "smile"));
			MoveLeftOverDraggables();
			yield return new WaitForSeconds(1f);
			yield return new WaitForSeconds(0.1f);
			for (int i = 0; i < EigenschaftenFrage.Count; i++)
			{
				StartCoroutine(AddBotMainLine(i, ChatState.Eigenschaften));
				yield return new WaitForSeconds(1f);
			}
			CleanDraggables();
			yield return new WaitForSeconds(0.1f);

			for (int i = 0; i < EigenschaftenKorrekt.Count; i++)
			{
				CreateDraggable(EigenschaftenKorrekt[i], Draggable.BubbleType.EigenschaftKorrekt);
			}
			for (int i = 0; i < EigenschaftenFalsch.Count; i++)
			{
				CreateDraggable(EigenschaftenFalsch[i], Draggable.BubbleType.EigenschaftFalsch);
			}
			yield return new WaitForSeconds(1f);
			StartCoroutine(RandomizeNewDraggables());
		}
		/// <summary>
		/// Ends the game: it hides the leftovers and sends a smile, then after about two seconds
		/// starts the UI finish sequence. Result lines follow three seconds apart, closing with a
		/// high five.
		/// </summary>
		IEnumerator FinishGame()
		{
			while (!coroutineFinished)
			{
				yield return new WaitForEndOfFrame();
			}

			MoveLeftOverDraggables();
			StartCoroutine(EmojiReply(Draggable.BubbleType.Response, "smile"));
			yield return new WaitForSeconds(0.1f);

			yield return new WaitForSeconds(2f);
			UIManager.Instance.StartCoroutine(UIManager.Instance.FinishJob());
			for (int i = 0; i < ChatResult.Count; i++)
			{
				StartCoroutine(AddBotMainLine(i, ChatState.Result));
				yield return new WaitForSeconds(3f);
			}
			StartCoroutine(EmojiReply(Draggable.BubbleType.Response, "highfive"));
		}
		/// <summary>
		/// Destroys every choice not yet placed; placed ones were already removed from
		/// AllDraggables, so they survive.
		/// </summary>
		public void CleanDraggables()
		{
			foreach (var item in AllDraggables)
			{
				Destroy(item.gameObject);
			}
			AllDraggables.Clear();
			WrongDraggables.Clear();
			CorrectDraggables.Clear();
			CurrentDraggables.Clear();
		}
		/// <summary>
		/// Returns all state to the start for a new job.
		/// </summary>
		public void ResetChat()
		{
			// Stopping the coroutines can interrupt GoToPos before it sets the flag back, which is
			// why coroutineFinished is set to true below.
			StopAllCoroutines();
			CleanDraggables();
			foreach (var item in ChatItems)
			{
				Destroy(item);
			}
			ChatItems.Clear();
			AufgabenbereichKorrekt.Clear();
			AufgabenbereichFalsch.Clear();
			EigenschaftenKorrekt.Clear();
			EigenschaftenFalsch.Clear();
			Ausbildung.Clear();
			EigenschaftenFrage.Clear();
			ChatIntro.Clear();
			ChatResult.Clear();

			// The chat container goes back to its origin with a height of 800 before new bubbles
			// are stacked.
			ChatParent.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, 0f, 0f);
			ChatParent.GetComponent<RectTransform>().sizeDelta = new Vector2(0f, 800f);
			coroutineFinished = true;
			Generated.Correct = 0;
			Generated.Placed = 0;
			Generated.Wrong = 0;
			Generated.ToPlace = 0;
			Eigenschaften.Correct = 0;
			Eigenschaften.Placed = 0;
			Eigenschaften.Wrong = 0;
			Eigenschaften.ToPlace = 0;
			Aufgaben.Correct = 0;
			Aufgaben.Placed = 0;
			Aufgaben.Wrong = 0;
			Aufgaben.ToPlace = 0;
			_lastRandomAnswer = 0;
			CurrentState = ChatState.Intro;
		}

		/// <summary>
		/// Reads the job's row, splitting item lists on commas and chat lines on slashes; an empty
		/// field still yields one empty entry. Items are appended, so the lists must first be
		/// cleared by ResetChat.
		/// </summary>
		void LoadChoices()
		{
			string[] AufgabenKorrekt = CSV.ItemList[JobId].AufgabenbereichKorrekt.Split(',');
			foreach (var item in AufgabenKorrekt)
			{
				AufgabenbereichKorrekt.Add(item);
			}

			string[] AufgabenFalsch = CSV.ItemList[JobId].AufgabenbereichFalsch.Split(',');
			foreach (var item in AufgabenFalsch)
			{
				AufgabenbereichFalsch.Add(item);
			}

			string[] EigenschaftenKorrektString = CSV.ItemList[JobId].EigenschaftenKorrekt.Split(',');
			foreach (var item in EigenschaftenKorrektString)
			{
				EigenschaftenKorrekt.Add(item);
			}

			string[] EigenschaftenFalschString = CSV.ItemList[JobId].EigenschaftenFalsch.Split(',');
			foreach (var item in EigenschaftenFalschString)
			{
				EigenschaftenFalsch.Add(item);
			}

			string[] AusbildungString = CSV.ItemList[JobId].Ausbildung.Split(',');
			foreach (var item in AusbildungString)
			{
				Ausbildung.Add(item);
			}

			string[] IntroAvatarSplit = CSV.ItemList[JobId].AvatarIntro.Split('/');
			foreach (var item in IntroAvatarSplit)
			{
				ChatIntro.Add(item);
			}

			string[] ResultSplit = CSV.ItemList[JobId].Result.Split('/');
			foreach (var item in ResultSplit)
			{
				ChatResult.Add(item);
			}

			string[] EigenschaftenFrageSplit = CSV.ItemList[JobId].AvatarEigenschaftenFrage.Split('/');
			foreach (var item in EigenschaftenFrageSplit)
			{
				EigenschaftenFrage.Add(item);
			}
		}

		/// <summary>
		/// Eases the item toward the target by lerping from its current position with a growing
		/// fraction, so it moves fast at first and then settles. While it runs, the drop zone is
		/// disabled and coroutineFinished is false.
		/// </summary>
		IEnumerator GoToPos(RectTransform rectTr, Vector3 targetPos, float time)
		{
			coroutineFinished = false;
			DropZone.Instance.Disable();
			float elapsedTime = 0f;
			while (elapsedTime < time)
			{
				rectTr.anchoredPosition3D = Vector3.Lerp(rectTr.anchoredPosition3D, targetPos, elapsedTime / time);
				elapsedTime += Time.deltaTime;
				yield return new WaitForFixedUpdate();
			}
			coroutineFinished = true;
			DropZone.Instance.Enable();
		}
		/// <summary>
		/// Grows the chat container and shifts it up by the previous bubble's height, the new
		/// item's height and twice the gap; e.g. heights of 80 and 60 with a gap of 15 add 170 to
		/// both the height and y. The new item then becomes the reference for the next one.
		/// </summary>
		void ChangeChatSize(RectTransform currentTransform)
		{
			float newHeight = ChatParent.GetComponent<RectTransform>().sizeDelta.y + PrevChatBubble.sizeDelta.y + currentTransform.sizeDelta.y + DraggablePos.Threshold * 2;
			float newY = ChatParent.GetComponent<RectTransform>().anchoredPosition3D.y + PrevChatBubble.sizeDelta.y + currentTransform.sizeDelta.y + DraggablePos.Threshold * 2;
			ChatParent.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, newY, 0f);
			ChatParent.GetComponent<RectTransform>().sizeDelta = new Vector2(0f, newHeight);
			PrevChatBubble = currentTransform;
		}
		// Update is called once per frame
		void Update()
		{

		}
	}
}
