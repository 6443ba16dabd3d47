/*
 * Exercises the rhino form, which is TigerController on crocPlayer, and the player car: stick
 * movement and turning, dropping height, firing while a button is held, punches and charges,
 * sounds from animation events, and the timed control lock. StartAsRhino loads level 1, takes the
 * first SimpleJoystick, swaps to the rhino and waits 2.6 s for the swap to finish before it
 * fetches the controller. Tests then set the stick with SetStick and call the controller's button
 * handlers directly.
 */
using CnControls;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FormTests : GameTest
{
    /// <summary>
    /// These fields are filled by StartAsRhino or by the car test. xUnit builds a new instance for
    /// each test, so nothing carries over between tests.
    /// </summary>
    GameManager gm;
    TigerController tiger;
    SimpleJoystick stick;

    void StartAsRhino()
    {
        gm = StartLevel(1);
        stick = gm.joyStick.GetComponentsInChildren<SimpleJoystick>()[0];
        gm.Transformation(0);
        Run(2.6f);
        tiger = gm.crocPlayer.GetComponent<TigerController>();
    }

    [Fact]
    public void RhinoTurnsAndRunsWithTheStick()
    {
        StartAsRhino();
        Transform rhino = tiger.transform;
        // A full forward stick moves the rhino 25 units along z in one second, keeps y at 0 and
        // sets Walk to 1. One 0.02 s step runs before the starting point is recorded.
        stick.SetStick(0, 1);
        Run(0.02f);
        Vector3 from = rhino.position;
        Run(1);
        Assert.Equal(25, rhino.position.z - from.z, 0.1);
        Assert.Equal(0, rhino.position.y);
        Assert.Equal(1, tiger.anim.GetFloat("Walk"));

        // Heading is atan2(x, z) in degrees from +z. Stick (1, 0.8) held for one second turns the
        // heading to 40 with Turn at 1. Stick (0.5, 0.8) then covers only 2.4 units in a second.
        stick.SetStick(1, 0.8f);
        Run(1);
        Assert.Equal(40, System.Math.Atan2(rhino.forward.x, rhino.forward.z) * 180 / System.Math.PI, 0.1);
        Assert.Equal(1, tiger.anim.GetFloat("Turn"));
        stick.SetStick(0.5f, 0.8f);
        from = rhino.position;
        Run(1);
        Assert.Equal(2.4f, (rhino.position - from).magnitude, 0.1);

        stick.SetStick(0, 0);
        // With the stick released and the rhino lifted to y 10, one 0.02 s step brings it to y 5.
        rhino.position = new Vector3(0, 10, 0);
        Run(0.02f);
        Assert.Equal(5, rhino.position.y, 0.1);
    }

    [Fact]
    public void RhinoFiresFromBothPointsUntilReleased()
    {
        StartAsRhino();
        // Holding fire spawns the first bullet at spawn point 0. Bullets expire after about 2.5 s
        // while new ones keep coming, and none remain 2.1 s after release.
        tiger.FireBullet(true);
        PlayerBulletMover bullet = Find<PlayerBulletMover>();
        Assert.Equal(tiger.bullets_spawnPoints[0].position, bullet.transform.position);
        Run(2.5f);
        Assert.False(bullet);
        Assert.NotNull(Find<PlayerBulletMover>());
        tiger.FireBullet(false);
        Run(2.1f);
        Assert.Null(Find<PlayerBulletMover>());

        // The second gun's bullets deal 20 damage. Missiles appear while that button is held and
        // are all gone 3.1 s after release.
        tiger.FireBullet1(true);
        Assert.Equal(20, Find<PlayerBulletMover>().damage);
        tiger.FireBullet1(false);
        tiger.FireMissile(true);
        Run(3.5f);
        Assert.NotNull(Find<MissileMover>());
        tiger.FireMissile(false);
        Run(3.1f);
        Assert.Null(Find<MissileMover>());
        Assert.Null(Find<PlayerBulletMover>());
    }

    [Fact]
    public void RhinoPunchesHoldMovementAndAttacksPush()
    {
        StartAsRhino();
        Transform rhino = tiger.transform;
        // A right punch holds the rhino in place even with the stick forward. The RightPaw event
        // turns on headCombatDamage, and movement resumes between 0.4 and 0.6 s after it.
        tiger.Attack();
        Assert.True(tiger.anim.GetBool("Attack"));
        stick.SetStick(0, 1);
        tiger.RightPunch();
        Assert.True(tiger.anim.GetBool("Right"));
        Vector3 from = rhino.position;
        Run(1);
        Assert.Equal(from, rhino.position);
        tiger.SendMessage("RightPaw");
        Assert.True(tiger.headCombatDamage.activeSelf);
        Run(0.4f);
        Assert.Equal(from, rhino.position);
        Run(0.2f);
        Assert.NotEqual(from, rhino.position);

        stick.SetStick(0, 0);
        tiger.LeftPunch();
        Assert.True(tiger.anim.GetBool("Left"));
        // AttackForward plays jumpAud at pitch 1 and pushes the rhino 50 units in a second. With
        // the stick at rest it stands still again once the push has ended.
        tiger.StopEffect();
        tiger.SendMessage("AttackForward");
        Assert.Same(tiger.jumpAud, tiger.myAudio.lastClip);
        Assert.Equal(1, tiger.myAudio.pitch);
        from = rhino.position;
        Run(1);
        Assert.Equal(50, (rhino.position - from).magnitude, 0.1);
        Run(1.1f);
        from = rhino.position;
        Run(1);
        Assert.Equal(from, rhino.position);

        // Each footstep event, FR, FL, BR and BL, plays footAudio at index 0 to 3 in that order,
        // at pitch 2.
        string[] steps = { "FR", "FL", "BR", "BL" };
        for (int i = 0; i < 4; i++)
        {
            tiger.SendMessage(steps[i]);
            Assert.Same(tiger.footAudio[i], tiger.myAudio.lastClip);
            Assert.Equal(2, tiger.myAudio.pitch);
        }
        tiger.Neck();
        Assert.Same(tiger.neckClip, tiger.myAudio.lastClip);
    }

    [Fact]
    public void LockingAControlMarksItAndLocksTheOthersForThreeSeconds()
    {
        StartAsRhino();
        // Locking control 1 disables the right button and turns it red, and disables the jump
        // button, while the left button stays usable. All of them are white and usable again after
        // 3.1 s.
        tiger.LockControls(1);
        tiger.FireBullet(false);
        Assert.False(tiger.right.interactable);
        Assert.Equal(Color.red, tiger.right.GetComponent<Image>().color);
        Assert.False(tiger.jumpSprite.interactable);
        Assert.True(tiger.left.interactable);
        Run(3.1f);
        Assert.True(tiger.right.interactable);
        Assert.Equal(Color.white, tiger.right.GetComponent<Image>().color);
        Assert.True(tiger.jumpSprite.interactable);

        // With UnlockAnim3 set, locking 0 and then 2 turns the left and jump buttons red, and both
        // are white again after 3.1 s.
        PlayerPrefs.SetInt("UnlockAnim3", 1);
        tiger.LockControls(0);
        Assert.False(tiger.left.interactable);
        Assert.Equal(Color.red, tiger.left.GetComponent<Image>().color);
        tiger.LockControls(2);
        Assert.Equal(Color.red, tiger.jumpSprite.GetComponent<Image>().color);
        Run(3.1f);
        Assert.True(tiger.left.interactable);
        Assert.Equal(Color.white, tiger.left.GetComponent<Image>().color);
        Assert.Equal(Color.white, tiger.jumpSprite.GetComponent<Image>().color);
    }

    [Fact]
    public void PlayerCarFiresUntilReleasedAndWrecksAtNoHealth()
    {
        gm = StartLevel(1);
        // The car form takes about 3.1 s to appear; after that it fires the same way as the rhino.
        gm.Transformation(2);
        Run(3.1f);
        PlayerCarController car = gm.carPlayer.GetComponent<PlayerCarController>();
        car.FireBullet(true);
        PlayerBulletMover bullet = Find<PlayerBulletMover>();
        Assert.Equal(car.bullets_spawnPoints[0].position, bullet.transform.position);
        Run(2.5f);
        Assert.False(bullet);
        Assert.NotNull(Find<PlayerBulletMover>());
        car.FireBullet(false);
        Run(2.5f);
        Assert.Null(Find<PlayerBulletMover>());

        // Two short holds, 0.1 s and 0.55 s, fire 6 bullets in all. Each found bullet is
        // deactivated before the next search because FindObjectOfType skips inactive objects, so
        // every bullet is counted once.
        car.FireBullet(true);
        Run(0.1f);
        car.FireBullet(false);
        car.FireBullet(true);
        Run(0.55f);
        car.FireBullet(false);
        int fired = 0;
        for (PlayerBulletMover b; b = Find<PlayerBulletMover>(); fired++)
            b.gameObject.SetActive(false);
        Assert.Equal(6, fired);

        // At zero health the car is destroyed within 0.04 s.
        gm.playerHealth = 0;
        Run(0.04f);
        Assert.False(car);
    }

    [Fact]
    public void SmallScriptsMoveAndDraw()
    {
        StartLevel(1);
        // NewBehaviourScript moves 10 units toward -z in 2 s. ITSWheelSize draws a yellow wire
        // sphere of radius 0.4 at its own position, checked as the last recorded sphere.
        NewBehaviourScript mover = Find<NewBehaviourScript>();
        Vector3 from = mover.transform.position;
        Run(2);
        Assert.Equal((from + new Vector3(0, 0, -10)).ToString(), mover.transform.position.ToString());

        ITSWheelSize wheel = Find<ITSWheelSize>();
        wheel.SendMessage("OnDrawGizmos");
        Assert.Equal(System.Tuple.Create(wheel.transform.position, 0.4f, Color.yellow), Gizmos.wireSpheres[Gizmos.wireSpheres.Count - 1]);
    }
}
