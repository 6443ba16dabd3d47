/*
 * Exercises the two player projectiles against every kind of target by spawning a level, placing
 * enemies, then sending collision, trigger or particle messages straight to freshly spawned shots.
 * Each test checks health, knockback and death left on the targets. It then advances time to
 * confirm that the shots and the killed civilian are destroyed. StartWithTargets must run first in
 * a test, since Hit and the assertions read the fields it fills.
 */
using UnityEngine;
using Xunit;

public class ProjectileTests : GameTest
{
    /// <summary>
    /// xUnit builds a new class instance for each test, so these references never carry over
    /// between tests.
    /// </summary>
    GameManager gm;
    EnemyFireGroundedRobot robot;
    EnemyTank tank;
    CarDamageNew car;
    CiviliansAI civilian;

    void StartWithTargets()
    {
        gm = StartLevel(1);
        Transform at = gm.spawnPoints.GetChild(0);
        robot = Object.Instantiate(gm.enemies[2], at.position, at.rotation).GetComponent<EnemyFireGroundedRobot>();
        tank = Object.Instantiate(gm.enemies[1], at.position, at.rotation).GetComponent<EnemyTank>();
        // One short step lets the spawned robot and tank initialise before their components are
        // read and hit.
        Run(0.02f);
        car = Find<CarDamageNew>();
        civilian = Find<CiviliansAI>();
    }

    /// <summary>
    /// Fires prefab like the rhino does and delivers its contact with target.
    /// </summary>
    static T Hit<T>(GameObject prefab, string message, GameObject target) where T : Component
    {
        // The shot never moves; its contact is delivered by message, so where it spawns does not
        // matter.
        T shot = Object.Instantiate(prefab, Vector3.zero, Quaternion.identity).GetComponent<T>();
        Collider collider = target.GetComponent<Collider>();
        // Collision handlers get a Collision built around the target's collider, while trigger
        // handlers get the collider itself.
        shot.SendMessage(message, message == "OnCollisionEnter" ? new Collision(collider) : (object)collider);
        return shot;
    }

    [Fact]
    public void MissileFliesForwardAndIsGoneAfterItsLifetime()
    {
        gm = StartLevel(1);
        TigerController tiger = gm.crocPlayer.GetComponent<TigerController>();
        MissileMover missile = Object.Instantiate(tiger.Missile, Vector3.zero, Quaternion.Euler(0, 90, 0)).GetComponent<MissileMover>();
        Run(0.02f);
        // Euler(0, 90, 0) turns forward (0,0,1) into (1,0,0), so a speed of 60 shows as (60,0,0).
        // Comparing the strings absorbs tiny float error.
        Assert.Equal(new Vector3(60, 0, 0).ToString(), missile.GetComponent<Rigidbody>().velocity.ToString());
        Run(2.9f);
        // Together with the first step, 2.92 s have passed, so the missile must still exist. By
        // 3.12 s it must be gone.
        Assert.True(missile);
        Run(0.2f);
        Assert.False(missile);
    }

    [Fact]
    public void MissileHitsDamageEachKindAndTheMissileIsGone()
    {
        StartWithTargets();
        GameObject prefab = gm.crocPlayer.GetComponent<TigerController>().Missile;
        MissileMover shot = Hit<MissileMover>(prefab, "OnCollisionEnter", robot.gameObject);
        Assert.Equal(0, robot.enemyHealth);
        // The robot is refilled so the hit on its child collider shows its own damage rather than
        // an already empty bar.
        robot.enemyHealth = 1000;
        Hit<MissileMover>(prefab, "OnCollisionEnter", robot.transform.GetChild(0).gameObject);
        Assert.Equal(0, robot.enemyHealth);
        Hit<MissileMover>(prefab, "OnCollisionEnter", car.gameObject);
        Assert.Equal(0, car.health);
        Hit<MissileMover>(prefab, "OnCollisionEnter", tank.gameObject);
        Assert.Equal(60, tank.tankHealth);
        Assert.Equal(15, tank.GetComponent<Rigidbody>().velocity.z);
        Hit<MissileMover>(prefab, "OnCollisionEnter", civilian.gameObject);
        Assert.True(civilian.GetComponent<Animator>().GetBool("Death"));
        Hit<MissileMover>(prefab, "OnCollisionEnter", gm.robotPlayer);
        Assert.Equal(60, gm.playerHealth);
        Run(0.02f);
        // A destroyed Unity object compares false. Destroy takes effect after the frame, so a step
        // is run first.
        Assert.False(shot);
        Run(3);
        // The civilian killed earlier must be removed within three seconds.
        Assert.False(civilian);
    }

    [Fact]
    public void MissileTriggerHitsSkipThePushCiviliansAndThePlayer()
    {
        StartWithTargets();
        GameObject prefab = gm.crocPlayer.GetComponent<TigerController>().Missile;
        // Trigger contact still damages the tank but, unlike collisions, gives it no push along z.
        MissileMover shot = Hit<MissileMover>(prefab, "OnTriggerEnter", tank.gameObject);
        Assert.Equal(60, tank.tankHealth);
        Assert.Equal(0, tank.GetComponent<Rigidbody>().velocity.z);
        Hit<MissileMover>(prefab, "OnTriggerEnter", robot.transform.GetChild(0).gameObject);
        Assert.Equal(0, robot.enemyHealth);
        Hit<MissileMover>(prefab, "OnTriggerEnter", civilian.gameObject);
        Assert.False(civilian.GetComponent<Animator>().GetBool("Death"));
        Hit<MissileMover>(prefab, "OnTriggerEnter", gm.robotPlayer);
        // The player keeps full health, and the civilian stays alive when struck by trigger.
        Assert.Equal(100, gm.playerHealth);
        Run(0.02f);
        Assert.False(shot);
    }

    [Fact]
    public void BulletHitsAndParticleHitsDamageAndTheBulletIsGone()
    {
        StartWithTargets();
        GameObject prefab = gm.crocPlayer.GetComponent<TigerController>().player_Bullet;
        PlayerBulletMover shot = Hit<PlayerBulletMover>(prefab, "OnCollisionEnter", robot.gameObject);
        Assert.Equal(990, robot.enemyHealth);
        Hit<PlayerBulletMover>(prefab, "OnCollisionEnter", robot.transform.GetChild(0).gameObject);
        Assert.Equal(980, robot.enemyHealth);
        Hit<PlayerBulletMover>(prefab, "OnCollisionEnter", car.gameObject);
        Assert.Equal(30, car.health);
        Hit<PlayerBulletMover>(prefab, "OnCollisionEnter", tank.gameObject);
        Assert.Equal(90, tank.tankHealth);
        Assert.Equal(15, tank.GetComponent<Rigidbody>().velocity.z);
        Hit<PlayerBulletMover>(prefab, "OnCollisionEnter", civilian.gameObject);
        Assert.True(civilian.GetComponent<Animator>().GetBool("Death"));
        Hit<PlayerBulletMover>(prefab, "OnCollisionEnter", gm.robotPlayer);
        Assert.Equal(95, gm.playerHealth);

        Transform at = gm.spawnPoints.GetChild(1);
        ZombieAI zombie = Object.Instantiate(gm.enemies[0], at.position, at.rotation).GetComponent<ZombieAI>();
        Run(0.02f);
        PlayerBulletMover particle = Object.Instantiate(prefab).GetComponent<PlayerBulletMover>();
        // Particle contact passes the hit GameObject rather than a collider.
        particle.SendMessage("OnParticleCollision", zombie.gameObject);
        Assert.Equal(40, zombie.enemyHealth);
        // Each particle hit uses a fresh instance, and the car drops from 30 to 20.
        Object.Instantiate(prefab).SendMessage("OnParticleCollision", car.gameObject);
        Assert.Equal(20, car.health);
        Object.Instantiate(prefab).SendMessage("OnParticleCollision", tank.gameObject);
        Assert.Equal(80, tank.tankHealth);
        Run(0.02f);
        Assert.False(shot);
        // The first particle shot must be destroyed after its hit as well.
        Assert.False(particle);
    }
}
