/*
 * Checks DataManager against the preferences file that SceneTest points PlayerPrefs at. It covers
 * first-run defaults, values that outlive a restart, score bookkeeping, and buying and equipping
 * by item type, where type 0 is the background and type 1 the crossbow.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Xunit;

public class DataManagerTests : SceneTest
{
    private static DataManager StartDataManager()
    {
        return new GameObject("DataManager").AddComponent<DataManager>();
    }

    [Fact]
    public void FirstRunWritesDefaultsAndARestartKeepsProgress()
    {
        DataManager data = StartDataManager();
        Assert.Equal(0, data.getGameMode());
        Assert.Equal(1, data.GetMusicVolume());
        Assert.Equal(1, data.GetSfxVolume());
        Assert.Equal("Background1", data.getSetupBackground());
        Assert.Equal("CDefault", data.getSetupCrossbow());
        Assert.True(data.isItemPurchased("CDefault"));
        Assert.False(data.isItemPurchased("Background2"));
        // Expects the first run to store "CWarMachine" under the lowercase hex MD5 of its UTF-8
        // name, so the plain name is not the key.
        string warMachineKey = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes("CWarMachine"))).ToLowerInvariant();
        Assert.True(PlayerPrefs.HasKey(warMachineKey));

        data.setGameToTimeChallenge();
        data.SetSfxVolume(0);
        data.buyItem("Background2");
        // Clearing the host drops every object but not the preferences file, which SceneTest
        // deletes only in its constructor and Dispose; the fresh DataManager must read the mode,
        // volume and purchase back from it.
        Host.Clear();
        data = StartDataManager();

        Assert.Equal(1, data.getGameMode());
        Assert.Equal(0, data.GetSfxVolume());
        Assert.True(data.GetItemStatus("Background2"));
    }

    [Fact]
    public void HighScoreKeepsTheGreaterAndFruitSlicedAddsUp()
    {
        DataManager data = StartDataManager();
        // Saving 5 then 3 leaves 5, then 7 replaces it, so only a greater score is kept;
        // SetFruitSliced instead adds, 4 + 3 = 7.
        data.setHighscore("HSEndless", 5);
        data.setHighscore("HSEndless", 3);
        Assert.Equal(5, data.getHighScore("HSEndless"));
        data.setHighscore("HSEndless", 7);
        Assert.Equal(7, data.getHighScore("HSEndless"));

        data.SetFruitSliced(4);
        data.SetFruitSliced(3);
        Assert.Equal(7, data.GetFruitSliced());
    }

    [Fact]
    public void BoughtItemsEquipByTypeAndOtherTypesChangeNothing()
    {
        DataManager data = StartDataManager();
        data.buyItem("Background8");
        data.EquipItem(0, "Background8");
        data.buyItem("CWarMachine");
        data.EquipItem(1, "CWarMachine");
        Assert.True(data.isItemPurchased("Background8"));
        Assert.True(data.isItemEquipped("Background8"));
        Assert.Equal("Background8", data.getSetupBackground());
        Assert.Equal("CWarMachine", data.getSetupCrossbow());
        Assert.False(data.isItemEquipped("CDefault"));

        // Type 2 matches neither slot, so equipping with it leaves both setups as they were.
        data.EquipItem(2, "Background2");
        Assert.Equal("Background8", data.getSetupBackground());
        Assert.Equal("CWarMachine", data.getSetupCrossbow());
    }
}
