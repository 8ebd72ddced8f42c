/*
 * Checks that the store grid holds one entry per supply, ordered by Id from 1 to 3, each labelled
 * with its name.
 */
using UnityEngine;
using Xunit;

public class StoreTests : SceneTest
{
    [Fact]
    public void StoreListsEverySupplyInOrder()
    {
        var grid = GameScene.Build().Store.StoreGrid;
        Engine.Step();

        Assert.Equal(3, grid.transform.childCount);
        string[] names = { "Rage", "Speed Up", "Medkit" };
        for (int i = 0; i < 3; i++)
        {
            var entry = grid.transform.GetChild(i).GetComponent<StoreItem>();
            Assert.Equal(i + 1, entry.SupplyModel.Id);
            Assert.Equal(names[i], entry.GetComponent<UILabel>().text);
            // Entries sit one cell width apart along x, so the third one is at 2 × cellWidth.
            Assert.Equal(i * grid.cellWidth, entry.transform.localPosition.x);
        }
    }
}
