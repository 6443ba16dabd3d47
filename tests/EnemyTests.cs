/*
 * Drives each enemy type and the traffic cars through their behaviour in the gameplay scene,
 * checking animator flags, navigation destinations, spawned projectiles, awarded points and
 * removal times. Each test starts level 1, places an enemy with Spawn, moves it or the player by
 * hand and advances simulated time with Run between asserts. Collisions, triggers and animation
 * events are delivered directly with SendMessage instead of through physics or clips, so each step
 * happens at a known moment.
 */
using UnityEngine;
using Xunit;

public class EnemyTests : GameTest
{
    /// <summary>
    /// Spawns enemy type at spawn point as GameManager does, and runs its first frame.
    /// </summary>
    static T Spawn<T>(GameManager gm, int type, int point) where T : Component
    {
        // The child index of spawnPoints is the spawn point; the same index is stored in
        // SpawnLocation, where GetIndex reads it back later.
        Transform at = gm.spawnPoints.GetChild(point);
        Transform enemy = Object.Instantiate(gm.enemies[type], at.position, at.rotation);
        enemy.GetComponent<SpawnLocation>().SetIndex(point);
        Run(0.02f);
        return enemy.GetComponent<T>();
    }

    /// <summary>
    /// Builds a Collision whose collider is g's, so OnCollisionEnter and OnCollisionExit can be
    /// sent without a physics contact.
    /// </summary>
    static Collision Contact(GameObject g)
    {
        return new Collision(g.GetComponent<Collider>());
    }

    [Fact]
    public void ZombieChasesAttacksBleedsAndDiesOnce()
    {
        GameManager gm = StartLevel(1);
        ZombieAI zombie = Spawn<ZombieAI>(gm, 0, 4);
        Vector3 player = gm.robotPlayer.transform.position;
        // At 40 units along z the zombie stays idle, and at 20 it walks toward the player, so its
        // chase range lies between these two distances.
        zombie.transform.position = player + new Vector3(0, 0, 40);
        Run(0.1f);
        Assert.False(zombie.anim.GetBool("Walk"));
        zombie.transform.position = player + new Vector3(0, 0, 20);
        Run(0.1f);
        Assert.True(zombie.anim.GetBool("Walk"));
        Assert.Equal(player, zombie.agent.destination);
        // After only 0.1 s its z must be below the 20-unit start, which shows the agent is really
        // moving toward the player.
        Assert.True(zombie.transform.position.z < player.z + 20);

        // Touching the player turns Walk off and Attack on at once, and Walk stays off while
        // contact lasts; after contact ends, walking resumes on the next update.
        zombie.SendMessage("OnCollisionEnter", Contact(gm.robotPlayer));
        Assert.False(zombie.anim.GetBool("Walk"));
        Assert.True(zombie.anim.GetBool("Attack"));
        Run(0.1f);
        Assert.False(zombie.anim.GetBool("Walk"));
        zombie.SendMessage("OnCollisionExit", Contact(gm.robotPlayer));
        Run(0.1f);
        Assert.True(zombie.anim.GetBool("Walk"));

        // A 10-point hit sets Hit without killing. After 60 damage in total Death is set, exactly
        // 10 points have been awarded and the minimap icon is gone.
        zombie.ReduceEnemyHealth(10);
        Assert.True(zombie.anim.GetBool("Hit"));
        Assert.False(zombie.dead);
        zombie.ReduceEnemyHealth(40);
        zombie.ReduceEnemyHealth(10);
        Assert.True(zombie.anim.GetBool("Death"));
        Assert.Equal(10, UIManager.instance.currentPoints);
        Assert.True(zombie.GetComponent<bl_MiniMapItem>().iconGone);
        // The body is removed between 2.9 and 3.1 s after death. Assert.True and Assert.False on a
        // UnityEngine.Object use its bool conversion, which is false once the object is destroyed.
        Run(2.9f);
        Assert.True(zombie);
        Run(0.2f);
        Assert.False(zombie);
    }

    [Fact]
    public void ZombieHandHurtsOnlyWhileItsOwnZombieLives()
    {
        GameManager gm = StartLevel(1);
        ZombieAI first = Spawn<ZombieAI>(gm, 0, 4);
        ZombieAI second = Spawn<ZombieAI>(gm, 0, 5);
        Collider player = gm.robotPlayer.GetComponent<Collider>();
        // Child 1 of the zombie holds the hand trigger; one touch from the player collider takes
        // 10 health, from 100 to 90.
        first.transform.GetChild(1).SendMessage("OnTriggerEnter", player);
        Assert.Equal(90, gm.playerHealth);

        // After its zombie takes 50 damage the first hand no longer hurts, while the second
        // zombie's hand still takes 10. The check therefore follows each hand's own zombie.
        first.ReduceEnemyHealth(50);
        first.transform.GetChild(1).SendMessage("OnTriggerEnter", player);
        Assert.Equal(90, gm.playerHealth);
        second.transform.GetChild(1).SendMessage("OnTriggerEnter", player);
        Assert.Equal(80, gm.playerHealth);
    }

    [Fact]
    public void TankFiresWhileInRangeAndDiesIntoAWreck()
    {
        GameManager gm = StartLevel(1);
        EnemyTank tank = Spawn<EnemyTank>(gm, 1, 2);
        Vector3 player = gm.robotPlayer.transform.position;
        // At 60 units the tank turns toward the player, so its forward z is near -1 because the
        // player is at lower z, but it fires nothing for 2.5 s.
        tank.transform.position = player + new Vector3(0, 0, 60);
        Run(2.5f);
        Assert.Null(Find<MissileMover>());
        Assert.True(tank.transform.forward.z < -0.99f);

        // Moved to 30 units it fires within 0.04 s. Each missile is gone about 3 s later while
        // firing goes on, and once the tank is back at 60 no missile is left after 3.1 s.
        tank.transform.position = player + new Vector3(0, 0, 30);
        Run(0.04f);
        MissileMover first = Find<MissileMover>();
        Assert.NotNull(first);
        Run(3.1f);
        Assert.False(first);
        Assert.NotNull(Find<MissileMover>());
        tank.transform.position = player + new Vector3(0, 0, 60);
        Run(3.1f);
        Assert.Null(Find<MissileMover>());

        // 40 damage leaves 60 on the health slider. A further 70 kills the tank: it awards 20
        // points, puts damageMat[0] on the renderers of child 0 and child 5/6, removes the minimap
        // icon and sets gm.num to -1. The object is destroyed on the next 0.02 s step.
        tank.ReduceEnemyHealth(40);
        Assert.Equal(60, tank.healthSlider.value);
        tank.ReduceEnemyHealth(60);
        tank.ReduceEnemyHealth(10);
        Assert.Equal(20, UIManager.instance.currentPoints);
        Assert.Same(tank.damageMat[0], tank.transform.GetChild(0).GetComponent<MeshRenderer>().materials[0]);
        Assert.Same(tank.damageMat[0], tank.transform.GetChild(5).GetChild(6).GetComponent<MeshRenderer>().materials[0]);
        Assert.True(tank.GetComponent<bl_MiniMapItem>().iconGone);
        Assert.Equal(-1, gm.num);
        Run(0.02f);
        Assert.False(tank);
    }

    [Fact]
    public void RobotPatrolsThenLocksOnChasesAndShoots()
    {
        GameManager gm = StartLevel(1);
        EnemyRobotShooter robot = Spawn<EnemyRobotShooter>(gm, 2, 0);
        Animator anim = robot.eRM.animator;
        // After 1.1 s the robot walks at speed 2.5 toward one of its wayPoint entries. Positions
        // are compared as strings because Vector3.ToString rounds, so tiny float differences do
        // not fail the match.
        Run(1.1f);
        Assert.True(anim.GetBool("StartWalk"));
        Assert.Equal(2.5f, robot.agent.speed);
        Assert.Contains(robot.wayPoint.wP, w => w.position.ToString() == robot.agent.destination.ToString());

        // When the player enters the sensor, the target locks to the player's child 4 and the
        // robot's SphereCollider is disabled.
        robot.SendMessage("OnTriggerEnter", gm.robotPlayer.GetComponent<Collider>());
        Assert.Same(gm.robotPlayer.transform.GetChild(4), robot.playerTarget);
        Assert.False(robot.GetComponent<SphereCollider>().enabled);
        // At 80 units the robot chases at speed 10 without shooting. At 25 it stops, faces +z
        // toward the player and shoots. At 5 it switches to Stomp.
        gm.robotPlayer.transform.position = robot.transform.position + new Vector3(0, 0, 80);
        Run(1);
        Assert.Equal(10, robot.agent.speed);
        Assert.False(anim.GetBool("Shoot"));
        Assert.Equal(robot.playerTarget.position, robot.agent.destination);

        gm.robotPlayer.transform.position = robot.transform.position + new Vector3(0, 0, 25);
        Run(1);
        Assert.True(robot.agent.isStopped);
        Assert.True(anim.GetBool("Shoot"));
        Assert.True(robot.transform.forward.z > 0.99f);
        // EnemyShoot spawns a bullet whose velocity is bulletSpawnPoint.forward times 60.
        robot.SendMessage("EnemyShoot");
        Assert.Equal((robot.bulletSpawnPoint.forward * 60).ToString(), Find<PlayerBulletMover>().GetComponent<Rigidbody>().velocity.ToString());
        Assert.False(anim.GetBool("Stomp"));
        gm.robotPlayer.transform.position = robot.transform.position + new Vector3(0, 0, 5);
        Run(1);
        Assert.True(anim.GetBool("Stomp"));

        // Shooting stops while gm.gameOver is set, and also while the animator's Electricuted flag
        // is on.
        gm.gameOver = true;
        Run(1);
        Assert.False(anim.GetBool("Shoot"));
        gm.gameOver = false;
        Run(1);
        anim.SetBool("Electricuted", true);
        Run(1);
        Assert.False(anim.GetBool("Shoot"));

        // A robot triggered by the car player targets the car's child 0 instead.
        EnemyRobotShooter other = Spawn<EnemyRobotShooter>(gm, 2, 1);
        other.SendMessage("OnTriggerEnter", gm.carPlayer.GetComponent<Collider>());
        Assert.Same(gm.carPlayer.transform.GetChild(0), other.playerTarget);

        // Detaching children leaves point 0 as the only spawn point. The lone robot's first 1.1 s
        // runs in a task with a five-second wall-clock limit, so a step that never returns fails
        // the test instead of hanging it. The robot must end up heading for wP[0].
        while (gm.spawnPoints.childCount > 1)
            gm.spawnPoints.GetChild(1).SetParent(null);
        EnemyRobotShooter lone = Spawn<EnemyRobotShooter>(gm, 2, 0);
        Assert.True(System.Threading.Tasks.Task.Run(() => Run(1.1f)).Wait(5000));
        Assert.Equal(lone.wayPoint.wP[0].position, lone.agent.destination);
    }

    [Fact]
    public void RobotIsKnockedBackAndDiesOnItsNextTick()
    {
        GameManager gm = StartLevel(1);
        EnemyRobotShooter robot = Spawn<EnemyRobotShooter>(gm, 2, 3);
        // DisableThings switches navigation off, hands the body to physics and gives it velocity
        // up*5 - forward*5, a hop backward and up. Health stays at its full 500.
        robot.SendMessage("DisableThings");
        Assert.False(robot.agent.enabled);
        Assert.False(robot.rgb.isKinematic);
        Assert.Equal((robot.transform.up * 5 - robot.transform.forward * 5).ToString(), robot.rgb.velocity.ToString());
        Assert.Equal(500, robot.eFG.enemyHealth);

        // 1000 damage clamps health at 0, but Death is set only on a later update, within 1.1 s.
        // The 30-point award and gm.num = -1 happen once, since points still read 30 two seconds
        // later, and the robot is gone about 4.1 s after the hit.
        robot.eFG.ReduceEnemyHealth(1000);
        Assert.Equal(0, robot.eFG.enemyHealth);
        Assert.False(robot.eRM.animator.GetBool("Death"));
        Run(1.1f);
        Assert.True(robot.eRM.animator.GetBool("Death"));
        Assert.Equal(30, UIManager.instance.currentPoints);
        Assert.True(robot.GetComponent<bl_MiniMapItem>().iconGone);
        Assert.Equal(-1, gm.num);
        Run(2);
        Assert.Equal(30, UIManager.instance.currentPoints);
        Run(1);
        Assert.False(robot);
    }

    [Fact]
    public void TrafficCarPaysOnceAndIsRecycled()
    {
        GameManager gm = StartLevel(1);
        // The scene's first traffic car makes its BoxCollider a trigger between 1.9 and 2.1 s
        // after the level starts. The Player Sensor child keeps local z 4.5 before and after that
        // change.
        CarDamageNew car = Find<CarDamageNew>();
        Transform sensor = car.transform.Find("Player Sensor");
        Run(1.9f);
        Assert.False(car.GetComponent<BoxCollider>().isTrigger);
        Run(0.2f);
        Assert.True(car.GetComponent<BoxCollider>().isTrigger);
        Assert.Equal(4.5f, sensor.localPosition.z);
        Run(3);
        Assert.Equal(4.5f, sensor.localPosition.z);

        // 60 damage in total kills a car worth 5 points and hides its minimap icon. One step later
        // the car is parked at unusedCarsPosition with health back at 40, and another 40 damage
        // pays 5 more, so a recycled car can be killed again.
        car.ReduceEnemyHealth(25);
        car.ReduceEnemyHealth(25);
        car.ReduceEnemyHealth(10);
        Assert.Equal(5, UIManager.instance.currentPoints);
        Assert.False(car.mini_Map.iconShown);
        Run(0.02f);
        Assert.Equal(gm.g.unusedCarsPosition, car.transform.position);
        Assert.Equal(40, car.health);
        car.ReduceEnemyHealth(40);
        Assert.Equal(10, UIManager.instance.currentPoints);
    }

    [Fact]
    public void SuddenBrakeStopsTheReservingCarOnce()
    {
        StartLevel(1);
        TSEventTriggerSuddenBrake trigger = Find<TSEventTriggerSuddenBrake>();
        TSTrafficAI ai = Find<TSTrafficAI>();
        TSSimpleCar car = ai.GetComponent<TSSimpleCar>();
        // While no car has reserved lane 0, point 1, entering the trigger changes nothing. Once
        // the AI car holds that reservation, within 0.04 s its AI and TSNavigation are switched
        // off and brake is set to 1.
        trigger.SendMessage("OnTriggerEnter", car.GetComponent<Collider>());
        Run(0.1f);
        Assert.True(ai.enabled);
        trigger.manager.lanes[0].points[1].carwhoReserved = ai;
        Run(0.04f);
        Assert.False(ai.enabled);
        Assert.False(ai.GetComponent<TSNavigation>().enabled);
        Assert.Equal(1, car.brake);
        // The stop lasts about 10 s: the car is still stopped at 9.94 s and driving again by 10.14
        // s.
        Run(9.9f);
        Assert.False(ai.enabled);
        Run(0.2f);
        Assert.True(ai.enabled);
        Assert.True(ai.GetComponent<TSNavigation>().enabled);

        // A second entry after brake is cleared leaves the car driving with brake 0, so the
        // trigger acts only once.
        car.brake = 0;
        trigger.SendMessage("OnTriggerEnter", car.GetComponent<Collider>());
        Run(0.1f);
        Assert.True(ai.enabled);
        Assert.Equal(0, car.brake);
    }
}
