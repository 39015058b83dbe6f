using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 5 and 6: the hotbar, dropping and picking up.
public class HotbarTests
{
    [Fact]
    public void SlotUIFollowsTheSelectionAndShowsTheItems()
    {
        Play.Game("press Alpha4");

        Assert.Equal(Color.green, Play.Find<Image>("SlotUI 4").color);
        Assert.Equal(Color.white, Play.Find<Image>("SlotUI 1").color);
        for (int slot = 1; slot <= 9; slot++)
            Assert.Equal(Play.Slot(slot).GetName(), Play.Find<TMP_Text>("SlotUI " + slot).text);

        // a second canvas starting leaves the first one's managers in charge
        var inventory = InventoryManager.instance;
        var slotsUI = InventoryUIManager.instance;
        var toolInfo = ToolInfoUIManager.instance;
        Object.Instantiate(GameObject.Find("MainCanvas"));
        Play.Run("wait 0.1");

        Assert.Same(inventory, InventoryManager.instance);
        Assert.Same(slotsUI, InventoryUIManager.instance);
        Assert.Same(toolInfo, ToolInfoUIManager.instance);
    }

    static void AssertSelected(int slot)
    {
        Assert.Same(Play.Slot(slot), InventoryManager.instance.GetSelectionItem());
        Assert.Equal(GameObject.Find("Slot " + slot).transform.position, GameObject.Find("SlotMarker").transform.position);
    }

    [Fact]
    public void KeysAndTheWheelSelectWrappingAround()
    {
        Play.Game("scroll up");
        AssertSelected(9);
        Play.Run("scroll down");
        AssertSelected(1);
        Play.Run("press Alpha9", "scroll down");
        AssertSelected(1);
        Play.Run("press Alpha5", "scroll down");
        AssertSelected(6);
    }

    [Fact]
    public void UsingTheLastOneEmptiesTheSlotThenNoneIsLeft()
    {
        Play.Game("press Alpha2", "press G", "wait 0.1");

        Assert.Equal("", Play.Slot(2).GetName());
        Assert.Equal("", Play.Find<TMP_Text>("Slot 2").text);
        Assert.Contains("Used Consumable WateringCan", Play.Log);
        Assert.DoesNotContain("None Left", Play.Log);

        Play.Run("press G");

        Assert.Contains("Cannot Use Consumable, None Left!", Play.Log);
    }

    [Fact]
    public void DroppedItemIsShownAndPickedBackOntoItsStack()
    {
        Play.Game("press Alpha2", "press G", "press Alpha3", "press X", "wait 0.1");

        Assert.Equal(19, Play.Slot(3).GetQuantity());
        Assert.Equal("Seed[1X]", Play.Find<TMP_Text>("WorldDropItemLabel").text);

        Play.Run("press F", "wait 0.1");

        // onto its stack, though the emptied slot 2 comes first
        Assert.Equal(20, Play.Slot(3).GetQuantity());
        Assert.Equal("", Play.Slot(2).GetName());
        Assert.Null(GameObject.Find("WorldDropItem(Clone)"));
    }

    [Fact]
    public void CrateGivesItsItemAndStaysAndAFullHotbarDropsIt()
    {
        Play.Game("goto PotatoCrate", "press F", "wait 0.1");
        var dropped = Play.Find<InteractBlock>("WorldDropItem(Clone)");
        Assert.Equal("Potato", dropped.TheStoredItem.GetName());

        Play.Run("press Alpha6", "press G", "press F", "wait 0.1");

        Assert.Equal("Potato", Play.Slot(6).GetName());
        Assert.Equal(2, Play.Slot(6).GetQuantity());
        Assert.False(dropped);
        Assert.NotNull(GameObject.Find("PotatoCrate"));
    }
}
