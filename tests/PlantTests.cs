using System.Linq;
using TMPro;
using Xunit;

// Jobs 8 to 10: grow, dry and package Space Weed.
public class PlantTests
{
    [Fact]
    public void GrowCycleHarvestsSpaceWeedAndResetsThePot()
    {
        // Every input goes in, then 2 seconds pass; the harvest comes after 2 + 3 = 5 seconds in
        // all.
        Play.Game("goto Pot", "press Alpha1", "press E", "press Alpha5", "press E", "press Alpha4", "press E",
            "press Alpha3", "press E", "press Alpha2", "press E", "wait 2");
        Assert.Equal("Growing at full rate", Play.Find<TMP_Text>("ToolState").text);

        Play.Run("wait 3", "press Alpha6", "press E");

        // The harvest adds 3 to 6 to the 20 already in slot 9, giving 23 to 26.
        Assert.InRange(Play.Slot(9).GetQuantity(), 20 + 3, 20 + 6);
        var pot = Play.Find<GrowPotControler>("Pot");
        Assert.False(pot.isGrown);
        Assert.False(pot.hasGrowMedium);
    }

    [Fact]
    public void PotRefusesWhatItCannotTakeAndIgnoresEOnceLookedAway()
    {
        Play.Game("goto Pot", "press Alpha3", "press E", "press Alpha2", "press E", "press Alpha4", "press E");

        var pot = Play.Find<GrowPotControler>("Pot");
        Assert.False(pot.hasSeed);
        Assert.False(pot.isWatered);
        Assert.False(pot.hasLight);
        // A refusal uses nothing up, so slot 4 still holds 20.
        Assert.Equal(20, Play.Slot(4).GetQuantity());
        Assert.Contains("Can't add seed, no grow medium", Play.Log);
        Assert.Contains("Cant water, plant pot has no grow medium", Play.Log);

        // E acts only on what is looked at: the medium held while facing the rack never reaches
        // the pot.
        Play.Run("press Alpha1", "goto DryingRack", "press E");

        Assert.False(pot.hasGrowMedium);
    }

    [Fact]
    public void DryingRackTurnsSpaceWeedIntoDriedSpaceWeed()
    {
        Play.Game("goto DryingRack", "press Alpha9", "press E", "wait 5", "press E");

        Assert.Equal("Dried Space Weed", Play.Slot(9).GetName());
        Assert.Equal(20, Play.Slot(9).GetQuantity());

        // the next batch dries from the start, not on from where the last one was taken
        Play.Run("press Alpha2", "press G");
        InventoryManager.instance.PickUpItem(new InventoryItem("Space Weed", 20));
        Play.Run("wait 0.1", "press E", "wait 3");

        // The second batch is not dry 3 seconds in, though the first dried in 5.
        Assert.False(Play.Find<BasicDryingRackControls>("DryingRack").isFullyDry);

        Play.Run("wait 2", "press E");

        // Both dried batches stack in slot 9: 20 + 20 = 40.
        Assert.Equal(40, Play.Slot(9).GetQuantity());
    }

    [Fact]
    public void DryingRackSpoilsABatchLeftFullyDry()
    {
        // After 11 seconds the batch has sat fully dry too long, so it is lost and slot 9 is
        // empty.
        Play.Game("goto DryingRack", "press Alpha9", "press E", "wait 11", "press E");

        Assert.False(Play.Find<BasicDryingRackControls>("DryingRack").hasProduct);
        Assert.Equal("", Play.Slot(9).GetName());
    }

    [Fact]
    public void PackagingTablePacksDriedSpaceWeedOneAtATime()
    {
        Play.Game("press Alpha6", "press G");
        InventoryManager.instance.PickUpItem(new InventoryItem("Dried Space Weed", 12));
        Play.Run("goto PackagingTable", "press E");
        // One P per packet: 12 presses for 12 units.
        Play.Run(Enumerable.Repeat("press P", 12).ToArray());
        Play.Run("press E");

        Assert.Equal("Packet of spaceweed", Play.Slot(6).GetName());
        Assert.Equal(12, Play.Slot(6).GetQuantity());
    }
}
