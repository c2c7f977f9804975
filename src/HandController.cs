/*
 * Records where the held cards were picked up from as one enum value and decodes it back into an
 * index. The setters add a zero-based index to a base value (saves from 10, slots from 20). The
 * getters subtract it again and return -1 when the origin is of another kind.
 */
using UnityEngine;

public class HandController : MonoBehaviour {

	private enum CardsFromEnum 
	{
		FROM_DOCK = 0,  //if cards are picked from dock
		FROM_SAVE1 = 10,  //if cards are picked from drop pad
		FROM_SAVE2 = 11,
		FROM_SAVE3 = 12,
		FROM_SAVE4 = 13,
		FROM_SLOT1 = 20,  //if cards are picked from slots
		FROM_SLOT2 = 21,
		FROM_SLOT3 = 22,
		FROM_SLOT4 = 23,
		FROM_SLOT5 = 24,
		FROM_SLOT6 = 25,
		FROM_SLOT7 = 26
	};

	private CardsFromEnum cardsFrom;
	
	public void setCardsFromDock()
	{
		cardsFrom = CardsFromEnum.FROM_DOCK;
	}

	public void setCardsFromSlot(int slotIdx)
	{
		// For example, slotIdx 3 gives 20 + 3 = 23, which is FROM_SLOT4.
		cardsFrom = (CardsFromEnum)((int)CardsFromEnum.FROM_SLOT1 + slotIdx);
	}

	public void setCardsFromSave(int saveIdx)
	{
		cardsFrom = (CardsFromEnum)((int)CardsFromEnum.FROM_SAVE1 + saveIdx);
	}

	public bool isFromDock()
	{
		return cardsFrom == CardsFromEnum.FROM_DOCK;
	}

	public int getFromSlotIdx()
	{
		if(cardsFrom >= CardsFromEnum.FROM_SLOT1 && cardsFrom <= CardsFromEnum.FROM_SLOT7)
		{
			return (int)cardsFrom-(int)CardsFromEnum.FROM_SLOT1;
		}
		return -1;
	}

	public int getFromSaveIdx()
	{
		if(cardsFrom >= CardsFromEnum.FROM_SAVE1 && cardsFrom <= CardsFromEnum.FROM_SAVE4)
		{
			return (int)cardsFrom-(int)CardsFromEnum.FROM_SAVE1;
		}
		return -1;
	}
}
