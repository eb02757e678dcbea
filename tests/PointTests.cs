/*
 * Checks capture points, point income and waypoints. A side holds a point only after one of its
 * troops stands on it alone for about three seconds; a second side on it blocks capture and
 * restarts the count. Owned points add their material to the player's counts over time, and only a
 * player troop on a waypoint reveals the next one. Grim's random choices are turned off through
 * its chance fields, and it is moved with NavMeshAgent.Warp to place it exactly.
 */
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class PointTests
{
    [Fact]
    public void ATroopAloneOnAFreePointCapturesIt()
    {
        Play.Game();
        ItemPoint point = Play.Get<ItemPoint>("Notepad Point");
        // Clicks on a troop at the point, and its leaving to fight, change nothing on the count.
        Play.Get<EnemyMovement>("Grim").moveChance = 0f;
        // A troop walks onto the Notepad Point, then is reselected and sent after Grim before the
        // capture completes.
        Play.Lines("point -9 -10", "press Fire1", "point -10 12", "press Fire2", "wait 6.5",
            "point -10 12", "press Fire1", "press Fire1", "point 25 20", "press Fire2", "wait 5");
        Assert.Equal(Allegiance.Null, point.curSide);
        // Ada then stands on it alone, and capture sets the owner, the material, the particles and
        // a capture sound.
        Play.Lines("point -12 -6", "press Fire1", "point -10 12", "press Fire2", "wait 8");
        Assert.Equal(Allegiance.Player, point.curSide);
        Assert.Equal("Player Owned", point.GetComponent<MeshRenderer>().material.name);
        Assert.True(point.playerParticles.activeSelf);
        Assert.Contains("Notepad Point: Capture", AudioSource.started);
    }

    [Fact]
    public void APointWithTwoSidesOnItIsNotCapturedAndStartsAgain()
    {
        Play.Game();
        ItemPoint point = Play.Get<ItemPoint>("Pencil Point");
        EnemyMovement grim = Play.Get<EnemyMovement>("Grim");
        grim.attackChance = 0f;
        grim.moveChance = 0f;
        Play.Lines("point -6 -6", "press Fire1", "point 10 -14", "press Fire2", "wait 6");
        // Grim is placed beside Bo on the Pencil Point, so for five seconds neither side can
        // capture it.
        grim.GetComponent<NavMeshAgent>().Warp(new Vector3(11, 0, -14));
        Play.Lines("wait 5");
        Assert.Equal(Allegiance.Null, point.curSide);
        grim.GetComponent<NavMeshAgent>().Warp(new Vector3(40, 0, 20));
        // Once Grim leaves, capture counts from zero: not done at 2.9 seconds, done by 3.1.
        Play.Lines("wait 2.9");
        Assert.Equal(Allegiance.Null, point.curSide);
        Play.Lines("wait 0.2");
        Assert.Equal(Allegiance.Player, point.curSide);
        // A troop that dies on the point no longer holds it.
        grim.GetComponent<NavMeshAgent>().Warp(new Vector3(11, 0, -14));
        Play.Lines("wait 0.1");
        // Setting hp to 0 removes Bo from the point, so Grim, alone there, captures it for Enemy1
        // within the next 3.2 seconds.
        Play.Get<AI>("Bo").hp = 0;
        Play.Lines("wait 3.2");
        Assert.Equal(Allegiance.Enemy1, point.curSide);
    }

    [Fact]
    public void OwnedPointsGiveThePlayerTheirMaterialEveryInterval()
    {
        PlayerController player = Play.Game();
        Play.Get<ItemPoint>("Notepad Point").curSide = Allegiance.Player;
        Play.Get<ItemPoint>("Pencil Point").curSide = Allegiance.Enemy1;
        // Setting curSide directly makes a side the owner; 4.1 seconds brings 2 notepads and no
        // pencils, because the Pencil Point belongs to Enemy1.
        Play.Lines("wait 4.1");
        Assert.Equal(new[] { 2, 0 }, player.ResourceValues());
        Assert.Equal("2", Play.Get<TMP_Text>("notepads").text);
        Play.Get<ItemPoint>("Pencil Point").curSide = Allegiance.Player;
        Play.Lines("wait 2.1");
        Assert.Equal("1", Play.Get<TMP_Text>("pencils").text);
    }

    [Fact]
    public void APlayerTroopOnTheWaypointShowsTheNextButAnEnemyDoesNot()
    {
        Play.Game();
        Play.Lines("point -12 -6", "press Fire1", "point -9 0", "press Fire2");
        // Steps single frames, up to 300, until the Waypoint 1 sound starts, so the check lands
        // right on arrival.
        for (int i = 0; i < 300 && !AudioSource.started.Contains("Waypoint 1: Waypoint"); i++)
            Engine.Step();
        Assert.True(Play.Active("Waypoint 1") && Play.Active("Waypoint 2"));
        Play.Lines("wait 0.27");
        // The reached waypoint disappears within 0.27 seconds while the next one stays.
        Assert.True(Play.Active("Waypoint 2") && !Play.Active("Waypoint 1"));
        EnemyMovement grim = Play.Get<EnemyMovement>("Grim");
        grim.attackChance = 0f;
        // With attacks off, Grim is placed at (0, 0, -4); a second later Waypoint 3 has still not
        // appeared.
        grim.GetComponent<NavMeshAgent>().Warp(new Vector3(0, 0, -4));
        Play.Lines("wait 1");
        Assert.True(Play.Active("Waypoint 2") && !Play.Active("Waypoint 3"));
    }
}
