/*
 * Drives start-up, the store windows, map buying and the achievements screen through named clicks
 * and keys, then checks labels, scene objects and saved data. Game.Label reads a label's text, and
 * Game.Find returns null once an object is gone, so opening and closing windows is checked by
 * presence. Restart reloads the save, showing which purchases and choices were kept.
 */
using UnityEngine;
using Xunit;

/// <summary>Start-up, the store and its windows, the achievements screen.</summary>
public class StoreJobs
{
    const string Played = "first_in_game 0";

    [Fact]
    public void StartsToTheMainMenuWithSavedData()
    {
        // Seeds car 2 and map 1 as owned and current, so start-up must load both instead of the
        // defaults.
        using var g = new Game(Played, "gold_amounts 1234", "current_car 2", "car_lock_2 0", "current_map 1", "map_lock1 0");
        string s = g.Screen();
        // Screen returns a text summary of the scene; level 0 is the menu scene.
        Assert.Contains("level 0 state UI", s);
        Assert.Contains("gold 1234", s);
        Assert.NotNull(Game.Find("btPlay"));
        Assert.Null(Game.Find("UIPlaying"));
        Assert.StartsWith("car3", Game.Car.name);
        Assert.StartsWith("Map1", Game.Ctrl.roadCtrl.roadObjects[0].name);
        // car_lock_2 0 unlocks car 2, so cars 0 and 2 are open.
        Assert.Equal(new[] { false, true, false, true, true, true, true }, GameData.carLocks);
    }

    [Fact]
    public void StoreBrowsesBuysAndSelectsCars()
    {
        // Exactly the price of the second car.
        using var g = new Game(Played, "gold_amounts 3000");
        g.Run("click btStore");
        Assert.Equal("Ting Bee", Game.Label("carName"));
        Assert.Equal("SELECT", Game.Label("btPlay_Select_BuyLabel"));
        // The first car has no previous car, so the back button is disabled.
        Assert.False(Game.Find("btLastCar").GetComponent<UIButton>().isEnabled);
        g.Run("click btNextCar");
        Assert.Equal("Blue Bird", Game.Label("carName"));
        Assert.Equal("BUY", Game.Label("btPlay_Select_BuyLabel"));
        Assert.Equal("3000", Game.Label("carPriceText"));
        Assert.StartsWith("CarShow02", Game.Store.CarParent.GetChild(0).name);
        // The show holds only the car on display.
        Assert.Equal(1, Game.Store.CarParent.childCount);
        g.Run("click btPlay_Select_Buy");
        Assert.False(GameData.carLocks[1]);
        Assert.Equal("SELECT", Game.Label("btPlay_Select_BuyLabel"));
        // 3000 - 3000, then the "Buy a car" bonus of 500.
        Assert.Equal("500", Game.Label("coinsNum"));
        g.Run("click btPlay_Select_Buy");
        Assert.Equal(1, GameData.currentCar);
        Assert.True(Game.Store.carSelectFlag.enabled);
        // 500 plus the 100 bonus for switching car.
        Assert.Equal(600, GameData.goldAmounts); // "Switch car" bonus 100
        g.Run("click btBack");
        Assert.NotNull(Game.Find("btPlay"));
        // The bought car and the choice of it both survive a reload.
        g.Restart();
        Assert.StartsWith("car2", Game.Car.name);
        Assert.Equal(600, GameData.goldAmounts);
        Assert.False(GameData.carLocks[1]);
    }

    [Fact]
    public void StoreBuysItemsThatTheRaceThenHolds()
    {
        // Three fog clears cost 1500.
        using var g = new Game(Played, "achivments_0 1", "gold_amounts 1500");
        g.Run("click btStore", "click btItems");
        Assert.Equal("Clear up one fog.\n[SINGLE USE]", Game.Label("itemsDescribe0"));
        g.Run("click btBuyFog", "click btBuyFog");
        Assert.Equal("2", Game.Label("itemsCount0"));
        // Each fog clear costs 500: 1500 - 2 × 500.
        Assert.Equal("500", Game.Label("coinsNum"));
        Assert.Equal(2, Game.Props.getPropAmounts(GameProp.Type.DriveFog));
        g.Run("click btCars", "click btBack");
        // Leaving the store through its buttons kept both fog clears.
        g.Restart();
        Assert.Equal(2, GameData.ownedItems[0]);
        // The input ends while the store is open: the app is left, and the purchase is kept.
        g.Host.RunInput(new System.IO.StringReader("click btStore\nclick btItems\nclick btBuyFog"));
        g.Restart();
        Assert.Equal(3, GameData.ownedItems[0]);
        // The third fog clear spent the last 500 coins.
        Assert.Equal(0, GameData.goldAmounts);
        Assert.Contains("statistics_4\tint\t500", g.Saved);
        g.Race(true);
        // The race HUD shows the bought fog clears.
        Assert.Equal("3", Game.Label("driveFogCount"));
        Assert.Equal("0", Game.Label("hideCount"));
    }

    [Fact]
    public void StoreBuysMapsAndPlaysThroughTheTransitIntoARace()
    {
        using var g = new Game(Played, "gold_amounts 10000");
        g.Run("click btPlay");
        // In play mode the car button reads NEXT and leads to the maps.
        Assert.Equal("NEXT", Game.Label("btPlay_Select_BuyLabel"));
        g.Run("click btPlay_Select_Buy");
        Assert.Equal("Ⅰ", Game.Label("MapIndex"));
        Assert.Null(Game.Find("MapLock"));
        g.Run("click btMapLeft");
        // Left from the first map wraps round to the last.
        Assert.Equal("Ⅵ", Game.Label("MapIndex"));
        Assert.Equal("50000", Game.Label("MapPrice"));
        g.Run("click btMapRight", "click btMapRight");
        Assert.Equal("Ⅱ", Game.Label("MapIndex"));
        Assert.Equal("BUY", Game.Label("btMapPlayLabel"));
        g.Run("click btMapPlay");
        Assert.Equal("PLAY", Game.Label("btMapPlayLabel"));
        // Map II cost all 10000 coins.
        Assert.Equal(0, GameData.goldAmounts);
        Assert.Null(Game.Find("MapLock"));
        g.Run("click btMapPlay");
        // PLAY loads scene 2 first and hides the Android feature view.
        Assert.Equal(2, Application.loadedLevel);
        Assert.True(Android.AndroidPlatform.isFeatureViewHidden);
        g.Frames(2);
        // Two frames later the race scene, 1, is loaded, in the Prepare state with a countdown of
        // 3.
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal(GameState.State.Prepare, GameState.state);
        Assert.StartsWith("Map1", Game.Ctrl.roadCtrl.roadObjects[0].name);
        Assert.Equal("3", Game.Label("readyGoCount"));
        g.Restart();
        Assert.Equal(1, GameData.currentMap);
        Assert.False(GameData.mapLocks[1]);
    }

    [Fact]
    public void MoreCoinsWindowOpensOverTheStoreAndClosesBack()
    {
        using var g = new Game(Played);
        g.Run("click btStore", "click btMoreCoins");
        Assert.NotNull(Game.Find("windowMoreCoins"));
        g.Run("click btExitMoreCoins");
        Assert.Null(Game.Find("windowMoreCoins"));
        Assert.NotNull(Game.Find("windowCars"));
        // Escape closes the window just as the exit button does, and returns to the items window
        // it opened over.
        g.Run("click btItems", "click btMoreCoins", "key Escape");
        Assert.Null(Game.Find("windowMoreCoins"));
        Assert.NotNull(Game.Find("windowItems_Select"));
        g.Run("click btCars");
        // Not enough coins for a car: the hint offers more coins, and Back returns to the cars.
        g.Run("click btNextCar", "click btPlay_Select_Buy");
        Assert.NotNull(Game.Find("dialogHintBuy"));
        // Yes closes the hint and opens the more coins window.
        g.Run("click btYes");
        Assert.Null(Game.Find("dialogHintBuy"));
        Assert.NotNull(Game.Find("windowMoreCoins"));
        g.Run("click btBack");
        Assert.Null(Game.Find("windowMoreCoins"));
        // Back returns to the car that could not be bought.
        Assert.Equal("Blue Bird", Game.Label("carName"));
    }

    [Fact]
    public void AchievementsScreenShowsDoneAndProgress()
    {
        // Achievement 1 is done and 12345 is on the first statistic.
        using var g = new Game(Played, "achivments_1 1", "statistics_0 12345");
        g.Run("click btAchievements");
        UIAchievements screen = Game.Ctrl.uiCtrl.uiMainMenu.uiAchievements;
        // The grid has one row for each achievement.
        Assert.Equal(AchievementsSystem.achievementsContents.Length, screen.grid.transform.childCount);
        UIAchievementsItem bought = screen.listItems[1], far = screen.listItems[4];
        Assert.Equal("Buy a car", bought.Name.text);
        Assert.True(bought.background_Success.activeSelf);
        Assert.Equal(Color.gray, bought.Name.color);
        // 12345 shows as 12 of 50: whole thousands only.
        Assert.Equal("Drive 50 km (12/50)", far.Name.text);
        Assert.Equal("1000", far.Bonus.text);
        Assert.True(far.background_UnSuccess.activeSelf);
        Assert.Equal("Finish a race (0/1)", screen.listItems[0].Name.text);
        g.Run("click btBack");
        Assert.NotNull(Game.Find("btPlay"));
        // Escape also leaves the screen.
        g.Run("click btAchievements", "key Escape");
        Assert.NotNull(Game.Find("btPlay"));
        Assert.Null(Game.Find("UIAchievements"));
    }
}
