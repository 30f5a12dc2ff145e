using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds every card and card set, read from Resources/Cards and Resources/CardSets, and makes the
/// gift packs.
/// </summary>
public class CardM : MonoBehaviour
{
	public static CardM inst = null;

	private const int SMALL_PACK_CARDS = 3;
	private const int SMALL_PACK_COINS = 25;

	public List<Card> cards = new List<Card>();
	public List<CardSet> cardSets = new List<CardSet>();

	/// <summary>
	/// The restock price of a card set.
	/// </summary>
	public int FeaturedSetTotalCost = 250;

	/// <summary>
	/// Heading keys, indexed by GiftPackType.
	/// </summary>
	public string[] giftPackIDs = new string[]
	{
		"GIFTPACK_BASIC",
		"GIFTPACK_MEDIUM",
		"GIFTPACK_MEGA",
		"GIFTPACK_ENDOFGAMEFREEGIFT",
		"GIFTPACK_ENDOFGAMEAD",
		"GIFTPACK_WEEKENDDEAL",
	};

	/// <summary>
	/// Indexed by CardFamily.
	/// </summary>
	public Color[] familyColors = new Color[]
	{
		new Color(0.6f, 0.6f, 0.6f, 1f),
		new Color(0.95f, 0.55f, 0.15f, 1f),
		new Color(0.25f, 0.6f, 0.95f, 1f),
		new Color(0.95f, 0.8f, 0.2f, 1f),
		new Color(0.85f, 0.2f, 0.25f, 1f),
		new Color(0.55f, 0.3f, 0.8f, 1f),
		new Color(0.35f, 0.75f, 0.35f, 1f),
		new Color(0.95f, 0.45f, 0.75f, 1f),
		new Color(0.2f, 0.8f, 0.75f, 1f),
		new Color(1f, 0.85f, 0.45f, 1f),
	};

	/// <summary>
	/// Chances out of 100 for Common, Rare and Epic when a pack card is rolled.
	/// </summary>
	private int[] rarityChances = new int[] { 70, 25, 5 };

	/// <summary>
	/// A gem bonus the loadout gives, or null when there is none.
	/// </summary>
	public CardBonusInfo currentCardBonusInfo;

	public class CardBonusInfo
	{
		public float bonusExchangeRate;
	}

	private Dictionary<int, Card> cardsById = new Dictionary<int, Card>();

	private class CardEntry
	{
		public int uniqueCardId;
		public string cardName;
		public string cardDescription;
		public string[] cardDescriptionArguments;
		public CardFamily cardFamily;
		public CardRarity cardRarity;
		public float duration;
		public int[] subCards;
	}

	private class CardSetEntry
	{
		public int setId;
		public string cardSetName;
		public string cardSetDescription;
		public int[] contents;
	}

	void Awake()
	{
		inst = this;
		LoadCards();
		LoadCardSets();
	}

	void LoadCards()
	{
		List<CardEntry> entries = TinyJSON.JSON.Load<List<CardEntry>>(Resources.Load<TextAsset>("Cards").text);
		for (int i = 0; i < entries.Count; i++)
		{
			CardEntry e = entries[i];
			Card card = e.subCards != null ? ScriptableObject.CreateInstance<UberCard>() : ScriptableObject.CreateInstance<Card>();
			card.name = e.cardName;
			card.uniqueCardId = e.uniqueCardId;
			card.cardName = e.cardName;
			card.cardDescription = e.cardDescription;
			if (e.cardDescriptionArguments != null)
			{
				card.cardDescriptionArguments = e.cardDescriptionArguments;
			}
			card.cardFamily = e.cardFamily;
			card.cardRarity = e.cardRarity;
			card.duration = e.duration;
			cards.Add(card);
			cardsById.Add(card.uniqueCardId, card);
		}

		// Sub-cards may come later in the file, so they are linked once every card exists.
		for (int i = 0; i < entries.Count; i++)
		{
			if (entries[i].subCards != null)
			{
				UberCard uber = (UberCard)cardsById[entries[i].uniqueCardId];
				uber.subCards = new Card[entries[i].subCards.Length];
				for (int s = 0; s < uber.subCards.Length; s++)
				{
					uber.subCards[s] = GetCard(entries[i].subCards[s]);
				}
			}
		}
	}

	void LoadCardSets()
	{
		List<CardSetEntry> entries = TinyJSON.JSON.Load<List<CardSetEntry>>(Resources.Load<TextAsset>("CardSets").text);
		for (int i = 0; i < entries.Count; i++)
		{
			CardSet set = new CardSet();
			set.setId = entries[i].setId;
			set.cardSetName = entries[i].cardSetName;
			set.cardSetDescription = entries[i].cardSetDescription;
			for (int c = 0; c < entries[i].contents.Length; c++)
			{
				set.contents.Add(GetCard(entries[i].contents[c]));
			}
			cardSets.Add(set);
		}
	}

	/// <summary>
	/// Null for -1 (an empty slot) and for ids no card has.
	/// </summary>
	public Card GetCard(int id)
	{
		Card card;
		if (cardsById.TryGetValue(id, out card))
		{
			return card;
		}
		return null;
	}

	/// <summary>
	/// The set on offer today; it changes each day, going through the sets in turn.
	/// </summary>
	public CardSet todaysSet
	{
		get { return cardSets[GM.inst.GetNowTime().DayOfYear % cardSets.Count]; }
	}

	/// <summary>
	/// The free gift: a few different cards, each rolled by rarity, and some coins.
	/// </summary>
	public GiftPack GetSmallPack()
	{
		GiftPack pack = new GiftPack();
		pack.type = GiftPackType.Basic;
		pack.bonusCoins = SMALL_PACK_COINS;

		List<Card> pool = cards.FindAll(c => c.cardRarity != CardRarity.Uber);
		while (pack.cards.Count < SMALL_PACK_CARDS && pool.Count > 0)
		{
			CardRarity rarity = RollRarity();
			List<Card> ofRarity = pool.FindAll(c => c.cardRarity == rarity);
			if (ofRarity.Count == 0)
			{
				ofRarity = pool;
			}
			Card card = ofRarity[Random.Range(0, ofRarity.Count)];
			pack.cards.Add(card);
			pool.Remove(card);
		}
		return pack;
	}

	CardRarity RollRarity()
	{
		int roll = Random.Range(0, 100);
		for (int i = 0; i < rarityChances.Length; i++)
		{
			if (roll < rarityChances[i])
			{
				return (CardRarity)i;
			}
			roll -= rarityChances[i];
		}
		return CardRarity.Common;
	}

	public GiftPack GetPackForSet(CardSet set)
	{
		GiftPack pack = new GiftPack();
		pack.type = GiftPackType.Medium;
		pack.cards.AddRange(set.contents);
		pack.cardSet = set;
		return pack;
	}

	public Color GetFamilyColor(CardFamily family)
	{
		return familyColors[(int)family];
	}

	public Color GetFamilyFrameColor(CardFamily family)
	{
		Color c = GetFamilyColor(family);
		return new Color(c.r * 0.6f, c.g * 0.6f, c.b * 0.6f, 1f);
	}

	public bool HasCardsToDiscard()
	{
		SaveData save = GM.inst.currentSaveData;
		for (int i = 0; i < save.currentLoadout.Count; i++)
		{
			CardData data = save.GetLoadoutCardData(i);
			if (data != null && data.timeRemaining <= 0f)
			{
				return true;
			}
		}
		return false;
	}
}
