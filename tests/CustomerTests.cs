using System.Linq;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using Xunit;

// Jobs 11 to 13: the drive-thru, the factory machine and the shelf.
public class CustomerTests
{
    static void Spawn(string item, string at)
    {
        Play.Find<GameManager>("GameManager").SpawnWorldDropItemRpc("WorldDropItem", 1, item, GameObject.Find(at).transform.position);
    }

    // Puts the ordered items by the window, read back from what the customer said, all but `missing` of them.
    static string[] PlaceOrder(int missing)
    {
        string order = Play.Find<TMP_Text>("OrdersText").text;
        string[] items = new[] { "Fries", "Cheeseburger", "Space Weed" }.SelectMany(item => Enumerable.Repeat(item, Regex.Matches(order, item).Count)).ToArray();
        Assert.InRange(items.Length, 1, 4);
        foreach (string item in items.Skip(missing)) Spawn(item, "Window");
        return items;
    }

    [Fact]
    public void ServedCustomerDrivesOffAndTheNextCarComes()
    {
        // G before any order is asked for checks nothing
        Play.Game("press G", "wait 4");
        GameObject car = GameObject.Find("SpaceCar(Clone)");
        string[] ordered = PlaceOrder(0);
        Spawn(ordered[0], "Window");

        Play.Run("wait 0.1", "press G", "wait 4");

        Assert.DoesNotContain("NullReferenceException", Play.Log);
        Assert.Contains("All orders are right!", Play.Log);
        // only what was ordered is taken
        GameObject extra = Assert.Single(GameObject.FindGameObjectsWithTag("WorldObject"));
        Assert.Equal(ordered[0], extra.GetComponent<InteractBlock>().TheStoredItem.GetName());
        Assert.False(car);
        Assert.NotNull(GameObject.Find("SpaceCar(Clone)"));
    }

    [Fact]
    public void OrderWithAnItemMissingSaysHowManyWereRightAndTheCarWaits()
    {
        Play.Game("wait 4");
        GameObject car = GameObject.Find("SpaceCar(Clone)");
        int ordered = PlaceOrder(1).Length;

        Play.Run("wait 0.1", "press G", "wait 4");

        Assert.Contains((ordered - 1) + " Out Of " + ordered + " Orders were right.", Play.Log);
        Assert.True(car);
        Assert.InRange((car.transform.position - GameObject.Find("DriveThruMiddle").transform.position).magnitude, 0, 3);
    }

    [Fact]
    public void FactoryTurnsAPotatoAtItsInputIntoFriesAtItsOutput()
    {
        Play.Game("wait 3.5");
        Assert.Contains("Machine Input Was Incorrect", Play.Log);
        Spawn("Potato", "FactoryInput");

        Play.Run("wait 4");

        Assert.Empty(GameObject.FindGameObjectsWithTag("WorldObject"));
        Assert.Matches(@"^[\d.]+ / 3$", Play.Find<TMP_Text>("FactoryBarText").text);
        Assert.Equal("Fries\n(Input[Potato|] : Output[Fries|]{3 Seconds})", Play.Find<TMP_Text>("FactoryText").text);

        Play.Run("wait 2.5");

        GameObject fries = Assert.Single(GameObject.FindGameObjectsWithTag("WorldObject"));
        Assert.Equal("Fries", fries.GetComponent<InteractBlock>().TheStoredItem.GetName());
        Assert.Equal(GameObject.Find("FactoryOutput").transform.position, fries.transform.position);
    }

    [Fact]
    public void ShelfTakesFourCopiesOfItsTestItemThenNoMore()
    {
        Play.Game();

        Play.Run(Enumerable.Repeat("press Alpha1", 5).ToArray());

        Assert.Equal(4, Regex.Matches(Play.Log, "Fries: 2: was added to shelf").Count);
    }
}
