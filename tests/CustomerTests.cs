using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using Xunit;

// Jobs 11 to 13: the drive-thru, the factory machine and the shelf.
public class CustomerTests
{
    [Fact]
    public void ServedCustomerDrivesOffAndTheNextCarComes()
    {
        Play.Game("wait 4");
        GameObject car = GameObject.Find("SpaceCar(Clone)");
        string order = Play.Find<TMP_Text>("OrdersText").text;
        foreach (string item in new[] { "Fries", "Cheeseburger", "Space Weed" })
            for (int i = Regex.Matches(order, item).Count; i > 0; i--)
                Play.Find<GameManager>("GameManager").SpawnWorldDropItemRpc("WorldDropItem", 1, item, GameObject.Find("Window").transform.position);

        Play.Run("wait 0.1", "press G", "wait 4");

        Assert.Contains("All orders are right!", Play.Log);
        Assert.False(car);
        Assert.NotNull(GameObject.Find("SpaceCar(Clone)"));
    }
}
