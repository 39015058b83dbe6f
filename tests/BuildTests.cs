using TMPro;
using UnityEngine;
using Xunit;

// Job 7: build mode.
public class BuildTests
{
    [Fact]
    public void BuildModeClickPlacesTheSelectedWallOnTheGrid()
    {
        Play.Game("press Alpha8", "goto BuildSpot", "click", "wait 0.1");
        Assert.Null(GameObject.Find("WallBlock(Clone)"));
        Assert.Equal("WallBlock", Play.Find<TMP_Text>("HoldingText").text);

        Play.Run("press B", "click", "wait 0.1");

        Assert.True(Play.Find<MeshRenderer>("ObjectGhost").enabled);
        Assert.Equal(new Vector3(10.5f, 0, 19.5f), GameObject.Find("WallBlock(Clone)").transform.position);
        Assert.Equal(9, Play.Slot(8).GetQuantity());

        Play.Run("press R");

        Assert.Equal(GameObject.Find("GameManager").transform.position, GameObject.Find("Player(Clone)").transform.position);

        // aimed at the sky, a click places nothing
        Play.Find<PlayerScript>("Player(Clone)").Camera.transform.forward = Vector3.up;
        Play.Run("click", "wait 0.1");

        Assert.Equal(9, Play.Slot(8).GetQuantity());
    }

    [Fact]
    public void PlacedPlantPotCanBeGrown()
    {
        Play.Game("press Alpha7", "press B", "goto BuildSpot", "click", "press B", "wait 0.1");
        Assert.Equal(9, Play.Slot(7).GetQuantity());

        Play.Run("goto GrowPot(Clone)", "press Alpha1", "press E", "press Alpha3", "press E", "press Alpha2", "press E", "wait 5");

        // without a grow light it grows at half rate
        Assert.False(Play.Find<GrowPotControler>("GrowPot(Clone)").isGrown);

        Play.Run("wait 3");

        Assert.True(Play.Find<GrowPotControler>("GrowPot(Clone)").isGrown);
    }
}
