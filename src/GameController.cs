using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using SmartLocalization;

/// <summary>
/// Solitaire card game controller - Used for drag and drop.
/// </summary>
public class GameController : MonoBehaviour {
	/// <summary>
	/// Total cards or deck card count
	/// </summary>
    public const int CARDS_COUNT = 52;
	
	/// <summary>
	/// Score for unlocking of closed card.
	/// </summary>
	private const int SCORE_UNLOCK_CARD = 5;
	
	/// <summary>
	/// Score for safe card - move card from slot to save.
	/// </summary>
	private const int SCORE_SAFE_CARD = 10;
	
	/// <summary>
	/// Time for double clicking of card.
	/// </summary>
	private const float ONE_CLICK_TIME = 0.5f;

    /// <summary>
    /// The manager screen script.
    /// </summary>
    [SerializeField]
    protected ScreenManager manager;
	
	/// <summary>
	/// The game type: "3 CARDS", "1 CARD".
	/// </summary>
	public GameMode mode;
	
	/// <summary>
	/// The single card on scene - Prefab.
	/// </summary>
    public GameObject cardsPrefab;
	
	/// <summary>
	/// The closed card deck: top-left cardstack with back face of the card.
	/// </summary>
	public GameObject dockClosed;				// the closed card deck
	
	/// <summary>
	/// The unlocked card - Just next to closed card deck.
	/// </summary>
	public GameObject dock;						// just opened card storage	
	
	/// <summary>
	/// The hand: group of card on cursor while dragging cards.
	/// </summary>
	public GameObject hand;						// moving cards
	
    /// <summary>
    /// The depend on mode background sprites.
    /// </summary>
    [SerializeField]
    private Sprite[] dockClosedSprites;
    
	/// <summary>
	/// The background sprite of the closed card deck.
	/// </summary>
	public GameObject dockClosedBg;				// additional background of the closed card deck

	private GameObject highlightedCollider = null;
	private float cardOffsetY = 0.3f;			// the offset between cards on Y axis
	private float dockSpaceX = 0.15f;
	private Vector3 grabPos = new Vector3(0, 0, 0);
	private float slotsY;

    public Button btnWinOk;
	public Button btnPause;
	public Button btnUndo;
	public Sprite[] btnUndoSprites;				// active - not active
	private Transform[] undoCards;				// card that changed position
	private GameObject undoSlotNow;				// the slot where we put the card
	private GameObject undoSlotBefore;			// the slot where we took the card
	private int undoScore;

	private GameObject tmpCardsOnHandAreFrom;

	/// <summary>
	/// The time image.
	/// </summary>
    public GameObject icoTime;
	
	/// <summary>
	/// The score image.
	/// </summary>
    public GameObject icoScore;
	
	/// <summary>
	/// The time text.
	/// </summary>
    public Text txtTime;
	
	/// <summary>
	/// The score text.
	/// </summary>
    public Text txtScore;

    private int score = 0;
    private float gameTime = 0f;
	
	/// <summary>
	/// The win dialog.
	/// </summary>
    public GameObject winDialog;
	
	/// <summary>
	/// The time and score on dialog.
	/// </summary>
    public Text winDialogText;

    /// <summary>
    /// The slots array: 7 different slots
    /// </summary>
    public GameObject[] slots = new GameObject[7];
	
	/// <summary>
	/// The saves array: 4 different saved stacks.
	/// </summary>
    public GameObject[] saves = new GameObject[4];

    private float oneClickTime;				// time limit for double click

    /// <summary>
    /// Setups the initial game board.
    /// </summary>
    private void Awake () 
    {
		// Baseline Y for the first card in a column: the top edge of the slot collider minus half
		// a card height, so the first card's top edge lines up with the top of the slot. Later
		// cards step down from here by cardOffsetY.
		slotsY = slots[0].transform.position.y + slots[0].GetComponent<BoxCollider2D>().bounds.size.y / 2f - cardsPrefab.GetComponent<SpriteRenderer>().bounds.size.y / 2f;
		// Restart either deals a new game or restores a saved one, so slotsY must be set before it
		// runs.
		Restart();
    }
	
	/// <summary>
	/// Sets the game mode: "3 CARDS", "1 CARD".
	/// </summary>
	/// <param name="type">The game mode.</param>
	public void SetGameMode(GameMode type)
	{
		mode = type;
		// Only Mode3 uses the second background sprite. Every other mode uses index 0, so the
		// array needs at least two entries.
		if(mode == GameMode.Mode3) dockClosedBg.GetComponent<SpriteRenderer>().sprite = dockClosedSprites[1];
		else dockClosedBg.GetComponent<SpriteRenderer>().sprite = dockClosedSprites[0];
	}
	
	/// <summary>
	/// Restart the current game.
	/// </summary>
    public void Restart()
    {
        winDialog.SetActive(false);

        btnWinOk.gameObject.SetActive(false);
        btnUndo.gameObject.SetActive(true);
		btnPause.gameObject.SetActive(true);
		
        icoTime.gameObject.SetActive(true);
        icoScore.gameObject.SetActive(true);
        txtTime.gameObject.SetActive(true);
        txtScore.gameObject.SetActive(true);

        // A stored player means a game was saved on pause. Restore it instead of dealing, so the
        // saved score and time are kept.
        if(!DataController.ExistPlayer())
        {
            DealCards();
            score = 0;
            gameTime = 0f;
        }
        else
        {
            DataController.LoadPlayer();
            loadGameFromSerializedObject();
        }

        highlightedCollider = null;
        resetUndoMove();
        txtScore.text = score.ToString();
        // Minutes and seconds with two digits each, e.g. 125.7 s gives "02:05".
        txtTime.text = string.Format("{0:00}:{1:00}", (int)(gameTime / 60f), (int)(gameTime % 60f));
	}

    /// <summary>
    /// Update is called every frame, if the MonoBehaviour is enabled.
    /// </summary>
   	private void Update () {
        #region Game Timer & Win Popup
        if(!isFinished())
        {
            gameTime += Time.deltaTime;
            txtTime.text = string.Format("{0:00}:{1:00}", (int)(gameTime / 60f), (int)(gameTime % 60f));
        }
        else if(!winDialog.activeSelf)
        {
            // The save is deleted on a win so the next Restart deals a fresh game instead of
            // reloading a finished board.
            DataController.DeletePlayer();

            winDialogText.text = string.Format(LanguageManager.Instance.GetTextValue("you_win"), score, txtTime.text);
            winDialog.SetActive(true);
            StartCoroutine(SoundManager.Instance.PlayGameOver(SoundManager.Instance.soundCardDrop, SoundManager.Instance.soundGameWin));

            btnWinOk.gameObject.SetActive(true);
            btnUndo.gameObject.SetActive(false);
			btnPause.gameObject.SetActive(false);
			
            icoTime.gameObject.SetActive(false);
            icoScore.gameObject.SetActive(false);
            txtTime.gameObject.SetActive(false);
            txtScore.gameObject.SetActive(false);
        }

        // Counts the double-click window down to zero and never below it. OnMouseUp treats any
        // value above zero as a second click.
        oneClickTime = (oneClickTime - Time.deltaTime) < 0f ? 0f : (oneClickTime - Time.deltaTime);
        #endregion
    }

    #region Dealing
    /// <summary>
    /// Resets the game board: Deletes all cards on their groups.
    /// </summary>
    private void ResetAllCards()
    {
        // Destroy takes effect at the end of the frame, so childCount still includes these cards
        // until then.
        foreach (Transform child in dockClosed.transform)
        {
            Destroy(child.gameObject);
        }
        foreach (Transform child in dock.transform)
        {
            Destroy(child.gameObject);
        }
		for(int i = 0; i < 7; i++)
		{
        	foreach(Transform child in slots[i].transform)
        	{
            	Destroy(child.gameObject);
       		}
		}
		for(int i = 0; i < 4; i++)
		{
        	foreach(Transform child in saves[i].transform)
        	{
            	Destroy(child.gameObject);
        	}
		}
    }

	/// <summary>
	/// Deals the cards when loading a new game.
	/// </summary>
    private void DealCards()
    {
        ResetAllCards();

 		// Pool of every card index. Each pick removes its entry, so no card is dealt twice.
 		List<int> tmpList = new List<int>();
		for(int i = 0; i < CARDS_COUNT; i++)
			tmpList.Add(i);

		#region closed dock cards - 24 card on closed stack
        GameObject cr;
        CardModel crm;
		// 24 = 52 minus the 28 tableau cards (1+2+...+7).
		for(int i = 0; i < 24; i++)
		{
			cr = Instantiate(cardsPrefab) as GameObject;
			// Each later card gets a more negative z, which puts it nearer the default camera so
			// it draws on top.
			cr.transform.position = new Vector3(dockClosed.transform.position.x, dockClosed.transform.position.y, -0.01f * i);
			cr.transform.parent = dockClosed.transform;
			int rnd = Random.Range(0, tmpList.Count);
			crm = cr.GetComponent<CardModel>();
			crm.cardIndex = tmpList[rnd];
			crm.ToggleCardFace(false);
			tmpList.RemoveAt(rnd);
		}
		#endregion

		#region openned slot cards - 7 slot each has cards
		for(int i = 0; i < 7; i ++)
		{
			for(int j = 0; j < i+1; j++)
			{
				cr = Instantiate(cardsPrefab) as GameObject;
				cr.transform.position = new Vector3(slots[i].transform.position.x, slotsY - cardOffsetY * j, -0.01f * j);
				cr.transform.parent = slots[i].transform;
				int rnd = Random.Range(0, tmpList.Count);
				crm = cr.GetComponent<CardModel>();
				crm.cardIndex = tmpList[rnd];
				// Only the last card of each column (j == i) is dealt face up.
				crm.ToggleCardFace(j < i ? false : true);
				tmpList.RemoveAt(rnd);
			}
		}
		#endregion
    }
	#endregion

	#region Colliders
	/// <summary>
	/// Gets the touched collider by mouse position.
	/// </summary>
	/// <returns>The touched collider.</returns>
	private GameObject getTouchedCollider(Vector3 clickPos)
    {
		// Colliders are tested in a fixed order and the first hit wins, so overlapping areas
		// resolve to the closed deck, then the dock, then slots, then saves.
		if(dockClosed.GetComponent<BoxCollider2D>().OverlapPoint(clickPos))
		{
			return dockClosed;
		}
		if(dock.GetComponent<BoxCollider2D>().OverlapPoint(clickPos))
        {
            return dock;
        }
		for(int i = 0; i < 7; i++)
		{
        	if(slots[i].GetComponent<BoxCollider2D>().OverlapPoint(clickPos))
        	{
            	return slots[i];
        	}
		}
		for(int i = 0; i < 4; i++)
		{
        	if(saves[i].GetComponent<BoxCollider2D>().OverlapPoint(clickPos))
        	{
            	return saves[i];
        	}
		}
		return null;
    }

	/// <summary>
	/// Determines whether point belongs to the specified card.
	/// </summary>
	/// <returns><c>true</c> if the point is in the specified card; otherwise, <c>false</c>.</returns>
	private bool isPointInCard(Transform card, Vector3 point)
	{
		float width = card.GetComponent<SpriteRenderer>().bounds.size.x;
		float height = card.GetComponent<SpriteRenderer>().bounds.size.y;
		float x = card.transform.position.x - width/2f;
		float y = card.transform.position.y - height/2f;
		return (point.x >= x && point.x <= x+width && point.y >= y && point.y <= y+height);
	}

	/// <summary>
	/// Gets the clicked card.
	/// </summary>
	/// <returns>The clicked card.</returns>
	private Transform getClickedCard(GameObject parent, Vector3 clickPos)
	{
		Transform cardOver = null;
        
		for(int i = 0; i < parent.transform.childCount; i++)
		{
			Transform card = parent.transform.GetChild(i);
			if(isPointInCard(card, clickPos))
			{
				// The loop does not break, so the last matching child wins. Later children are
				// drawn on top, so this picks the visible card under the point.
				cardOver = card;
			}
		}
		
		return cardOver;
	}

	/// <summary>
	/// Gets the touched cards.
	/// </summary>
	/// <returns>The touched cards.</returns>
	private List<Transform> getTouchedCards(GameObject parent, Vector3 clickPos)
    {
		List<Transform> cards = new List<Transform>();
		int childCount = parent.transform.childCount;
		if(parent == null || childCount == 0) return null;
		
		Transform cardOver = getClickedCard(parent, clickPos);
		
	    if(cardOver == null) return null;
		
		if(parent == dock)
		{
			// From the dock only the top card can be taken.
			if(cardOver == dock.transform.GetChild(dock.transform.childCount-1))
			{
				cards.Add(cardOver);
				hand.GetComponent<HandController>().setCardsFromDock();
			}
			else return null;
		}
		else if(parent == saves[0] || parent == saves[1] || parent == saves[2] || parent == saves[3])
		{
			cards.Add(cardOver);
			hand.GetComponent<HandController>().setCardsFromDock();
		}
		else
		{
			bool toAdd = false;
			// Collects the clicked card and every card after it in the column, so a run is dragged
			// together with its upper cards.
			for(int i = 0; i < childCount; i++)
			{
				if(cardOver == parent.transform.GetChild(i))
				{
					toAdd = true;
				}
				if(toAdd)
				{
					cards.Add(parent.transform.GetChild(i));
				}
			}
		}
		return cards;
    }
	#endregion

    /// <summary>
    /// Sets the cards on hand from the collieder we took them.
    /// </summary>
    /// <param name="parent">Parent.</param>
	private void setCardsOnHandFrom(GameObject parent)
	{
		if(parent == dock)
		{
			hand.GetComponent<HandController>().setCardsFromDock();
			return;
		}
		
		for(int i = 0; i < 4; i++)
		{
			if(parent == saves[i])
			{
				hand.GetComponent<HandController>().setCardsFromSave(i);
				return;
			}
		}
		
		for(int i = 0; i < 7; i++)
		{
			if(parent == slots[i])
			{
				hand.GetComponent<HandController>().setCardsFromSlot(i);
				return;
			}
		}
	}

    #region Validating of card's position
    /// <summary>
    /// Determines whether the card is top of it's cards group.
    /// </summary>
    /// <returns><c>true</c> if is last card in parent the specified parent card; otherwise, <c>false</c>.</returns>
    private bool isLastCardInParent(GameObject parent, Transform card)
	{
        return parent.transform.GetChild(parent.transform.childCount-1) == card;
	}

    /// <summary>
    /// Determines whether the card is acceptable for slot.
    /// </summary>
    /// <returns><c>true</c>, if card is acceptable for slot, <c>false</c> otherwise.</returns>
    /// <param name="topCardIdx">Top card index.</param>
    /// <param name="bottomCardIdx">Bottom card index.</param>
    private bool isCardAcceptableForSlot(int topCardIdx, int bottomCardIdx)
	{
		// Card index encodes rank as index % 13 and suit group as index / 13. Parity of the suit
		// group gives the colour. Rule: the hand card is one rank lower and of the other parity.
		// Example: target 25 (rank 12, group 1) accepts 11 (rank 11, group 0).
		return (topCardIdx % 13 - 1 == bottomCardIdx % 13) && Mathf.Abs(topCardIdx / 13 % 2 - bottomCardIdx / 13 % 2) == 1;
	}

	/// <summary>
	/// Determines whether the card is acceptable for save.
	/// </summary>
	/// <returns><c>true</c>, if card is acceptable for save, <c>false</c> otherwise.</returns>
	/// <param name="topCardIdx">Top card index.</param>
	/// <param name="bottomCardIdx">Bottom card index.</param>
	private bool isCardAcceptableForSave(int topCardIdx, int bottomCardIdx)
	{
		// A foundation takes the next higher rank of the same suit group. Example: target 13 (rank
		// 0, group 1) accepts 14 (rank 1, group 1).
		return (topCardIdx % 13 == bottomCardIdx % 13 - 1) && topCardIdx / 13 == bottomCardIdx / 13;
	}

	/// <summary>
	/// Determines whether is object one of slots the specified obj.
	/// </summary>
	/// <returns><c>true</c> if is object one of slots the specified obj; otherwise, <c>false</c>.</returns>
	/// <param name="obj">Object.</param>
	private bool isObjectOneOfSlots(GameObject obj)
	{
		return (obj == slots[0] || obj == slots[1] || obj == slots[2] || obj == slots[3] || obj == slots[4] || obj == slots[5] || obj == slots[6]) ? true : false;
	}

	/// <summary>
	/// Determines whether is object one of saves the specified obj.
	/// </summary>
	/// <returns><c>true</c> if is object one of saves the specified obj; otherwise, <c>false</c>.</returns>
	/// <param name="obj">Object.</param>
	private bool isObjectOneOfSaves(GameObject obj)
	{
		return (obj == saves[0] || obj == saves[1] || obj == saves[2] || obj == saves[3]) ? true : false;
	}

    /// <summary>
    /// Determines whether hand cards can be put in the specified parent collider.
    /// </summary>
    /// <returns><c>true</c> if is hand acceptable the specified parent; otherwise, <c>false</c>.</returns>
    /// <param name="parent">Parent.</param>
	private bool isHandAcceptable(GameObject parent)
	{
		int handChildCount = hand.transform.childCount;
		// Only the first hand card, the bottom of the dragged run, is compared with the target.
		// The hand must not be empty here.
		Transform cardHand = hand.transform.GetChild(0);
		int parentChildCount = parent.transform.childCount;
		if(parentChildCount == 0)
		{
			if(parent == saves[0] || parent == saves[1] || parent == saves[2] || parent == saves[3])
			{
				// An empty save accepts only a single card of rank 0.
				return handChildCount == 1 && cardHand.GetComponent<CardModel>().cardIndex % 13 == 0;
			}
			else if(isObjectOneOfSlots(parent))
			{
				// An empty column accepts a run whose first card has rank 12, whatever its length.
				return cardHand.GetComponent<CardModel>().cardIndex % 13 == 12;
			}
		}
		else
		{
			Transform cardTopTarget = parent.transform.GetChild(parentChildCount-1);
            int cardHandIndex = cardHand.GetComponent<CardModel>().cardIndex;
            int cardTargetIndex = cardTopTarget.GetComponent<CardModel>().cardIndex;
			if(parent == saves[0] || parent == saves[1] || parent == saves[2] || parent == saves[3])
			{
				return handChildCount == 1 && isCardAcceptableForSave(cardTargetIndex, cardHandIndex);
			}
			else if(isObjectOneOfSlots(parent))
			{
				return isCardAcceptableForSlot(cardTargetIndex, cardHandIndex);
			}
		}
		return false;
	}

	/// <summary>
	/// Determines whether is game finished - all 52 cards are in the save slots.
	/// </summary>
	/// <returns><c>true</c> if is finished; otherwise, <c>false</c>.</returns>
    private bool isFinished()
	{
		// 13 cards in each of the four saves means all 52 are placed.
		return (saves[0].transform.childCount == 13 &&
                saves[1].transform.childCount == 13 &&
                saves[2].transform.childCount == 13 &&
                saves[3].transform.childCount == 13);
	}
    #endregion

    #region Manipulating With Cards
    /// <summary>
    /// Rewinds the cards to closed dock. It is called when we hit on the
    /// closed card slot without any cards: all cards return back to clodes stack deck.
    /// </summary>
	private void rewindCardsToDockClosed()
	{
		// The count is taken once because each pass moves a card out of the dock and childCount
		// shrinks.
		for(int i = dock.transform.childCount, j = 0; j < i; j++)
		{
            // Always takes the current last dock card, so the dock's order is reversed back onto
            // the closed deck. j gives each card its depth.
            Transform card = dock.transform.GetChild(dock.transform.childCount-1);
            // Stops any running flip or move animation so it cannot override the reset position
            // and scale.
            card.GetComponent<CardModel>().StopAllCoroutines();
			card.localScale = new Vector3(0.45f, 0.45f, 1f);
			card.position = new Vector3(dockClosed.transform.position.x, dockClosed.transform.position.y, -0.01f * j);
			card.transform.parent = dockClosed.transform;
            card.GetComponent<CardModel>().ToggleCardFace(false);
		}
	}

	/// <summary>
	/// Aligns all cards in the unlocked stack.
	/// </summary>
	private void alignDockCards()
	{
		for(int i = dock.transform.childCount, j = 0; j < i; j++)
		{
			Transform card = dock.transform.GetChild(j);
			card.transform.position = new Vector3(dock.transform.position.x, dock.transform.position.y, -0.01f * j);
		}
	}

    /// <summary>
    /// Flips the cards from closed dock like stack deck to open slot. If we are in 1-CARD mode
    /// we flip just one card. For 3-CARD mode we flip to 3 cards.
    /// </summary>
    /// <param name="clickedCard">Clicked card.</param>
	private void flipCardsFromDockClosed(Transform clickedCard)
	{
		// FLIP ONE CARD
		if(mode == GameMode.Mode1 || mode == GameMode.Mode3)
		{
			float z = dock.transform.childCount * -0.01f;
			clickedCard.GetComponent<CardModel>().FlipCardAndMove(new Vector3(dock.transform.position.x, dock.transform.position.y, z));
			// Reparenting right away makes dock.childCount include this card, so the next card's z
			// is computed on top of it.
			clickedCard.transform.parent = dock.transform;
			createUndoMove(new Transform[]{clickedCard}, dock, dockClosed);
		
		}
		// FOR 3-CARD MODE
		else
		{
			// Collapses earlier fanned cards onto the dock origin so only the new group appears
			// fanned.
			alignDockCards();
			int cardsCounter = 1;
			
			float z = dock.transform.childCount * -0.01f;
			clickedCard.GetComponent<CardModel>().FlipCardAndMove(new Vector3(dock.transform.position.x, dock.transform.position.y, z));
			clickedCard.transform.parent = dock.transform;
			
			// Fewer than three cards may remain. cardsCounter records how many were actually moved
			// so undo gets exactly those.
			if(dockClosed.transform.childCount > 0)
			{
				cardsCounter++;
				z = dock.transform.childCount * -0.01f;
				
				Transform card = dockClosed.transform.GetChild(dockClosed.transform.childCount-1);
				card.GetComponent<CardModel>().FlipCardAndMove(new Vector3(dock.transform.position.x + dockSpaceX, dock.transform.position.y, z));
				card.transform.parent = dock.transform;
			}
			if(dockClosed.transform.childCount > 0)
			{
				cardsCounter++;
				z = dock.transform.childCount * -0.01f;
				
				Transform card = dockClosed.transform.GetChild(dockClosed.transform.childCount-1);
				card.GetComponent<CardModel>().FlipCardAndMove(new Vector3(dock.transform.position.x + 2*dockSpaceX, dock.transform.position.y, z));
				card.transform.parent = dock.transform;
			}
			
			Transform[] undoMoveCards = new Transform[cardsCounter];
			for(int i = 0; i < cardsCounter; i++)
			{
				// Takes the top cardsCounter dock cards, newest first. Undo then returns the
				// last-drawn card first, which leaves the clicked card back on top of the closed
				// deck.
				undoMoveCards[i] = dock.transform.GetChild(dock.transform.childCount-i-1);
			}
			createUndoMove(undoMoveCards, dock, dockClosed);
		}
	}
    #endregion

    /// <summary>
    /// Raises the mouse down event - when we hit on mouse button.
    /// </summary>
    private void OnMouseDown()
    {
        // Starts the double-click window. OnMouseUp inside it may auto-send a single card to a
        // save.
        oneClickTime = ONE_CLICK_TIME;
		Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		// Hand depth while pressed is 0.1. OnMouseDrag later sets it to 1.
		hand.transform.position = new Vector3(mousePos.x, mousePos.y, 0.1f);
		
		GameObject clickedCollider = getTouchedCollider(mousePos);
		
		if(clickedCollider == null)
			return;
		
		Transform clickedCard = getClickedCard(clickedCollider, mousePos);
		// we haven't touched any card - clicking the empty closed deck rewinds it
		if(clickedCard == null)
		{
			// Clicking the empty closed deck recycles the dock only when the mode is not Mode3.
			// Recycling clears undo because the previous move no longer matches the board.
			if(clickedCollider == dockClosed && mode != GameMode.Mode3)
			{
				rewindCardsToDockClosed();
				resetUndoMove();
			}
		}
		// the touched card shows its back, so we turn it
		else if(!clickedCard.GetComponent<CardModel>().isCardFaceShowed())
		{
			if(isLastCardInParent(clickedCollider, clickedCard))
			{
				SoundManager.Instance.PlaySound(SoundManager.Instance.soundCardFlip);
				if(clickedCollider == dockClosed)
				{
					flipCardsFromDockClosed(clickedCard);
				}
				else
				{
					// Turning a tableau card scores and clears undo, since the flip itself cannot
					// be undone.
					clickedCard.GetComponent<CardModel>().FlipCard();
					changeScore(SCORE_UNLOCK_CARD);
					resetUndoMove();
				}
			}
		}
		else
		{
			SoundManager.Instance.PlaySound(SoundManager.Instance.soundCardTake);

			List<Transform> cardsOnHand = getTouchedCards(clickedCollider, mousePos);
            if (cardsOnHand == null) return;
			
			setCardsOnHandFrom(clickedCollider);
			
			int idx = 0;
			foreach(Transform onHand in cardsOnHand)
			{
				// The origin is read before reparenting. Once the card is under hand, its parent
				// is hand.
				tmpCardsOnHandAreFrom = onHand.parent.gameObject;
				// z of -2 and below keeps dragged cards in front of every stack, and cards keep
				// their column spacing.
				onHand.transform.position = new Vector3(hand.transform.position.x, hand.transform.position.y - cardOffsetY * idx, -2f - 0.01f*idx);
				onHand.transform.parent = hand.transform;
				idx++;
			}

			if(isObjectOneOfSaves(clickedCollider))
			{
				// Lifting from a save takes back its 10 points. Dropping it into a save or
				// returning it adds them again.
				changeScore(-SCORE_SAFE_CARD);
			}
		}
    }

    /// <summary>
    /// Puts the hand cards back to their original place - 'PUT CARDS BACK'.
    /// </summary>
	private void putHandCardsBack()
	{
		SoundManager.Instance.PlaySound(SoundManager.Instance.soundUndo);
		
		int handChildCount = hand.transform.childCount;
		int slotIdx = hand.GetComponent<HandController>().getFromSlotIdx();
		int saveIdx = hand.GetComponent<HandController>().getFromSaveIdx();
		
		if(hand.GetComponent<HandController>().isFromDock())
		{
			Transform card = hand.transform.GetChild(0);
			float z = dock.transform.childCount * -0.01f;
            // In Mode2 the returned card is placed one dockSpaceX to the right of the current top
            // dock card, continuing the fan.
            if (mode == GameMode.Mode2 && dock.transform.childCount > 0)
            {
                float x = dock.transform.GetChild(dock.transform.childCount - 1).transform.position.x - dock.transform.position.x;
                card.transform.position = new Vector3(dock.transform.position.x + x + dockSpaceX, dock.transform.position.y, z);
            }
            else
            {
                card.transform.position = new Vector3(dock.transform.position.x, dock.transform.position.y, z);
            }
			card.transform.parent = dock.transform;
		}
		else if(saveIdx != -1)
		{
			Transform card = hand.transform.GetChild(0);
			float z = saves[saveIdx].transform.childCount * -0.01f;
			card.transform.position = new Vector3(saves[saveIdx].transform.position.x, saves[saveIdx].transform.position.y, z);
			card.transform.parent = saves[saveIdx].transform;
		}
		else if(slotIdx != -1)
		{
			float z = slots[slotIdx].transform.childCount * -0.01f;
			for(int i = 0; i < handChildCount; i++)
			{
				// Child 0 is taken each pass because reparenting removes it from hand. This keeps
				// the run's order.
				Transform card = hand.transform.GetChild(0);
				// The Y uses the column's growing childCount, so each returned card steps down one
				// offset.
				card.transform.position = new Vector3(slots[slotIdx].transform.position.x, slotsY - cardOffsetY * slots[slotIdx].transform.childCount, z + -0.01f*i);
				card.transform.parent = slots[slotIdx].transform;
			}
		}
	}

    /// <summary>
    /// Puts the cards on hand to new game object collider - 'SEND CARDS IN COLLIDER'.
    /// </summary>
    /// <param name="newCollider">New collider.</param>
	private void putCardOnHandToNewCollider(GameObject newCollider)
	{
		SoundManager.Instance.PlaySound(SoundManager.Instance.soundCardDrop);
		
		int handChildCount = hand.transform.childCount;
		int colliderChildCount = newCollider.transform.childCount;

		bool isSlot = isObjectOneOfSlots(newCollider);
		// Columns fan downward from slotsY. Saves stack every card at the collider's own position.
		float tmpY = isSlot ? slotsY : newCollider.transform.position.y;
		// Cards are collected so the drop can be undone as one move.
		Transform[] undoMoveCards = new Transform[hand.transform.childCount];
		for(int i = 0; i < handChildCount; i++)
		{
			int childCount = isSlot ? newCollider.transform.childCount : 0;
            Transform card = hand.transform.GetChild(0);
			undoMoveCards[i] = card;
			card.transform.position = new Vector3(newCollider.transform.position.x, tmpY - cardOffsetY * childCount, -0.01f*(colliderChildCount + i));
			card.transform.parent = newCollider.transform;
		}
		
		if(isObjectOneOfSaves(newCollider))
		{
			changeScore(SCORE_SAFE_CARD);
		}
		
		// Dropping back onto the origin records no undo, and the earlier undo entry stays.
		if(newCollider != tmpCardsOnHandAreFrom)
		{
			createUndoMove(undoMoveCards, newCollider, tmpCardsOnHandAreFrom);
		}
	}

    #region Auto Save To One Of Saves
    /// <summary>
    /// For double click - finds appropriate save slot for single card.
    /// </summary>
    /// <returns>The save slot for card.</returns>
    /// <param name="card">Card.</param>
	private GameObject getSaveSlotForCard(Transform card)
	{
		for(int i = 0; i < 4; i++)
		{
			// The test reads the hand's contents, not the card argument, so the card must still be
			// in hand when this is called.
			if(isHandAcceptable(saves[i]))
			{
				return saves[i];
			}
		}
		return null;
	}

    /// <summary>
    /// For double click - implements auto save move.
    /// </summary>
    /// <returns><c>true</c>, if auto save move was made, <c>false</c> otherwise.</returns>
    /// <param name="card">Card.</param>
	private bool makeAutoSaveMove(Transform card)
	{
		GameObject saveSlot = getSaveSlotForCard(card);
		if(saveSlot == null) return false;
		
		int saveChildCount = saveSlot.transform.childCount;
		card.transform.position = new Vector3(saveSlot.transform.position.x, saveSlot.transform.position.y, -0.01f*(saveChildCount));
		card.transform.parent = saveSlot.transform;
		// Auto-save scores like a manual drop into a save.
		changeScore(SCORE_SAFE_CARD);
		if(saveSlot != tmpCardsOnHandAreFrom)
		{
			createUndoMove(new Transform[]{card}, saveSlot, tmpCardsOnHandAreFrom);
		}
		
		return true;
	}
	#endregion

    /// <summary>
    /// Raises the mouse up event - when we release mouse button.
    /// </summary>
    private void OnMouseUp()
    {
        // resets mouse over effect - RGB color
		if(highlightedCollider != null)
		{
			// Clears the grey tint on the top card of the last highlighted stack.
			Transform card = highlightedCollider.transform.GetChild(highlightedCollider.transform.childCount - 1);
			card.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
			highlightedCollider = null;
		}
		
		// if we haven't touched any cards we do nonthing
		if(hand.transform.childCount == 0)
			return;
		
		GameObject nearCollider = getTouchedCollider(hand.transform.position);
		
        // for double click - fast save without manually dragging
		if(hand.transform.childCount == 1 && nearCollider == tmpCardsOnHandAreFrom && oneClickTime > 0f)
		{
			if(!makeAutoSaveMove(hand.transform.GetChild(0)))
			{
				putHandCardsBack();
			}
		}
        // no drop - put card back in origin slot
        else if(nearCollider == null || !isHandAcceptable(nearCollider))
		{
			putHandCardsBack();
            if (isObjectOneOfSaves(tmpCardsOnHandAreFrom))
            {
                changeScore(SCORE_SAFE_CARD);
            }
		}
        // drop - put card in new slot
		else
		{
			putCardOnHandToNewCollider(nearCollider);
		}
    }

    /// <summary>
    /// Raises the mouse drag event - when we move mouse with pressed button.
    /// </summary>
    private void OnMouseDrag()
    {
        Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		hand.transform.position = new Vector3(mousePos.x, mousePos.y, 1f);
		int handChildCount = hand.transform.childCount;
		if(handChildCount == 0)
		{
			return;
		}
		
		GameObject nearCollider = getTouchedCollider(hand.transform.position);

		// for mouse over effecr
		if(highlightedCollider != null && nearCollider != highlightedCollider)
		{
			Transform card = highlightedCollider.transform.GetChild(highlightedCollider.transform.childCount - 1);
			card.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
			highlightedCollider = null;
		}
        // for mouse over effecr
        if (nearCollider != null && nearCollider.transform.childCount > 0 && isHandAcceptable(nearCollider))
		{
			Transform card = nearCollider.transform.GetChild(nearCollider.transform.childCount-1);
			// Grey tint marks a legal drop target. It is cleared when the pointer leaves or on
			// release.
			card.GetComponent<SpriteRenderer>().color = new Color(0.8f, 0.8f, 0.8f, 1f);
			highlightedCollider = nearCollider;
		}
    }

    #region Undo Move
    /// <summary>
    /// Creates the undo move.
    /// </summary>
    /// <param name="cards">Cards.</param>
    /// <param name="slotNow">Slot now.</param>
    /// <param name="slotBefore">Slot before.</param>
	private void createUndoMove(Transform[] cards, GameObject slotNow, GameObject slotBefore)
	{
		int score = 0;
		// Undo takes back the points of a move into a save from a non-save, and gives back those
		// lost by a move out of a save. Save-to-save moves score nothing.
		if(isObjectOneOfSaves(slotNow) && !isObjectOneOfSaves(slotBefore))
		{
			score = SCORE_SAFE_CARD;
		}
		else if(isObjectOneOfSaves(slotBefore) && !isObjectOneOfSaves(slotNow))
		{
			score = -SCORE_SAFE_CARD;
		}
		
		// Only one move is stored. A new move replaces it, so undo is one step deep.
		undoCards = cards;
		undoSlotNow = slotNow;
		undoSlotBefore = slotBefore;
		undoScore = score;
		
		activateBtnUndo(true);
	}

    /// <summary>
    /// Resets the undo move.
    /// </summary>
	private void resetUndoMove()
	{
		undoCards = null;
		undoSlotNow = null;
		undoSlotBefore = null;
		undoScore = 0;
		
		activateBtnUndo(false);
	}

	// For undo button - move cards back program logic - oposite to dragging and dropping
	public void undoMove()
	{
		// Nothing to undo after a reset or when no move has been recorded.
		if(undoCards == null || undoSlotNow == null || undoSlotBefore == null)
			return;
		
		SoundManager.Instance.PlaySound(SoundManager.Instance.soundUndo);
		
		if(undoSlotBefore == dockClosed)
		{
			// A draw from the closed deck is undone by flipping each card back onto it.
			// Newest-first order restores the deck's original sequence.
			for(int i = undoCards.Length, j = 0; j < i; j++)
			{
				Transform card = undoCards[j];
				float z = dockClosed.transform.childCount * -0.01f;
				card.GetComponent<CardModel>().FlipCardAndMove(new Vector3(dockClosed.transform.position.x, dockClosed.transform.position.y, z));
				card.transform.parent = dockClosed.transform;
			}
		}
		else
		{
			int beforeCount = undoSlotBefore.transform.childCount;
			bool isSlot = isObjectOneOfSlots(undoSlotBefore);
			float tmpY = isSlot ? slotsY : undoSlotBefore.transform.position.y;
			
			for(int i = undoCards.Length, j = 0; j < i; j++)
			{
				int childCount = isSlot ? undoSlotBefore.transform.childCount : 0;
				// Cards return to the end of the origin. In a column they continue its downward
				// fan.
				undoCards[j].transform.position = new Vector3(undoSlotBefore.transform.position.x, tmpY - cardOffsetY * childCount, -0.01f*(beforeCount + j));
				undoCards[j].transform.parent = undoSlotBefore.transform;
			}
			
			// The score is reverted only on this path. Draws from the closed deck never score.
			changeScore(-undoScore);
		}
		
		resetUndoMove();
	}

    /// <summary>
    /// Activates or deactivates the btn undo - depends on if we can call 'undoMove' function
    /// </summary>
    /// <param name="activate">If set to <c>true</c> activate.</param>
	private void activateBtnUndo(bool activate)
	{
		if(activate)
		{
			// Index 1 is the active look and index 0 the inactive one.
			btnUndo.GetComponent<Image>().sprite = btnUndoSprites[1];
		}
		else
		{
			btnUndo.GetComponent<Image>().sprite = btnUndoSprites[0];
		}
	}
	#endregion

    /// <summary>
    /// Changes the score for opening card or safe card .
    /// </summary>
    /// <param name="chngScore">Score to change. May be: SCORE_UNLOCK_CARD or  SCORE_SAFE_CARD. Can be negative to subtract score.</param>
    private void changeScore(int chngScore)
    {
        // The score has no lower bound and can go negative.
        score += chngScore;
        txtScore.text = score.ToString();
    }

    #region Save-Load
    /// <summary>
    /// Writes the game state to the player data.
    /// </summary>
    public void storeGameToSerializedObject()
    {
        int[] dockCards = null;
        int[] dockClosedCards = null;
        List<int>[] savesCards = new List<int>[4];
        for (int i = 0; i < savesCards.Length; i++)
        {
            savesCards[i] = new List<int>();
        }
        List<int>[] slotsCards = new List<int>[7];
        List<bool>[] slotsFaces = new List<bool>[7];
        for (int i = 0; i < slotsCards.Length; i++)
        {
            slotsCards[i] = new List<int>();
            slotsFaces[i] = new List<bool>();
        }

        // An empty dock or closed deck is stored as null, not an empty array. Loading skips null.
        if (dock.transform.childCount != 0)
        {
            dockCards = new int[dock.transform.childCount];
            for (int i = 0; i < dock.transform.childCount; i++)
            {
                dockCards[i] = dock.transform.GetChild(i).GetComponent<CardModel>().cardIndex;
            }
        }

        if (dockClosed.transform.childCount != 0)
        {
            dockClosedCards = new int[dockClosed.transform.childCount];
            for (int i = 0; i < dockClosed.transform.childCount; i++)
            {
                dockClosedCards[i] = dockClosed.transform.GetChild(i).GetComponent<CardModel>().cardIndex;
            }
        }

        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < saves[i].transform.childCount; j++)
            {
                savesCards[i].Add(saves[i].transform.GetChild(j).GetComponent<CardModel>().cardIndex);
            }
        }

        for (int i = 0; i < 7; i++)
        {
            for (int j = 0; j < slots[i].transform.childCount; j++)
            {
                slotsCards[i].Add(slots[i].transform.GetChild(j).GetComponent<CardModel>().cardIndex);
                // Face state is stored only for columns. Dock and save cards are always restored
                // face up and closed-deck cards face down.
                slotsFaces[i].Add(slots[i].transform.GetChild(j).GetComponent<CardModel>().isCardFaceShowed());
            }
        }

        DataController.PlayerData.setScore(score);
        DataController.PlayerData.setGameTime(gameTime);
        DataController.PlayerData.setGameMode(mode);
        DataController.PlayerData.setDockCards(dockCards);
        DataController.PlayerData.setDockClosedCards(dockClosedCards);
        DataController.PlayerData.setSavesCards(savesCards);
        DataController.PlayerData.setSlotsCards(slotsCards);
        DataController.PlayerData.setSlotsFacesCards(slotsFaces);
    }

    /// <summary>
    /// Loads the game from the player data - Restores game board.
    /// </summary>
    public void loadGameFromSerializedObject()
    {
        // Mode is restored before the board, so loaded dock cards follow the saved draw mode.
        SetGameMode(DataController.PlayerData.getGameMode());
        score = DataController.PlayerData.getScore();
        gameTime = DataController.PlayerData.getGameTime();
        int[] dockCards = DataController.PlayerData.getDockCards();
        int[] dockClosedCards = DataController.PlayerData.getDockClosedCards();
        List<int>[] savesCards = DataController.PlayerData.getSavesCards();
        List<int>[] slotsCards = DataController.PlayerData.getSlotsCards();
        List<bool>[] slotsFaces = DataController.PlayerData.getSlotsFacesCards();

        // Existing cards are cleared before rebuilding, so the board does not hold duplicates.
        ResetAllCards();
        GameObject cr;
        CardModel crm;
        if (dockCards != null)
        {
            for (int i = 0; i < dockCards.Length; i++)
            {
                cr = Instantiate(cardsPrefab) as GameObject;
                // Restored dock cards are stacked at the dock origin, without any Mode2 fan.
                cr.transform.position = new Vector3(dock.transform.position.x, dock.transform.position.y, -0.01f * i);
                cr.transform.parent = dock.transform;
                crm = cr.GetComponent<CardModel>();
                crm.cardIndex = dockCards[i];
                crm.ToggleCardFace(true);
            }
        }
        if (dockClosedCards != null)
        {

            for (int i = 0; i < dockClosedCards.Length; i++)
            {
                cr = Instantiate(cardsPrefab) as GameObject;
                cr.transform.position = new Vector3(dockClosed.transform.position.x, dockClosed.transform.position.y, -0.01f * i);
                cr.transform.parent = dockClosed.transform;
                crm = cr.GetComponent<CardModel>();
                crm.cardIndex = dockClosedCards[i];
                crm.ToggleCardFace(false);
            }
        }
        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < savesCards[i].Count; j++)
            {
                cr = Instantiate(cardsPrefab) as GameObject;
                cr.transform.position = new Vector3(saves[i].transform.position.x, saves[i].transform.position.y, -0.01f * j);
                cr.transform.parent = saves[i].transform;
                crm = cr.GetComponent<CardModel>();
                crm.cardIndex = savesCards[i][j];
                crm.ToggleCardFace(true);
            }
        }
        for (int i = 0; i < 7; i++)
        {
            for (int j = 0; j < slotsCards[i].Count; j++)
            {
                cr = Instantiate(cardsPrefab) as GameObject;
                cr.transform.position = new Vector3(slots[i].transform.position.x, slotsY - cardOffsetY * j, -0.01f * j);
                cr.transform.parent = slots[i].transform;
                crm = cr.GetComponent<CardModel>();
                crm.cardIndex = slotsCards[i][j];
                crm.ToggleCardFace(slotsFaces[i][j]);
            }
        }
    }

	/// <summary>
	/// Shoud save game when app going to background.
	/// </summary>
	/// <param name="pauseStatus">If <c>true</c> game is in background.</param>
	private void OnApplicationPause(bool pauseStatus)
	{
		if(pauseStatus)
		{
			// The state is written and saved before leaving to the menu, so Restart can restore
			// it.
			storeGameToSerializedObject();
			DataController.SavePlayer();
			
			manager.changeScreen(ScreenManager.ScreenType.GameMenu);
		}
	}
    #endregion

    /// <summary>
    /// The deck modes.
    /// </summary>
    public enum GameMode
    {
        Mode1,
		Mode2,
        Mode3
    }
}
