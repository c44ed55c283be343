/*
 * Clicks the example's shop item buttons as the host would and checks each item's panel, text and
 * brightness. An equipped item hides its panel and shows at full white, while an item for sale
 * shows its price dimmed or "Not Connected". A click buys only after Dreamcoin has answered that
 * the payment went through, and a click on a bought item equips it.
 */
using Syrolor.Service;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The example's shop items, clicked as the host would.
public class ShopTests : SceneTest
{
    private static readonly Color White = new Color(1, 1, 1, 1);

    private static Item Item(string name) { return GameObject.Find(name).GetComponent<Item>(); }
    private static Color Brightness(string name) { return GameObject.Find(name).GetComponent<Button>().colors.normalColor; }
    private static void Click(string name) { GameObject.Find(name).GetComponent<Button>().onClick.Invoke(); }

    [Fact]
    public void ItemsShowEquippedOrTheirPriceOrNotConnected()
    {
        new FruitScene(false);
        Assert.False(Item("CDefault").panel.activeSelf);
        Assert.Equal(White, Brightness("CDefault"));
        Assert.True(Item("CDarkKnight").panel.activeSelf);
        Assert.NotEqual(White, Brightness("CDarkKnight"));
        // A price is shown in size 40 and the not-connected message in size 18.
        Assert.Equal("300", Item("CDarkKnight").textPanel.text);
        Assert.Equal(40, Item("CDarkKnight").textPanel.fontSize);
        Assert.Equal("Not Connected", Item("CGreenBow").textPanel.text);
        Assert.Equal(18, Item("CGreenBow").textPanel.fontSize);
    }

    [Fact]
    public void AClickBuysOnlyWhenPaidThenEquipsAndChangesTheBackground()
    {
        FruitScene scene = new FruitScene(false);
        Host.Step(Host.FrameTime);
        Click("Background2");
        Assert.False(scene.dataManager.isItemPurchased("Background2"));
        Assert.Equal("150", Item("Background2").textPanel.text);

        // Once Dreamcoin reports the payment, the same click buys the item and its text turns to
        // Equip.
        GameObject.Find("MainMenu").GetComponent<Dreamcoin>().AnswerPaid(true);
        Click("Background2");
        Assert.True(scene.dataManager.isItemPurchased("Background2"));
        Assert.Equal("Equip", Item("Background2").textPanel.text);

        // A third click equips it: its panel hides, the old background's panel returns dimmed, and
        // the scene's background sprite changes.
        Click("Background2");
        Assert.False(Item("Background2").panel.activeSelf);
        Assert.True(Item("Background1").panel.activeSelf);
        Assert.NotEqual(White, Brightness("Background1"));
        Assert.Equal("Background2", GameObject.Find("Background").GetComponent<SpriteRenderer>().sprite.name);
    }
}
