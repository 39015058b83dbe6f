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
    }
}
