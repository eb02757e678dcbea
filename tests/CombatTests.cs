/*
 * Tests of combat and enemy behaviour, run through the stub engine. Each test either calls
 * Play.Game directly or goes through AttackWithAda, which calls it. It then changes enemy chances
 * or warps agents, feeds player input as text lines through Play.Lines, and steps frames with
 * Engine.Step. Afterwards it checks hit points, health display, sounds, positions, states and
 * targets.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

public class CombatTests
{
    // Sends Ada onto the enemy from close by and runs frames until the test says stop.
    static AI AttackWithAda(string enemy, System.Func<bool> done)
    {
        Play.Game();
        AI ada = Play.Get<AI>("Ada"), foe = Play.Get<AI>(enemy);
        // Both chances are zeroed so the enemy neither wanders nor picks its own fight, and only
        // Ada's order starts the combat. Ada is warped 8 units along negative x from the enemy.
        foe.GetComponent<EnemyMovement>().attackChance = 0f;
        foe.GetComponent<EnemyMovement>().moveChance = 0f;
        ada.GetComponent<NavMeshAgent>().Warp(foe.transform.position + new Vector3(-8, 0, 0));
        Vector3 at = ada.transform.position, target = foe.transform.position;
        // Point at Ada and press Fire1 to select her, then point at the enemy and press Fire2 to
        // order the attack.
        Play.Lines($"point {at.x} {at.z}", "press Fire1", $"point {target.x} {target.z}", "press Fire2");
        // done is checked before every frame, and the loop gives up after 3600 frames even if done
        // never turns true.
        for (int i = 0; i < 3600 && !done(); i++)
            Engine.Step();
        return ada;
    }

    [Fact]
    public void BothSidesHitAtTheirAttackSpeedForARollEach()
    {
        List<(int frame, int loss)> adaHits = new List<(int, int)>(), grimHits = new List<(int, int)>();
        int adaHp = 100, grimHp = 100;
        AI ada = null, grim = null;
        AttackWithAda("Grim", () =>
        {
            ada = Play.Get<AI>("Ada");
            grim = Play.Get<AI>("Grim");
            // Each change of hp since the previous frame is logged as one hit: a drop from 100 to
            // 91 gives the entry (frame, 9).
            if (grim.hp != grimHp)
                grimHits.Add((Engine.frame, grimHp - grim.hp));
            if (ada.hp != adaHp)
                adaHits.Add((Engine.frame, adaHp - ada.hp));
            (adaHp, grimHp) = (ada.hp, grim.hp);
            return grimHits.Count >= 3 && adaHits.Count >= 3;
        });
        foreach (List<(int frame, int loss)> hits in new[] { adaHits, grimHits })
        {
            Assert.All(hits, h => Assert.InRange(h.loss, 5, 14));
            // The gap between the second and third hit measures the attack interval. It is allowed
            // 60 to 63 frames to leave room for a few frames of slack.
            Assert.InRange(hits[2].frame - hits[1].frame, 60, 63);
        }
        Play.Lines("wait 0.02");
        // After the short wait, the bar and text must follow hp: with hp 73, fill is 0.73 and the
        // text reads "73/100".
        Assert.Equal(grim.hp / 100f, grim.healthBar.fillAmount);
        Assert.Equal(grim.hp + "/100", grim.healthText.text);
        Assert.Contains("Ada: Battle Cry", AudioSource.started);
        Assert.Contains("Grim: Battle Cry", AudioSource.started);
        Assert.True(AudioSource.started.Contains("Ada: Swing") || AudioSource.started.Contains("Ada: Clash"));
    }

    [Fact]
    public void TheLoserStaysAsACorpseAndTheWinnerMovesAgain()
    {
        GameObject vex = GameObject.Find("Vex");
        AI ada = AttackWithAda("Vex", () =>
        {
            vex = GameObject.Find("Vex");
            // Vex is killed only once Ada is attacking, so the death happens mid-fight. The loop
            // ends when Vex's AI component is gone, since a destroyed component compares equal to
            // null.
            if (vex.GetComponent<AI>() && Play.Get<AI>("Ada").attacking)
                vex.GetComponent<AI>().hp = 0;
            return vex.GetComponent<AI>() == null;
        });
        // The corpse keeps its GameObject but loses the agent, collider, rigidbody, movement
        // script and animator.
        Assert.True(vex.GetComponent<NavMeshAgent>() == null && vex.GetComponent<Collider>() == null && vex.GetComponent<Rigidbody>() == null
            && vex.GetComponent<EnemyMovement>() == null && vex.GetComponentInChildren<Animator>() == null);
        Assert.False(vex.transform.Find("Health").gameObject.activeSelf);
        Assert.Null(vex.transform.Find("Indicator"));
        Assert.Equal(0, vex.transform.Find("Model").Find("Spear").childCount);
        Assert.Contains("Vex: Death Cry", AudioSource.started);
        Play.Lines("wait 0.1");
        Assert.Equal(State.Idle, ada.GetState());
        WalksOnOrder(ada);

        // A target that dies before the two meet leaves the troop free to walk.
        Play.Get<NavMeshAgent>("Grim").Warp(new Vector3(40, 0, 40));
        Play.Lines("point 40 40", "press Fire2");
        Play.Get<AI>("Grim").hp = 0;
        Play.Lines("wait 0.1");
        WalksOnOrder(ada);
    }

    // Selects the troop where it stands and sends it towards (0, 0) for a second.
    static void WalksOnOrder(AI troop)
    {
        Vector3 at = troop.transform.position;
        Play.Lines($"point {at.x} {at.z}", "press Fire1", "point 0 0", "press Fire2", "wait 1");
        // The 3 to 4 units covered in one second fit the agent's default speed of 3.5.
        Assert.InRange(Vector3.Distance(at, troop.transform.position), 3f, 4f);
    }

    [Fact]
    public void EnemiesLeftAloneWalkToRandomPointsInRangeAndWait()
    {
        Play.Game();
        EnemyMovement grim = Play.Get<EnemyMovement>("Grim");
        NavMeshAgent agent = grim.GetComponent<NavMeshAgent>();
        agent.Warp(new Vector3(25, 0, 20));
        grim.moveChance = 0f;
        Play.Lines("wait 2");
        // With moveChance 0, two seconds pass without any step away from the warp point.
        Assert.Equal(new Vector3(25, 0, 20), grim.transform.position);
        grim.moveChance = 1f;
        Engine.Step();
        // With moveChance 1, a single frame is enough to pick a new destination. It must differ
        // from the current spot and lie within 4 × 1.415, about the diagonal of a square of
        // half-side 4.
        Assert.InRange(agent.remainingDistance, 0.001f, 4f * 1.415f);
        Play.Lines("wait 2");
        Assert.NotEqual(new Vector3(25, 0, 20), grim.transform.position);
    }

    [Fact]
    public void EnemiesAttackByChanceAndAlwaysJoinAFight()
    {
        Play.Game();
        EnemyMovement grim = Play.Get<EnemyMovement>("Grim"), vex = Play.Get<EnemyMovement>("Vex");
        grim.attackChance = vex.attackChance = 0f;
        grim.GetComponent<NavMeshAgent>().Warp(new Vector3(-12, 0, -2));
        // With attackChance 0, standing near Ada leaves Grim idle.
        Play.Lines("wait 0.2");
        Assert.Equal(State.Idle, grim.GetComponent<AI>().GetState());
        grim.attackChance = 1f;
        // Grim is warped far away and back with attackChance 1, so it meets Ada anew under the new
        // chance.
        grim.GetComponent<NavMeshAgent>().Warp(new Vector3(60, 0, 60));
        Play.Lines("wait 0.1");
        grim.GetComponent<NavMeshAgent>().Warp(new Vector3(-12, 0, -2));
        Play.Lines("wait 0.1");
        Assert.Equal(GameObject.Find("Ada"), grim.GetComponent<AI>().GetTarget());

        // The troop at (-6, -6) is sent towards (32, 20), and Vex is placed 4 units from Bo. Two
        // frames later Vex must target Bo even though its attackChance is 0.
        Play.Lines("point -6 -6", "press Fire1", "point 32 20", "press Fire2");
        vex.GetComponent<NavMeshAgent>().Warp(GameObject.Find("Bo").transform.position + new Vector3(4, 0, 0));
        Engine.Step();
        Engine.Step();
        Assert.Equal(GameObject.Find("Bo"), vex.GetComponent<AI>().GetTarget());
    }

    [Fact]
    public void EnemiesHeadForAPointInSightByTheDefenceChance()
    {
        Play.Game();
        EnemyMovement grim = Play.Get<EnemyMovement>("Grim"), vex = Play.Get<EnemyMovement>("Vex");
        grim.defenceChance = 1f;
        vex.defenceChance = 0f;
        grim.moveChance = vex.moveChance = 0f;
        grim.GetComponent<NavMeshAgent>().Warp(new Vector3(-10, 0, 20));
        vex.GetComponent<NavMeshAgent>().Warp(new Vector3(10, 0, -22));
        Play.Lines("wait 3");
        // Grim, with defenceChance 1, ends 8 units nearer along z. Vex, with 0, stays put;
        // moveChance 0 rules out random walks.
        Assert.Equal(new Vector3(-10, 0, 12), grim.transform.position);
        Assert.Equal(new Vector3(10, 0, -22), vex.transform.position);
    }
}
