/*
 * Checks crafting from the inventory screen: which craft buttons are enabled for the resources
 * held, naming a crafted troop, where it spawns, spear crafts, and the enemy villains that
 * crafting brings. Each test starts a fresh game with Play.Game, sets notepads and pencils
 * straight on the player, then drives the game with typed lines and inspects scene objects found
 * by name.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CraftTests
{
    /// <summary>
    /// Keeps scene child order, which the villain check relies on when it reads the third Enemy1
    /// troop as the newly spawned one.
    /// </summary>
    static GameObject[] Troops(Allegiance side) => Enumerable.Range(0, GameObject.Find("Troops").transform.childCount)
        .Select(i => GameObject.Find("Troops").transform.GetChild(i).gameObject)
        .Where(t => t.GetComponent<AI>().allegiance == side).ToArray();

    [Fact]
    public void InventoryShowsCountsAndEnablesOnlyAffordableCrafts()
    {
        PlayerController player = Play.Game();
        // The first argument is notepads and the second pencils: a troop costs 2 notepads and a
        // spear troop 3 notepads and 1 pencil, so 2 and 0 affords only the plain craft.
        player.SetResources(2, 0);
        Play.Lines("press Inventory");
        Assert.Equal(new[] { "2", "0", "2", "3", "1" }, new[] { "notepads held", "pencils held", "troop notepads", "spear notepads", "spear pencils" }.Select(n => Play.Get<TMP_Text>(n).text));
        Assert.True(Play.Get<Button>("craft").interactable);
        Assert.False(Play.Get<Button>("spear").interactable);
        player.SetResources(3, 1);
        // Closing and reopening the inventory is what makes the buttons reflect the new counts.
        Play.Lines("ui pause", "ui inventory");
        Assert.True(Play.Get<Button>("spear").interactable);
        player.SetResources(1, 1);
        Play.Lines("ui pause", "ui inventory");
        // With 1 notepad and 1 pencil, neither cost is met.
        Assert.False(Play.Get<Button>("craft").interactable || Play.Get<Button>("spear").interactable);
    }

    [Fact]
    public void CraftingMakesANamedTroopThatRunsLikeTheOthers()
    {
        PlayerController player = Play.Game();
        player.SetResources(5, 0);
        Play.Lines("press Inventory", "ui craft");
        // Crafting with no name typed only shows a prompt; the player side keeps its three troops.
        Assert.Equal("Your troop needs a name", Play.Get<TMP_Text>("info").text);
        Assert.Equal(3, Troops(Allegiance.Player).Length);
        // The typed name is expected back capitalized, so "aLiCe" names both the object and its
        // label "Alice".
        Play.Lines("type aLiCe", "ui craft");
        AI alice = Play.Get<AI>("Alice");
        Assert.Equal("Alice", alice.troopName.text);
        Assert.Same(alice, alice.troopName.GetComponentInParent<AI>());
        Assert.Equal("Alice became alive", Play.Get<TMP_Text>("info").text);
        // 5 notepads minus the 2 spent leaves 3.
        Assert.Equal(3, player.ResourceValues()[0]);
        // A new troop lands within 7.1 units of the Friendly Spawn point, and that marker itself
        // is not moved.
        Assert.True(Vector3.Distance(alice.transform.position, new Vector3(-15, 0, -18)) < 7.1f);
        Vector3 at = alice.transform.position;
        // The crafted troop must take the same select and move orders as the starting troops and
        // still be Selected after walking to the origin.
        Play.Lines("ui resume", $"point {at.x} {at.z}", "press Fire1", "point 0 0", "press Fire2", "wait 8");
        Assert.Equal(State.Selected, alice.GetState());
        Assert.True(Vector3.Distance(alice.transform.position, Vector3.zero) < 1f);
        Assert.Equal(new Vector3(-15, 0, -18), GameObject.Find("Friendly Spawn").transform.position);

        Play.Lines("press Inventory", "type gingerbread MAN", "ui craft");
        // "gingerbread MAN" becomes "Gingerbread man" and gets the Gingerbread material, as
        // "gingie" does in the spear test.
        Assert.Equal("Gingerbread", Play.Get<MeshRenderer>("Gingerbread man").material.name);
    }

    [Fact]
    public void SpearCraftSpendsNotepadsAndAPencil()
    {
        PlayerController player = Play.Game();
        player.SetResources(3, 1);
        Play.Lines("press Inventory", "type bob", "ui spear");
        Assert.NotNull(GameObject.Find("Bob").transform.Find("Model").Find("Spear"));
        // 3 notepads and 1 pencil are spent down to nothing.
        Assert.Equal(new[] { 0, 0 }, player.ResourceValues());
        player.SetResources(3, 1);
        Play.Lines("ui pause", "ui inventory", "type gingie", "ui spear");
        Assert.Equal("Gingerbread", Play.Get<MeshRenderer>("Gingie").material.name);
        Assert.NotNull(GameObject.Find("Gingie").transform.Find("Model").Find("Spear"));
    }

    [Fact]
    public void EverySecondSwordCraftBringsAVillain()
    {
        PlayerController player = Play.Game();
        player.SetResources(6, 0);
        // 6 notepads pay for three crafts at 2 each; the first craft adds no enemy.
        Play.Lines("press Inventory", "type a", "ui craft");
        Assert.Equal(2, Troops(Allegiance.Enemy1).Length);
        // A chance of 1 makes the villain from the second craft certain to carry a spear.
        Play.Get<CraftSystem>("CraftSystem").spearSpawnChance = 1f;
        Play.Lines("type b", "ui craft");
        GameObject villain = Troops(Allegiance.Enemy1)[2];
        Assert.Contains(villain.name, Play.Get<CraftSystem>("CraftSystem").villains);
        Assert.NotNull(villain.GetComponent<EnemyMovement>());
        Assert.NotNull(villain.transform.Find("Model").Find("Spear"));
        // Villains appear within 7.2 units of (30, 0, 28), across the map from the friendly spawn.
        Assert.True(Vector3.Distance(villain.transform.position, new Vector3(30, 0, 28)) < 7.2f);
        Play.Lines("type c", "ui craft");
        // The third craft brings no villain, so Enemy1 stays at three.
        Assert.Equal(3, Troops(Allegiance.Enemy1).Length);
    }
}
