/*
 * Holds one player's whole saved state as a TinyJSON-serialisable object: currency, tokens, card
 * deck and loadout, shop and ad timers, settings, cosmetics, bots and lifetime statistics.
 * DateTime values cannot be encoded by the serialiser, so each is excluded and mirrored in a long
 * field via ToBinary, where -1 means never set. PrepareForSave must run before encoding to copy
 * some of those DateTimes into their longs, and OnDeserialized runs after decoding to rebuild
 * them. Most time checks read the game clock from GM.inst.GetNowTime and ad intervals from
 * GM.inst.currentShopInventory. The two container classes at the end keep the running min, max and
 * average that RecordRun feeds after every run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TinyJSON;
using System.Linq;
public class SaveData
{
    /// <summary>
    /// Upper bound for AddCoins and DeductCoins, which clamp the balance between 0 and this value.
    /// </summary>
    public const int MAX_COINS = int.MaxValue;

    public int version;
    public float buildVersion;

    //modified because DateTime can't be serialised by the serialiser
    public long serialisedOriginTime = -1;

    /// <summary>
    /// Rebuilt from serialisedOriginTime on load and written back to it in PrepareForSave; the
    /// constructor sets it to the current game time for a new save.
    /// </summary>
    [TinyJSON.Exclude]
    public DateTime originTime;

    /// <summary>
    /// Written by PrepareForSave from DateTime.Now, not from the game clock that most other timers
    /// use.
    /// </summary>
    public long serialisedSaveTime = -1;
    [TinyJSON.Exclude]
    public DateTime saveTime;

    public int level = 1;
    public int coins;
    public int currentDepthTotal;
    public int leftOverGems;
    /// <summary>
    /// Excluded from encoding, so after a load it starts at zero and counts games in the current
    /// session only.
    /// </summary>
    [TinyJSON.Exclude]
    public int gamesPlayedSession;
    public int gamesPlayed;
    [TinyJSON.Exclude]
    public int gamesPlayedThisSessionWithNoCards;
    [TinyJSON.Exclude]
    public int gamesPlayedThisWithNoCardsAndCoinsToSpend;

    #region tutorial stuff
    public bool seenDepletedCardsTutorial;
    public bool seenForcedCardsTutorial;
    public bool seenCardLoadoutTutorial;
    public bool seenForceShowGiftTutorial;
    public bool seenForceAbilityDeckTutorial;
    public bool seenFirstDrillBotTutorial;
    public bool seenFirstWheelTutorial;
    public bool seenFirstMissionTutorial;
    public bool seenSwipeMovementTutorial;
    public bool seenFirstGameOverLevels;
    public bool seenFirstGameOverResources;

    public bool hasOpenedCardSets;
    #endregion
    /// <summary>
    /// Private but forced into the encoded data, so the real count survives a save even though
    /// reads and writes go through NumRuns.
    /// </summary>
    [TinyJSON.Include]
    private int numRuns;
    [TinyJSON.Exclude]
    public int NumRuns
    {
        get
        {
            // In forced practice mode reads return 0 and writes are dropped, so practice runs
            // never advance the stored count and ad spacing based on lastAdRun sees no runs.
            if (GM.inst.forcePracticeMode == true)
            {
                return 0;
            }
            else
            {
                return numRuns;
            }
        }
        set
        {
            if (GM.inst.forcePracticeMode == false)
            {
                numRuns = value;
            }
        }
    }

    //weekend deal stuff

    [TinyJSON.Exclude]
    public DateTime lastShopRefresh;
    [TinyJSON.Exclude]
    public DateTime lastShopView;
    [TinyJSON.Exclude]
    public DateTime gemBonusExpires;
    [TinyJSON.Exclude]
    public DateTime LastGeneralAdView
    {
        get
        {
            // -1 marks a value that was never set; it reads back as DateTime.MinValue, so any
            // interval measured from it counts as long elapsed.
            if(serialisedLastGeneralAdView != -1)
            {
                return DateTime.FromBinary(serialisedLastGeneralAdView);
            }
            else return DateTime.MinValue;
        }
        set
        {
            serialisedLastGeneralAdView = value.ToBinary();
        }
    }
    /// <summary>
    /// Written on every set through LastGeneralAdView, so unlike the shop and gift times it needs
    /// no step in PrepareForSave.
    /// </summary>
    public long serialisedLastGeneralAdView = -1;   //different group of ad types, for all interstitials and video ads. amazon cares about this.
    /// <summary>
    /// Run count taken from NumRuns when an ad is logged, so other code can measure how many runs
    /// have passed since then.
    /// </summary>
    public int lastAdRun;
    public bool hasTimeDoubler;
    public bool hasEverBoughtHeroPack;
    public bool hasEverBoughtTokenPack;
    public int timesCurrentSetPurchasedToday;

    [TinyJSON.Exclude]
    public DateTime nextWeekReset;
    public float timeSpentPlayingWithFullSlots;
    public int timesWatchedAdForWeekendDealThisWeekend;
    public int timesPurchasedWeekendDealThisWeekend;
    public int saveDataFixLevel;
    #region stat stuff
    public int BestDepth
    {
        get
        {
            return depthStat.max;
        }
    }
    public int BestCash
    {
        get
        {
            return cashStat.max;
        }
    }
    public float BestTime
    {
        get
        {
            return timeStat.max;
        }
    }
    /// <summary>
    /// These containers are built from the logged run values; BestDepth, BestCash and BestTime only
    /// read their max.
    /// </summary>
    public MinMaxAvgIntContainer depthStat = new MinMaxAvgIntContainer();
    public MinMaxAvgIntContainer cashStat = new MinMaxAvgIntContainer();
    public MinMaxAvgFloatContainer timeStat = new MinMaxAvgFloatContainer();
    public StatContainer killReasons = new StatContainer();
    public StatContainer killedByDiggers = new StatContainer();
    public StatContainer tilesDrilled = new StatContainer();
    public StatContainer tilesExploded = new StatContainer();
    public StatContainer enemiesKilled = new StatContainer();
    public StatContainer miscellaneousEvents = new StatContainer();
    public StatContainer shopEvents = new StatContainer();
    public StatContainer rewardsReceivedFromWheel = new StatContainer();

    public DiceRoll commonRoll;
    public DiceRoll rareRoll;
    public DiceRoll epicRoll;
    #endregion

    /// <summary>
    /// Unlike the gift and week-reset times, these two are written only by SetLastShopRefreshTime
    /// and SetLastShopViewTime, and this one by neither method shown, since PrepareForSave does not
    /// touch them.
    /// </summary>
    public long serialisedlastShopRefresh = -1;
    public long serialisedlastShopView = -1;
    public long serialisedGemBonusExpires = -1;

    /// <summary>
    /// -1 marks no download yet.
    /// </summary>
    public int lastShopInventoryDownloadDay = -1;
    public List<int> servedSets = new List<int>();

    public int currentSet = -1;
    /// <summary>
    /// Index-aligned with timesFeaturedCardsPurchasedToday; both lists grow on demand through their
    /// setters.
    /// </summary>
    public List<int> servedFeaturedCards = new List<int>();
    public List<int> currentFeaturedCards = new List<int>();
    public List<int> timesFeaturedCardsPurchasedToday = new List<int>();

    public long serialisedNextWeekReset = -1;
    public List<int> currentWeekendDealCards = new List<int>();

    public List<AchievementData> achievementData = new List<AchievementData>();
    #region cards

    /// <summary>
    /// Three loadout slots holding card unique ids, with -1 for an empty slot; several methods
    /// below count or skip the -1 entries.
    /// </summary>
    public List<int> currentLoadout = new List<int>() { -1, -1, -1 };
    public List<CardData> currentDeck = new List<CardData>();
    public List<CardSetData> purchasedSets = new List<CardSetData>();
    public long serialisedGiftTime = -1;
    [TinyJSON.Exclude]
    public DateTime nextGiftTime;
    #endregion

    #region settings
    public int particleIntensity = 1;
    public bool screenShake = true;
    public bool enableAnimatedBackground = true;
    public bool showFrameRate = false;
    public int currentFilter = 1;
    public bool opt_muteAudio = false;
    public bool opt_notifications = false;
    public bool opt_conserveBattery = false;
    public bool hasAskedRateUsFixed = false;
    public float opt_sfxVolume = 1;
    public float opt_musicVolume = 1;
    /// <summary>
    /// -1 is the initial value for the language choice.
    /// </summary>
    public int opt_language = -1;

    [TinyJSON.Include]
    public int opt_shareMode = 0;
    [TinyJSON.Include]
    public int opt_recordMode = 0;
    public bool opt_recordMic = false;
    public bool opt_recordCamera = false;

    public bool askedForNotifications;

    [TinyJSON.Exclude]
    public ShareMode ShareMode
    {
        get
        {
            return (ShareMode)opt_shareMode;
        }
        set
        {
            opt_shareMode = (int)value;
        }
    }
    [TinyJSON.Exclude]
    public RecordMode RecordMode
    {
        get
        {
            return (RecordMode)opt_recordMode;
        }
        set
        {
            opt_recordMode = (int)value;
        }
    }
    #endregion

    #region botting
    public int botGemStore;
    public int maxBotCount;
    /// <summary>
    /// Keyed by the int value of AdTimerType and holding the ToBinary form of the last view time;
    /// any entry at all makes HasEverWatchedAd true.
    /// </summary>
    public Dictionary<int, long> adTimers = new Dictionary<int, long>();
    /// <summary>
    /// Filled lazily by GetMissionData, so a mission type gets an entry the first time it is asked
    /// for.
    /// </summary>
    public Dictionary<int, MissionData> missionData = new Dictionary<int, MissionData>();
    public int metresTravelledOnCurrentBotLevel;
    public bool vipPass;
    public bool autoBots;
    public int bucketsEmptied;
    public bool shownBotUpsell;
    public List<DigBotData> bots = new List<DigBotData>();
    /// <summary>
    /// Kept in step by SetDigBotAdPeriod on every change and read back in OnDeserialized.
    /// </summary>
    public long serialisedDigBotAdPeriod = -1;
    [TinyJSON.Exclude]
    public DateTime digBotAdPeriod;
    #endregion

    #region backup
    /// <summary>
    /// Written on every set of LastBackupTime; unset reads back as DateTime.MinValue.
    /// </summary>
    public long serialisedLastBackupTime = -1;
    [TinyJSON.Exclude]
    public DateTime LastBackupTime
    {
        get
        {
            if (serialisedLastBackupTime != -1)
            {
                return DateTime.FromBinary(serialisedLastBackupTime);
            }
            else
            {
                return DateTime.MinValue;
            }
        }
        set
        {
            serialisedLastBackupTime = value.ToBinary();
        }
    }
    #endregion

    #region themes
    public int currentTheme;
    public bool shuffleTheme;
    [TinyJSON.Exclude]
    public ThemeTypes CurrentTheme
    {
        get
        {
            return (ThemeTypes)currentTheme;
        }
        set
        {
            currentTheme = (int)value;
        }
    }
    #endregion

    #region player skins
    public int currentPSkin;    //playerskin
    public bool shuffleSkin;
    [TinyJSON.Exclude]
    public PlayerSkin CurrentPlayerSkin
    {
        get
        {
            return (PlayerSkin)currentPSkin;
        }
        set
        {
            currentPSkin = (int)value;
        }
    }
    public int currentPTrail;
    public bool shuffleTrail;
    [TinyJSON.Exclude]
    public TrailType CurrentPlayerTrail
    {
        get
        {
            return (TrailType)currentPTrail;
        }
        set
        {
            currentPTrail = (int)value;
        }
    }
    #endregion

    #region Uber Tokens
    /// <summary>
    /// Same -1 convention as the other serialised times: unset reads back as DateTime.MinValue.
    /// </summary>
    public long serialisedLastPremiumCurrencyCollected = -1;
    [TinyJSON.Exclude]
    public DateTime LastPremiumCurrencyInGameCollected
    {
        get
        {
            if (serialisedLastPremiumCurrencyCollected != -1)
            {
                return DateTime.FromBinary(serialisedLastPremiumCurrencyCollected);
            }
            else
            {
                return DateTime.MinValue;
            }
        }
        set
        {
            serialisedLastPremiumCurrencyCollected = value.ToBinary();
        }
    }
    #endregion

    public List<int> ownedPTrails = new List<int>();
    public List<int> ownedPSkins = new List<int>();
    public List<int> playedThemes = new List<int>();

    public DailyMissionData dailyMissionData;
    public int currentDailyStreak;
    public int bestDailyStreak;

    /// <summary>
    /// Reads the game clock, so GM.inst must exist before any SaveData is built. A new save can
    /// claim a gift at once and starts owning the default skin and the no-trail option.
    /// </summary>
    public SaveData()
    {
        nextGiftTime = GM.inst.GetNowTime();
        originTime = GM.inst.GetNowTime();
        ownedPSkins.Add((int)PlayerSkin.Default);
        ownedPTrails.Add((int)TrailType.None);
    }

    /// <summary>
    /// The amount is added, so a spend passes a negative value. Premium tokens are tried first,
    /// then created tokens, and one pool must cover the whole amount: with premium 2, created 5 and
    /// amount -3, premium would reach -1, so created drops to 2 and spentPremium is false. With
    /// premium 2, created 2 and amount -3 the spend fails even though 4 tokens exist in all.
    /// </summary>
    public bool SpendToken(int amount, out bool spentPremium)
    {
        if(premiumTokens + amount >= 0)
        {
            premiumTokens += amount;
            spentPremium = true;
            return true;
        }        
        else if(createdTokens + amount >= 0)
        {
            createdTokens += amount;
            spentPremium = false;
            return true;
        }
        else
        {
            spentPremium = false;
            return false;
        }
    }

    public int GetTokenCount()
    {
        return premiumTokens + createdTokens;
    }
    public List<int> dailyMissionTypesServed = new List<int>();
    public int premiumTokens;
    /// <summary>
    /// A new save starts with one created token and no premium ones.
    /// </summary>
    public int createdTokens = 1;

    /// <summary>
    /// Up to 999998 the plain number is shown; from 999999 up it switches to millions with two
    /// decimals, so 1234567 gives "1.23M" and 999999 gives "1.00M".
    /// </summary>
    public string GetCoinString()
    {
        if (coins < 999999)
        {
            return coins.ToString();
        }
        else
        {
            return string.Format("{0:0.00}M", coins / 1000000f);
        }
    }

    /// <summary>
    /// Returns -1 for an index past the end of the list, the same value SetFeaturedCard uses to
    /// pad.
    /// </summary>
    public int GetFeaturedCard(int index)
    {
        int card = -1;

        if (currentFeaturedCards.Count > index)
        {
            card = currentFeaturedCards[index];
        }
        return card;
    }

    /// <summary>
    /// Pads the list with -1 up to the index before writing, so setting index 2 on an empty list
    /// gives [-1, -1, value].
    /// </summary>
    public void SetFeaturedCard(int index, int value)
    {
        while (currentFeaturedCards.Count <= index)
        {
            currentFeaturedCards.Add(-1);   //-1 for 'nothing' here.
        }

        currentFeaturedCards[index] = value;
    }

    /// <summary>
    /// Indexes not yet written read as 0 purchases.
    /// </summary>
    public int GetTimesFeaturedCardPurchasedToday(int index)
    {
        int num = 0;

        if (timesFeaturedCardsPurchasedToday.Count > index)
        {
            num = timesFeaturedCardsPurchasedToday[index];
        }

        return num;
    }

    /// <summary>
    /// Pads with zero counts up to the index, matching what the getter returns for missing entries.
    /// </summary>
    public void SetTimesFeaturedCardPurchasedToday(int index, int value)
    {
        while (timesFeaturedCardsPurchasedToday.Count <= index)
        {
            timesFeaturedCardsPurchasedToday.Add(0);
        }

        timesFeaturedCardsPurchasedToday[index] = value;
    }

    /// <summary>
    /// Run by TinyJSON after decoding; each excluded DateTime is rebuilt from its long only when
    /// that long is not -1, so unset ones keep the value given when the object was built.
    /// </summary>
    [AfterDecode]
    public void OnDeserialized()
    {
        if (serialisedGiftTime != -1)
        {
            nextGiftTime = DateTime.FromBinary(serialisedGiftTime);
        }

        if (serialisedlastShopRefresh != -1)
        {
            lastShopRefresh = DateTime.FromBinary(serialisedlastShopRefresh);
        }

        if (serialisedlastShopView != -1)
        {
            lastShopView = DateTime.FromBinary(serialisedlastShopView);
        }

        if (serialisedGemBonusExpires != -1)
        {
            gemBonusExpires = DateTime.FromBinary(serialisedGemBonusExpires);
        }

        if (serialisedNextWeekReset != -1)
        {
            nextWeekReset = DateTime.FromBinary(serialisedNextWeekReset);
        }

        if (serialisedOriginTime != -1)
        {
            originTime = DateTime.FromBinary(serialisedOriginTime);
        }

        if (serialisedSaveTime != -1)
        {
            saveTime = DateTime.FromBinary(serialisedSaveTime);
        }

        if (serialisedDigBotAdPeriod != -1)
        {
            digBotAdPeriod = DateTime.FromBinary(serialisedDigBotAdPeriod);
        }

        if (serialisedLastGeneralAdView != -1)
        {
            LastGeneralAdView = DateTime.FromBinary(serialisedLastGeneralAdView);
        }
    }

    /// <summary>
    /// Owned skins and trails are stored by their int values, so the enum is cast for every lookup.
    /// </summary>
    public bool DoesOwnSkin(PlayerSkin s)
    {
        return ownedPSkins.Contains((int)s);
    }

    /// <summary>
    /// Buying a skin already owned does nothing, so the list never holds duplicates.
    /// </summary>
    public void BuyPlayerSkin(PlayerSkin s)
    {
        if (DoesOwnSkin(s) == false)
        {
            ownedPSkins.Add((int)s);
        }
    }

    public bool DoesOwnTrail(TrailType s)
    {
        return ownedPTrails.Contains((int)s);
    }

    public void BuyPlayerTrail(TrailType s)
    {
        if (DoesOwnTrail(s) == false)
        {
            ownedPTrails.Add((int)s);
        }
    }

    /// <summary>
    /// Records each theme once; from the eighth distinct theme on, the TOURIST unlock is requested
    /// on every call.
    /// </summary>
    public void LogThemePlayed(ThemeTypes type)
    {
        if (playedThemes.Contains((int)type) == false)
        {
            playedThemes.Add((int)type);
        }
        if (playedThemes.Count >= 8)
        {
            AchievementManager.inst.UnlockAchievement("TOURIST");
        }
    }

    /// <summary>
    /// Any stored value that matches none of the three cases gives a multiplier of 1.
    /// </summary>
    public float GetParticleMultiplier()
    {
        switch ((ParticleIntensity)particleIntensity)
        {
            case ParticleIntensity.Low:
                return 0.5f;
            case ParticleIntensity.Medium:
                return 1;
            case ParticleIntensity.Yolo:
                return 5;
        }
        return 1; //shouldn't be possible
    }

    /// <summary>
    /// Copies the gift, gem-bonus, week-reset and origin times into their longs and stamps the save
    /// time. Each bot also gets its own BeforeSerialize call; times kept in step by their setters
    /// need no step here.
    /// </summary>
    public void PrepareForSave()
    {
        serialisedGiftTime = nextGiftTime.ToBinary();
        serialisedGemBonusExpires = gemBonusExpires.ToBinary();
        serialisedNextWeekReset = nextWeekReset.ToBinary();
        serialisedOriginTime = originTime.ToBinary();
        saveTime = DateTime.Now;
        serialisedSaveTime = saveTime.ToBinary();

        for (int i = 0; i < bots.Count; i++)
        {
            bots[i].BeforeSerialize();
        }
    }

    public void IncreasePlays()
    {
        gamesPlayed++;
        gamesPlayedSession++;
    }

    public bool HasBoughtIAP()
    {
        return true;
    }

    /// <summary>
    /// True once any ad type has a recorded time.
    /// </summary>
    public bool HasEverWatchedAd()
    {
        return adTimers.Count > 0;
    }

    /// <summary>
    /// A player with no cards always gets the gift; otherwise it opens only once the game clock is
    /// strictly past nextGiftTime.
    /// </summary>
    public bool FreeGiftAvailable
    {
        get
        {
            if (HasReceivedAnyCards() == false)
            {
                return true;
            }
            else
            {
                return GM.inst.GetNowTime() > nextGiftTime;
            }
        }
    }

    /// <summary>
    /// Positive once the gift time has passed, and it grows while the gift waits to be opened;
    /// negative before then.
    /// </summary>
    public TimeSpan TimeGiftHasSpentUnopened()
    {
        return GM.inst.GetNowTime().Subtract(nextGiftTime);
    }

    /// <summary>
    /// Each level above 1 adds 2 percent, so level 11 gives 1 + 10 * 0.02 = 1.2, plus the current
    /// card bonus exchange rate when one is set.
    /// </summary>
    public float GetLevelMulti()
    {
        if (CardM.inst.currentCardBonusInfo != null)
        {
            return 1 + (level - 1) * 0.02f + CardM.inst.currentCardBonusInfo.bonusExchangeRate;
        }
        else
        {
            return 1 + (level - 1) * 0.02f;
        }
    }

    /// <summary>
    /// A card whose unique id is already in the deck only adds its remaining time to that entry and
    /// flags it updated unless it is new; otherwise it is appended, and the COLLECTOR unlock fires
    /// only on the add that brings the deck to exactly 63 entries.
    /// </summary>
    public void AddCardToDeck(CardData d)
    {
        CardData inDeck = currentDeck.Find(delegate (CardData p) { return p.uniqueId == d.uniqueId; });

        if (inDeck != null)
        {
            inDeck.timeRemaining += d.timeRemaining;
            if (inDeck.IsNew == false)
            {
                inDeck.updated = true;
            }
        }
        else
        {
            currentDeck.Add(d);
            if (currentDeck.Count == 63)
            {
                AchievementManager.inst.UnlockAchievement("COLLECTOR");
            }
        }
    }

    /// <summary>
    /// Counts -1 entries, so for the default three-slot loadout this plus GetNumberOfFilledSlots is
    /// always three.
    /// </summary>
    public int GetNumberOfEmptyLoadoutSlots()
    {
        int count = 0;
        for (int i = 0; i < currentLoadout.Count; i++)
        {
            if (currentLoadout[i] == -1)
            {
                count++;
            }
        }

        return count;
    }

    /// <summary>
    /// An empty slot passes -1 to GetCard, and a slot index outside the list throws; null comes
    /// back only when the card manager does not exist.
    /// </summary>
    public Card GetLoadoutCard(int slot)
    {
        if (CardM.inst != null)
        {
            return CardM.inst.GetCard(currentLoadout[slot]);
        }
        return null;
    }

    /// <summary>
    /// Returns null for an empty slot or a card id not found in the deck.
    /// </summary>
    public CardData GetLoadoutCardData(int slot)
    {
        return currentDeck.Find(delegate (CardData p) { return p.uniqueId == currentLoadout[slot]; });
    }

    public CardData GetCardData(int id)
    {
        return currentDeck.Find(delegate (CardData p) { return p.uniqueId == id; });
    }

    public CardData GetCardData(Card c)
    {
        if (c == null)
            return null;

        return GetCardData(c.uniqueCardId);
    }

    /// <summary>
    /// Cards already slotted or with no time left are skipped. A card whose family is already in
    /// the loadout weighs 1, otherwise 10, and the weight is then multiplied by 3 minus the int
    /// value of its rarity, so a card of rarity value 1 from a new family scores 10 * 2 = 20. The
    /// slot argument takes no part in the result.
    /// </summary>
    public List<Card> GetRecommendedCardsForSlot(int slot, int numCards)
    {
        Dictionary<Card, float> weightedCards = new Dictionary<Card, float>();

        for (int i = 0; i < currentDeck.Count; i++)
        {
            Card c = currentDeck[i].GetCard();

            if (c == null)
                continue;

            float w = 0;
            if (c.IsInSlot() != -1 || currentDeck[i].timeRemaining <= 0)
                continue;

            if (IsFamilyInLoadout(c.cardFamily))
            {
                w = 1;
            }
            else
            {
                w = 10;
            }

            w *= 3 - (int)c.cardRarity;

            // Dictionary.Add throws if two deck entries return the same Card instance.
            weightedCards.Add(c, w);
        }

        List<Card> retList = new List<Card>();

        // Takes at most numCards cards by highest weight. Ties keep the first card met during
        // dictionary iteration.
        while (weightedCards.Count > 0 && retList.Count < numCards)
        {
            float largest = -1;
            Card card = null;

            foreach (KeyValuePair<Card, float> kvp in weightedCards)
            {
                if (largest < kvp.Value)
                {
                    card = kvp.Key;
                    largest = kvp.Value;
                }
            }
            if (card != null)
            {
                retList.Add(card);

                weightedCards.Remove(card);
            }
        }

        return retList;
    }

    /// <summary>
    /// Counts cards that still have time and are not in the loadout, that is, cards that could
    /// still be slotted.
    /// </summary>
    public int GetNumberOfValidCardsInCollection()
    {
        int count = 0;

        for (int i = 0; i < currentDeck.Count; i++)
        {
            if (currentDeck[i].timeRemaining > 0 && !currentLoadout.Contains(currentDeck[i].uniqueId))
            {
                count++;
            }
        }

        return count;
    }

    public int GetNumberOfFilledSlots()
    {
        int count = 0;
        for (int i = 0; i < currentLoadout.Count; i++)
        {
            if (currentLoadout[i] != -1)
            {
                count++;
            }
        }

        return count;
    }

    /// <summary>
    /// Checks a fixed three slots rather than the loadout count, and resolves each slot through the
    /// card manager, so it is false for every family while CardM.inst is null.
    /// </summary>
    bool IsFamilyInLoadout(CardFamily f)
    {
        for (int i = 0; i < 3; i++)
        {
            if (GetLoadoutCard(i) != null && GetLoadoutCard(i).cardFamily == f)
            {
                return true;
            }
        }
        return false;
    }

    public bool IsCardInLoadout(Card c)
    {
        for (int i = 0; i < currentLoadout.Count; i++)
        {
            if (c.uniqueCardId == currentLoadout[i])
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Feeds one finished run into every lifetime statistic. Mission progress counts only above
    /// level 1, while daily progress counts at every level; both need the mission manager to exist.
    /// </summary>
    public void RecordRun(float depth, int cash, float time, KillReason reason, Digger_BadGuy badGuy, Tile tile, StatContainer _tilesDrilled, StatContainer _tilesExploded, StatContainer _enemiesKilled, StatContainer _miscellaneousEvents, ThemeTypes themeUsed, int subtokensCollected)
    {
        if (MM.inst != null)
        {
            if (GM.inst.currentSaveData.level > 1)
            {
                MM.inst.ProcessMissionProgress(depth, cash, time, reason, badGuy, tile, _tilesDrilled, _tilesExploded, _enemiesKilled, _miscellaneousEvents);
            }
            MM.inst.ProcessDailyProgress(depth, cash, time, reason, badGuy, tile, _tilesDrilled, _tilesExploded, _enemiesKilled, _miscellaneousEvents);
        }

        // Cash from the run is also counted as gems earned before the run's own event counts are
        // merged in below.
        miscellaneousEvents.Add((int)MiscellaneousEvent.GemsEarned, cash);

        depthStat.LogStat((int)depth);
        cashStat.LogStat(cash);
        timeStat.LogStat(time);
        killReasons.Add((int)reason, 1);
        if (reason == KillReason.Digger && badGuy != null)
        {
            killedByDiggers.Add((int)badGuy.badGuyType, 1);
        }

        // Each run-level container is added into the matching lifetime total, so the caller's
        // containers hold one run only.
        _tilesDrilled.AddTo(tilesDrilled);
        _tilesExploded.AddTo(tilesExploded);
        _enemiesKilled.AddTo(enemiesKilled);
        _miscellaneousEvents.AddTo(miscellaneousEvents);

        bool allSlotsFull = true;
        for (int i = 0; i < currentLoadout.Count; i++)
        {
            if (currentLoadout[i] != -1)
            {
                CardData cd = GetCardData(currentLoadout[i]);
                if (cd != null)
                {
                    cd.timeUsedAllTime += time;
                    cd.timeUsedThisWeek += time;
                    // 60 * 30 is 1800, so a card whose total use passes thirty minutes of run time
                    // triggers FAVOURITE_CARD, on this and every later run.
                    if (cd.timeUsedAllTime > 60 * 30)
                    {
                        AchievementManager.inst.UnlockAchievement("FAVOURITE_CARD");
                    }
                }
            }
            else
            {
                allSlotsFull = false;
            }
        }

        // Only runs with every loadout slot filled count toward the weekend set progress measured
        // by IsWeekendSetReady.
        if (allSlotsFull)
        {
            timeSpentPlayingWithFullSlots += time;
        }

        LogThemePlayed(themeUsed);

        AwardSubTokens(subtokensCollected);
    }

    /// <summary>
    /// The depth minimum and maximum are stored as ints, so they come back as whole numbers.
    /// </summary>
    public void CalculateDepthStats(out float min, out float avg, out float max)
    {
        min = depthStat.min;
        avg = depthStat.GetAverage();
        max = depthStat.max;
    }

    public void CalculateCashStats(out int min, out float avg, out int max)
    {
        min = cashStat.min;
        avg = cashStat.GetAverage();
        max = cashStat.max;
    }

    public void CalculateTimeStats(out float min, out float avg, out float max)
    {
        min = timeStat.min;
        avg = timeStat.GetAverage();
        max = timeStat.max;
    }

    /// <summary>
    /// Moves nextWeekReset to midnight of the next Monday after today. A Thursday adds 4 days, a
    /// Sunday adds 1, and a Monday adds a full 7 so the reset is never today. All per-week card
    /// usage and weekend deal counters are cleared at the same time.
    /// </summary>
    public void ProcessWeekChange()
    {
        DateTime timeNow = GM.inst.GetNowTime();
        timeNow = timeNow.Date; //lob off the hours, minutes etc.

        if (timeNow.DayOfWeek == DayOfWeek.Monday)
        {
            timeNow = timeNow.AddDays(7);
        }
        else if (timeNow.DayOfWeek == DayOfWeek.Tuesday)
        {
            timeNow = timeNow.AddDays(6);
        }
        else if (timeNow.DayOfWeek == DayOfWeek.Wednesday)
        {
            timeNow = timeNow.AddDays(5);
        }
        else if (timeNow.DayOfWeek == DayOfWeek.Thursday)
        {
            timeNow = timeNow.AddDays(4);
        }
        else if (timeNow.DayOfWeek == DayOfWeek.Friday)
        {
            timeNow = timeNow.AddDays(3);
        }
        else if (timeNow.DayOfWeek == DayOfWeek.Saturday)
        {
            timeNow = timeNow.AddDays(2);
        }
        else if (timeNow.DayOfWeek == DayOfWeek.Sunday)
        {
            timeNow = timeNow.AddDays(1);
        }

        nextWeekReset = timeNow;
        Debug.LogWarning(string.Format("Next week reset is at: {0}", timeNow.ToString()));

        for (int i = 0; i < currentDeck.Count; i++)
        {
            currentDeck[i].timeUsedThisWeek = 0;
        }
        currentWeekendDealCards.Clear();
        timesWatchedAdForWeekendDealThisWeekend = 0;
        timesPurchasedWeekendDealThisWeekend = 0;
        timeSpentPlayingWithFullSlots = 0;

    }

    public float GetTotalCardTimeUsedThisWeek()
    {
        float t = 0;

        for (int i = 0; i < currentDeck.Count; i++)
        {
            t += currentDeck[i].timeUsedThisWeek;
        }

        return t;
    }

    /// <summary>
    /// A card counts once it has any use this week.
    /// </summary>
    public int GetNumberOfUniqueCardsUsedThisWeek()
    {
        int num = 0;

        for (int i = 0; i < currentDeck.Count; i++)
        {
            if (currentDeck[i].timeUsedThisWeek > 0)
            {
                num++;
            }
        }

        return num;
    }

    public float GetRequiredWeeklyCardTime()
    {
        return 60 * 30; //thirty minutes
    }

    /// <summary>
    /// Strictly more than 1800 seconds of full-slot play is needed; exactly 1800 is not enough.
    /// </summary>
    public bool IsWeekendSetReady()
    {
        return timeSpentPlayingWithFullSlots > GetRequiredWeeklyCardTime();
    }

    /// <summary>
    /// Not clamped: 900 seconds gives 0.5, and play past the target gives values above 1.
    /// </summary>
    public float GetNormalisedWeekendSetProgress()
    {
        return timeSpentPlayingWithFullSlots / GetRequiredWeeklyCardTime();
    }

    /// <summary>
    /// A stored set of exactly three ids is returned as it is, so the set stays fixed until
    /// ProcessWeekChange clears it. Otherwise it is rebuilt by picking the most-used non-Uber cards
    /// this week, each one once.
    /// </summary>
    public List<Card> GetWeekendSet()
    {
        List<Card> cards = new List<Card>();
        if (currentWeekendDealCards.Count == 3)
        {
            for (int i = 0; i < currentWeekendDealCards.Count; i++)
            {
                cards.Add(CardM.inst.GetCard(currentWeekendDealCards[i]));
            }
            return cards;
        }

        currentWeekendDealCards.Clear();

        bool useAllTime = false;
        // If the weekly pass finds nothing, all-time usage is used instead; when that finds nothing
        // either, the set holds fewer than 3 cards.
        while (cards.Count < 3)
        {
            Card cardToAdd = null;
            // Starting at float.MinValue lets cards with no use at all be picked, so the weekly
            // pass fails only when no eligible card is left.
            float largest = float.MinValue;
            for (int i = 0; i < currentDeck.Count; i++)
            {
                float timeVal = currentDeck[i].timeUsedThisWeek;
                if (useAllTime)
                {
                    timeVal = currentDeck[i].timeUsedAllTime;
                }
                if (timeVal > largest && !cards.Contains(currentDeck[i].GetCard()) && currentDeck[i].GetCard().cardRarity != CardRarity.Uber)
                {
                    cardToAdd = currentDeck[i].GetCard();
                    largest = timeVal;
                }
            }


            if (cardToAdd == null)
            {
                if (useAllTime)
                {
                    break;
                }
                Debug.LogWarning("we failed to get a card for a weekend deal! This could mean we've been playing with a lot of uber cards since they can't be included. Using fallback behaviour...");
                useAllTime = true;
            }

            if (cardToAdd != null)
            {
                cards.Add(cardToAdd);
                currentWeekendDealCards.Add(cardToAdd.uniqueCardId);
            }
        }

        return cards;
    }

    public bool HasReceivedAnyCards()
    {
        return currentDeck.Count > 0;
    }

    /// <summary>
    /// Both setters update the DateTime and its long together, since PrepareForSave does not copy
    /// these two.
    /// </summary>
    public void SetLastShopRefreshTime(DateTime newTime)
    {
        lastShopRefresh = newTime;
        serialisedlastShopRefresh = newTime.ToBinary();
    }

    public void SetLastShopViewTime(DateTime newTime)
    {
        lastShopView = newTime;
        serialisedlastShopView = newTime.ToBinary();
    }

    /// <summary>
    /// Midnight at the start of the day after the last refresh, so a refresh at 15:40 on one day is
    /// due at 00:00 the next.
    /// </summary>
    public DateTime NextShopRefresh()
    {
        DateTime d = new DateTime(lastShopRefresh.Year, lastShopRefresh.Month, lastShopRefresh.Day);
        d = d.AddDays(1);
        return d;
    }

    /// <summary>
    /// Negative once the refresh time has passed.
    /// </summary>
    public TimeSpan TimeToNextShopRefresh()
    {
        DateTime next = NextShopRefresh();
        DateTime now = GM.inst.GetNowTime();

        TimeSpan diff = next - now;
        return diff;
    }

    /// <summary>
    /// With no recorded view, lastShopView is DateTime.MinValue and the result is very large.
    /// </summary>
    public double LastShopViewInHours()
    {
        DateTime now = GM.inst.GetNowTime();
        TimeSpan diff = now - lastShopView;
        return diff.TotalHours;
    }

    public CardFilter CurrentFilter
    {
        get { return (CardFilter)currentFilter; }
        set { currentFilter = (int)value; }
    }

    public int customDisplayMode;

    /// <summary>
    /// Matches on set id; returns null for a null set or a set not yet bought.
    /// </summary>
    public CardSetData GetSetData(CardSet set)
    {
        if (set == null)
        {
            return null;
        }

        return purchasedSets.Find(delegate (CardSetData p) { return p.id == set.setId; });
    }

    /// <summary>
    /// A negative amount takes coins away; the balance never drops below 0, and listeners are told
    /// of every call even when the value does not change.
    /// </summary>
    public void AddCoins(int amount)
    {
        coins = Mathf.Clamp(coins + amount, 0, MAX_COINS);
        if (LM.inst != null)
        {
            LM.inst.NotifyCoinsModified();
        }
    }

    /// <summary>
    /// The amount is taken away. The result is clamped at 0 and never goes below it.
    /// </summary>
    public void DeductCoins(int amount)
    {
        coins = Mathf.Clamp(coins - amount, 0, MAX_COINS);
        if (LM.inst != null)
        {
            LM.inst.NotifyCoinsModified();
        }
    }

    /// <summary>
    /// True strictly before the expiry time.
    /// </summary>
    public bool IsGemBonusActive()
    {
        return GM.inst.GetNowTime() < gemBonusExpires;
    }

    /// <summary>
    /// Gives the share of a ten-minute window that has passed: with 4 minutes left before expiry it
    /// returns (10 - 4) / 10 = 0.6, and it is 0 for 10 or more minutes left and 1 once expired.
    /// </summary>
    public float GetGemBonusTimeLeft()
    {
        return Mathf.Clamp(10f - (float)(gemBonusExpires - GM.inst.GetNowTime()).TotalMinutes, 0f, 10f) / 10f;
    }

    public float GetAutoBucketTimeLeft()
    {
        float maxTime = GM.inst.currentShopInventory.timerDigBotAd;
        float timeRemaining = (float)GetTimeRemainingOnDigBotAdPeriod().TotalMinutes;
        // Ten of 30 minutes left gives 20/30, about 0.67. A maxTime of 0 divides by zero.
        float ratioLeft = Mathf.Clamp(maxTime - timeRemaining, 0, maxTime) / maxTime;
        return ratioLeft;
    }

    /// <summary>
    /// Negative while the bonus is still active.
    /// </summary>
    public double MinsSinceLastGemBonus()
    {
        return (GM.inst.GetNowTime() - gemBonusExpires).TotalMinutes;
    }

    /// <summary>
    /// An ad type never watched returns new DateTime(), the earliest possible time, so its interval
    /// always counts as elapsed.
    /// </summary>
    public DateTime GetLastAdTime(AdTimerType t)
    {
        if (adTimers.ContainsKey((int)t))
        {
            return DateTime.FromBinary(adTimers[(int)t]);
        }
        else return new DateTime();
    }

    /// <summary>
    /// Besides the per-type time, each call also updates the shared last-ad time and lastAdRun
    /// through SetLastInterstitialData.
    /// </summary>
    public void SetLastAdTime(AdTimerType t, DateTime time)
    {
        if (adTimers.ContainsKey((int)t))
        {
            adTimers[(int)t] = time.ToBinary();
        }
        else
        {
            adTimers.Add((int)t, time.ToBinary());
        }
        SetLastInterstitialData(time);
    }

    public void SetLastInterstitialData(DateTime time)
    {
        Debug.Log("*** Loging Interstiaial data " + time + " " + NumRuns);
        LastGeneralAdView = time;
        lastAdRun = NumRuns;
    }

    /// <summary>
    /// Elapsed strictly after the last view plus the interval in minutes: with a view at 10:00 and
    /// a 30-minute interval, 10:30 exactly is still false.
    /// </summary>
    public bool IsAdTimeElapsed(AdTimerType t, DateTime now)
    {
        if (now > GetLastAdTime(t).AddMinutes(GetAdInterval(t)))
        {
            return true;
        }
        return false;
    }

    public TimeSpan GetTimeToNextAd(AdTimerType t, DateTime now)
    {
        TimeSpan ts = GetLastAdTime(t).AddMinutes(GetAdInterval(t)) - now;
        return ts;
    }

    /// <summary>
    /// Checks every ad type that has a recorded time.
    /// </summary>
    public bool HasAnyAdBeenWatchedInLastSeconds(int numSeconds, DateTime now)
    {
        foreach(KeyValuePair<int,long> kvp in adTimers)
        {
            if((now - GetLastAdTime((AdTimerType)kvp.Key)).TotalSeconds < numSeconds)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Intervals are in minutes; five come from the downloaded shop inventory and the rest are
    /// fixed. The weekend deal's 24 * 60 - 1 is 1439 minutes, and an unknown type logs an error and
    /// gives 0, so its ad counts as available at once.
    /// </summary>
    public int GetAdInterval(AdTimerType t)
    {
        switch (t)
        {
            case AdTimerType.EndGameBanner:
                return GM.inst.currentShopInventory.timerEGB;
            case AdTimerType.MediumCardPack:
                return GM.inst.currentShopInventory.timerMCP;
            case AdTimerType.DoubleGems:
                return GM.inst.currentShopInventory.timerDBLG;
            case AdTimerType.CardRecharge:
                return GM.inst.currentShopInventory.timerRecharge;
            case AdTimerType.AutoDigbots:
                return GM.inst.currentShopInventory.timerDigBotAd;
            case AdTimerType.WeekendDeal:
                return 24 * 60 - 1;
            case AdTimerType.TimedDblGems:
                return 0;
            case AdTimerType.SpinWheel:
                return 30;
            default:
                Debug.LogError("Didn't find an ad timer for type: " + t);
                return 0;
        }
    }

    /// <summary>
    /// Creates and stores empty data the first time a mission type is requested, so the result is
    /// never null.
    /// </summary>
    public MissionData GetMissionData(MissionType t)
    {
        if (missionData.ContainsKey((int)t) == false)
        {
            missionData.Add((int)t, new MissionData());
        }

        return missionData[(int)t];
    }

    public StatScreen_StatContainer GenerateStats()
    {
        StatScreen_StatContainer s = new StatScreen_StatContainer()
        {
            killReasons = killReasons,
            killedByDiggers = killedByDiggers,
            enemiesKilled = enemiesKilled,
            miscellaneousEvents = miscellaneousEvents,
            tilesDrilled = tilesDrilled,
            tilesExploded = tilesExploded,
            cashStat = cashStat,
            depthStat = depthStat,
            timeStat = timeStat
        };
        return s;
    }

    /// <summary>
    /// Owning autoBots allows auto-emptying at any time; otherwise only before the end of the
    /// ad-granted period.
    /// </summary>
    public bool CanAutoEmptyBucket(DateTime forTime)
    {
        //can always auto empty if you own the pack
        if (autoBots)
        {
            return true;
        }

        //can auto empty for a limited time
        return forTime < digBotAdPeriod;
    }

    /// <summary>
    /// If the period has ended it restarts from now, otherwise the minutes stack on what is left: 5
    /// minutes left plus 30 gives 35. The long mirror is updated in the same call.
    /// </summary>
    public void SetDigBotAdPeriod(int minutes)
    {
        if (digBotAdPeriod < GM.inst.GetNowTime())
        {
            digBotAdPeriod = GM.inst.GetNowTime();
        }
        digBotAdPeriod = digBotAdPeriod.AddMinutes(minutes);
        serialisedDigBotAdPeriod = digBotAdPeriod.ToBinary();
    }

    public TimeSpan GetTimeRemainingOnDigBotAdPeriod()
    {
        return digBotAdPeriod - GM.inst.GetNowTime();
    }

    public void LogShopEvent(ShopEvent e)
    {
        shopEvents.Add((int)e, 1);
    }

    /// <summary>
    /// Tokens collected during a run become created tokens, which SpendToken uses only when premium
    /// tokens cannot cover a spend.
    /// </summary>
    public void AwardSubTokens(int count)
    {
        miscellaneousEvents.Add((int)MiscellaneousEvent.TokensCollectedInGame, count);
        createdTokens += count;
    }

    public int nextHighQualitySpin = 2;
}

/// <summary>
/// Running statistics for integer values such as depth and cash from each run.
/// </summary>
public class MinMaxAvgIntContainer
{
    public int total;
    public int min;
    public int max;
    public int count;

    /// <summary>
    /// A min of 0 counts as unset, so the next value replaces it: logging 5, 3 and 8 gives min 3,
    /// max 8, total 16 and count 3. Max starts at 0, so negative values never raise it.
    /// </summary>
    public void LogStat(int stat)
    {
        total += stat;
        if (min > stat || min == 0)
        {
            min = stat;
        }
        if (max < stat)
        {
            max = stat;
        }
        count++;
    }

    /// <summary>
    /// Returns 0 when nothing has been logged or the total is 0; for the 5, 3, 8 example it returns
    /// 16 / 3, about 5.33.
    /// </summary>
    public float GetAverage()
    {
        if (total == 0 || count == 0)
        {
            return 0;
        }
        else
        {
            return (float)total / count;
        }
    }
}

/// <summary>
/// The float form of the container above, used for run times.
/// </summary>
public class MinMaxAvgFloatContainer
{
    public float total;
    public float min;
    public float max;
    public int count;

    /// <summary>
    /// Follows the same rules as the integer version: a min of 0 is replaced by the next value, and
    /// max only rises above 0.
    /// </summary>
    public void LogStat(float stat)
    {
        total += stat;
        if (min > stat || min == 0)
        {
            min = stat;
        }
        if (max < stat)
        {
            max = stat;
        }
        count++;
    }

    public float GetAverage()
    {
        if (total == 0 || count == 0)
        {
            return 0;
        }
        else
        {
            return total / count;
        }
    }
}
