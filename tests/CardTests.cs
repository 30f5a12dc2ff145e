using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class CardTests
{
	const string Returning = "{\"numRuns\":3,\"seenForceShowGiftTutorial\":true,";

	static int NewCards(string log)
	{
		return Regex.Matches(log, "is a new card!").Count;
	}

	static Vector2 Pos(RectTransform r)
	{
		return new Vector2(Mathf.Round(r.anchoredPosition.x), Mathf.Round(r.anchoredPosition.y));
	}

	[Fact]
	public void FreeGiftShowsACardPerTapThenTheCoinsAndSavesCardsCoinsAndTheNextGiftTime()
	{
		TestGame.Start();
		Assert.Equal(1, NewCards(TestGame.Run("click Panel_PreGame.OnClickedGift", "wait 1")));
		Assert.Equal(1, NewCards(TestGame.Run("tap", "wait 1")));
		Assert.Equal(1, NewCards(TestGame.Run("tap", "wait 1")));
		Assert.Contains("coinsText/targetLabel \"+25 coins\"", TestGame.Run("tap", "wait 5", "screen"));

		string save = TestGame.SaveFile();
		Assert.Contains("\"coins\":25", save);
		Assert.Equal(3, Regex.Matches(save, "\"uniqueId\"").Count);
		Assert.InRange(TestGame.Save.nextGiftTime, DateTime.Now.AddMinutes(239), DateTime.Now.AddMinutes(240));
		Assert.Contains("\"serialisedGiftTime\":" + TestGame.Save.nextGiftTime.ToBinary(), save);

		TestGame.Run("tap", "wait 1");
		string log = TestGame.Run("click Panel_PreGame.OnClickedGift", "wait 1");
		Assert.Contains("There is currently no gift available", log);
		Assert.Equal(0, NewCards(log));
		Assert.False(Panel_GiftPackAward.inst.selected);
	}

	[Fact]
	public void ClickedCardGoesIntoAFreeSlotFirstAsTheForcedPickThenComesOutAndTheLoadoutIsSaved()
	{
		TestGame.Start(Returning + "\"currentDeck\":[{\"uniqueId\":3,\"timeRemaining\":300}]}");
		string screen = TestGame.Run("click Panel_PreGame.OnClickedCards", "wait 1", "screen");
		Assert.Contains("cardSlotRoot/cardPrefab(Clone)/root/mainCanvas/cardUsesText \"5m\"", screen);
		Assert.True(Panel_CardInventory.inst.cardSlotRoot.GetChild(0).GetComponent<UICardSlot>().cardMystery.activeSelf);
		Assert.True(Panel_CardInventory.inst.fingerSwipeAnim.activeSelf);

		Assert.Contains("SFX UI_FORCE_PICK_CARD", TestGame.Run("click UICardSlot#5.OnClicked", "wait 1"));
		Assert.Contains("\"currentLoadout\":[3,-1,-1]", TestGame.SaveFile());
		Assert.Contains("\"seenCardLoadoutTutorial\":true", TestGame.SaveFile());
		Assert.False(Panel_CardInventory.inst.fingerSwipeAnim.activeSelf);
		Assert.Contains("UICardSlotManager/canvas/slots0/root/mainCanvas/cardNameText/targetLabel \"Bubble Shield\"", TestGame.Run("screen"));

		Assert.Contains("SFX UI_UNEQUIP_CARD", TestGame.Run("click UICardSlot#5.OnClicked", "wait 1"));
		Assert.Contains("\"currentLoadout\":[-1,-1,-1]", TestGame.SaveFile());
	}

	[Fact]
	public void SetEquipsIntoTheLoadoutAndRestockTakesCoinsRecordsTheSetAndOpensItsGift()
	{
		TestGame.Start(Returning + "\"coins\":300,\"purchasedSets\":[{\"id\":1,\"timesPurchased\":1},{\"id\":2,\"timesPurchased\":1}],\"currentDeck\":["
			+ "{\"uniqueId\":1,\"timeRemaining\":60},{\"uniqueId\":2},{\"uniqueId\":10,\"timeRemaining\":60},"
			+ "{\"uniqueId\":5,\"timeRemaining\":60},{\"uniqueId\":6,\"timeRemaining\":60},{\"uniqueId\":9,\"timeRemaining\":60}]}");
		TestGame.Run("click Panel_CardSets.FocusOnThis", "wait 1", "click UICardSet#1.OnClicked_EquipSet");
		Assert.Equal(new[] { 5, 6, 9 }, TestGame.Save.currentLoadout);

		string log = TestGame.Run("click UICardSet#0.OnClicked_Restock", "wait 1", "tap", "wait 1", "tap", "wait 1", "tap", "wait 2", "tap", "wait 1", "screen");
		Assert.Contains("headingText/targetLabel \"Card Pack\"", log);
		Assert.Contains("messageText/targetLabel \"Equip this card set now?\"", log);
		string save = TestGame.SaveFile();
		Assert.Contains("\"coins\":50", save);
		Assert.Contains("{\"id\":1,\"timesPurchased\":2}", save);
		Assert.Contains("{\"uniqueId\":2,\"timeRemaining\":600.0", save);

		TestGame.Run("click Panel_ConfirmPrompt.OnClicked_Ok", "wait 1", "click Panel_CardSets.ForceGoBack", "wait 1");
		Assert.Contains("\"currentLoadout\":[1,2,10]", TestGame.SaveFile());
	}

	[Fact]
	public void GiftIntoOwnedCardsAddsTheirTimeMarksOnlyUsedOnesUpdatedAndTheDoublerDoublesCardsNotCoins()
	{
		TestGame.Start(Returning + "\"hasTimeDoubler\":true,\"currentDeck\":[{\"uniqueId\":1,\"timeRemaining\":50,\"uses\":2},{\"uniqueId\":3,\"timeRemaining\":50}]}");
		GiftPack pack = new GiftPack { overrideDuration = 100, bonusCoins = 5 };
		pack.cards.AddRange(new[] { CardM.inst.GetCard(1), CardM.inst.GetCard(3), CardM.inst.GetCard(5) });
		Panel_GiftPackAward.inst.OpenGift(pack);
		TestGame.Run("wait 1", "tap", "wait 1", "tap", "wait 1", "tap", "wait 6");

		SaveData save = TestGame.Save;
		Assert.Equal(new[] { 1, 3, 5 }, save.currentDeck.Select(d => d.uniqueId));
		Assert.Equal(new[] { 250f, 250f, 200f }, save.currentDeck.Select(d => d.timeRemaining));
		Assert.Equal(new[] { true, false, false }, save.currentDeck.Select(d => d.updated));
		Assert.Equal(5, save.coins);
	}

	[Fact]
	public void CardTimeLabelsShowHoursWholeMinutesTensOfMinutesMinutesAndSecondsOrSeconds()
	{
		TestGame.Start(Returning + "\"currentDeck\":[{\"uniqueId\":1,\"timeRemaining\":3700},{\"uniqueId\":2,\"timeRemaining\":120},"
			+ "{\"uniqueId\":3,\"timeRemaining\":630},{\"uniqueId\":4,\"timeRemaining\":95},{\"uniqueId\":5,\"timeRemaining\":40},{\"uniqueId\":6}]}");
		TestGame.Run("click Panel_PreGame.OnClickedCards", "wait 1");

		Transform root = Panel_CardInventory.inst.cardSlotRoot;
		// 3700 s is 1 h 1 m 40 s and shows +1h, and 630 s shows +10m, but 120 s is whole minutes
		// and shows 2m; card 6, with no time, shows 0s.
		Assert.Equal(new[] { "+1h", "2m", "+10m", "1m35s", "40s", "0s" }, Enumerable.Range(0, 6).Select(i => root.GetChild(i).GetComponent<UICardSlot>().cardUsesText.text));
	}

	[Fact]
	public void RestockIsOfferedOnlyWhenADepletedCardComesBeforeAnyMissingOne()
	{
		// Going by the loadouts the other tests expect, set one holds cards 1, 2 and 10 and set
		// two holds 5, 6 and 9. Here the first set lacks card 1 before depleted card 2, so it
		// offers no restock, while the second has depleted card 5 before missing card 6, so it
		// does.
		TestGame.Start(Returning + "\"purchasedSets\":[{\"id\":1},{\"id\":2}],\"currentDeck\":["
			+ "{\"uniqueId\":2},{\"uniqueId\":10,\"timeRemaining\":60},{\"uniqueId\":5},{\"uniqueId\":9,\"timeRemaining\":60}]}");
		TestGame.Run("click Panel_CardSets.FocusOnThis", "wait 1");
		UICardSet first = Panel_CardSets.inst.content.GetChild(0).GetComponent<UICardSet>();
		UICardSet second = Panel_CardSets.inst.content.GetChild(1).GetComponent<UICardSet>();
		Assert.False(first.restockButton.gameObject.activeSelf);
		Assert.True(second.restockButton.gameObject.activeSelf);

		TestGame.Save.currentDeck.Add(new CardData { uniqueId = 1, timeRemaining = 60 });
		TestGame.Save.GetCardData(2).timeRemaining = 60;
		TestGame.Save.currentLoadout = new System.Collections.Generic.List<int> { 1, 2, 10 };
		first.Refresh();
		Assert.False(first.restockButton.gameObject.activeSelf);
		Assert.False(first.equipButton.gameObject.activeSelf);
	}

	[Fact]
	public void RevealedGiftCardsLieLowerUnderFourThenInRowsOfThreeUprightAndSixSideways()
	{
		TestGame.Start(Returning + "\"coins\":0}", 1);
		GiftPack pack = new GiftPack();
		pack.cards.AddRange(CardM.inst.cards.GetRange(0, 5));
		Panel_GiftPackAward.inst.OpenGift(pack);
		RectTransform[] rects = Panel_GiftPackAward.inst.cardPosRects;

		// With three cards shown they sit at y = -150, 120 apart; from the fourth card on, the
		// rows rise to -100 and the fourth card opens a row 190 lower.
		TestGame.Run("wait 1", "tap", "wait 1", "tap", "wait 1", "tap", "wait 1");
		Assert.Equal(new[] { new Vector2(-120, -150), new Vector2(0, -150), new Vector2(120, -150) }, rects.Take(3).Select(Pos));
		TestGame.Run("tap", "wait 1", "tap", "wait 1");
		Assert.Equal(new[] { new Vector2(-120, -100), new Vector2(0, -100), new Vector2(120, -100), new Vector2(-120, -290), new Vector2(0, -290) }, rects.Take(5).Select(Pos));

		// Screen size is static, so the finally restores the portrait default the other tests
		// expect; sideways, all five cards share the row at -100.
		Screen.SetResolution(1920, 1080, false);
		try
		{
			TestGame.Run("wait 1");
			Assert.Equal(new[] { new Vector2(-240, -100), new Vector2(-120, -100), new Vector2(0, -100), new Vector2(120, -100), new Vector2(240, -100) }, rects.Take(5).Select(Pos));
		}
		finally
		{
			Screen.SetResolution(1080, 1920, false);
		}
	}
}
