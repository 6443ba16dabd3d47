/*
 * Builds each of the game's four scenes in code out of GameObjects and components, and wires the
 * references between them that the game's scripts read. Register ties scene indexes 0 to 3 to one
 * builder method each, so it has to run before any scene loads; the host calls it just before
 * loading index 0. The Make, Add, Bar, ControlButton, Children and Projectile helpers create,
 * parent and place objects. GamePlayScene calls Zombie, Tank, EnemyRobot and TrafficScene for the
 * enemies and traffic. Bullets, effects, enemies, civilians and other spare objects sit under an
 * inactive Prefabs root, while the live player, cameras, managers and UI sit at the scene root.
 */
using System.Linq;
using CnControls;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Utility;

/// <summary>
/// The game's scenes as their scene files hold them: the objects, names, tags and the values set in
/// the Inspector that the scripts read. Art is blank placeholders.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // Index 0 must stay the splash scene, because the host loads index 0 right after this
        // call.
        SceneManager.Register(0, "SplashScreen", SplashScreen);
        SceneManager.Register(1, "MainMenu", MainMenuScene);
        SceneManager.Register(2, "LevelSelection", LevelSelectionScene);
        SceneManager.Register(3, "GamePlay", GamePlayScene);
    }

    /// <summary>
    /// The parent is set before SetActive, and the local position and rotation are then reset, so a
    /// child sits exactly on its parent's origin wherever the parent is placed. An object made with
    /// active false, or placed under an inactive parent such as Prefabs, stays inactive in the
    /// hierarchy, so its components do not run until it and its parents are active.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        GameObject g = new GameObject(name);
        if (parent != null)
        {
            g.transform.SetParent(parent.transform);
            g.transform.localPosition = Vector3.zero;
            g.transform.localRotation = Quaternion.identity;
        }
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// This overload always creates an active object. It is used for spawn points and other placed
    /// markers; for example, SpawnPoint L on the rhino sits at (-1, 1, 2) relative to it.
    /// </summary>
    static GameObject Make(string name, GameObject parent, Vector3 localPosition)
    {
        GameObject g = Make(name, parent);
        g.transform.localPosition = localPosition;
        return g;
    }

    /// <summary>
    /// Returns a clip that carries only its name, so each sound field gets a distinct, named value.
    /// </summary>
    static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    /// <summary>
    /// Returns the new component rather than the object; callers reach the object through its
    /// gameObject.
    /// </summary>
    static T Add<T>(string name, GameObject parent, bool active = true) where T : Component, new()
    {
        return Make(name, parent, active).AddComponent<T>();
    }

    /// <summary>
    /// The slider's value starts at 0, and changing maxValue re-clamps it. A caller that wants a
    /// full bar has to set value after this call, because a value of 100 set before the maximum was
    /// raised would be clamped to the default maximum of 1.
    /// </summary>
    static Slider Bar(string name, GameObject parent, float max)
    {
        Slider slider = Add<Slider>(name, parent);
        slider.maxValue = max;
        return slider;
    }

    /// <summary>
    /// Each control button gets an Image on the same object as its Button, as the rhino's Left,
    /// Right and Jump controls do.
    /// </summary>
    static Button ControlButton(string name, GameObject parent)
    {
        Button button = Add<Button>(name, parent);
        button.gameObject.AddComponent<Image>();
        return button;
    }

    /// <summary>
    /// Names are zero-based and separated by a space. Children(x, "Power", 4, true) gives "Power 0"
    /// to "Power 3" in order, so each index in the returned array matches its name's suffix.
    /// </summary>
    static GameObject[] Children(GameObject parent, string name, int count, bool active)
    {
        GameObject[] made = new GameObject[count];
        for (int i = 0; i < count; i++)
            made[i] = Make(name + " " + i, parent, active);
        return made;
    }

    static Transform[] Transforms(GameObject[] objects)
    {
        return System.Array.ConvertAll(objects, g => g.transform);
    }

    static void SplashScreen()
    {
        // The splash scene holds one object, which carries StartNextScene.
        Make("SceneLoader").AddComponent<StartNextScene>();
    }

    static void MainMenuScene()
    {
        GameObject canvas = Make("Canvas");
        MainMenu menu = canvas.AddComponent<MainMenu>();
        menu.myAudio = canvas.AddComponent<AudioSource>();
        menu.play_Button_Anim = Make("PlayButton", canvas).AddComponent<Animator>();
        menu.LoadingDailog = Make("LoadingDialog", canvas, false).transform;
        // The loading bar is a child of LoadingDialog, which starts inactive, so the bar is hidden
        // along with it.
        menu.loadingSlider = Make("LoadingSlider", menu.LoadingDailog.gameObject).AddComponent<Image>();
        // Image's fillAmount defaults to 1, which would show the bar full, so it starts at 0 here.
        menu.loadingSlider.fillAmount = 0;
        menu.startBtnSound = Clip("StartButton");
    }

    static void LevelSelectionScene()
    {
        GameObject canvas = Make("Canvas");
        LevelSelection selection = canvas.AddComponent<LevelSelection>();
        selection.myAudio = canvas.AddComponent<AudioSource>();
        selection.LoadingDailog = Make("LoadingDialog", canvas, false).transform;
        selection.LoadingFiller = Make("LoadingFiller", selection.LoadingDailog.gameObject).AddComponent<Image>();
        selection.LoadingFiller.fillAmount = 0;
        selection.firstTenLevels = Make("FirstTenLevels", canvas);
        selection.lastTenLevels = Make("LastTenLevels", canvas);
        selection.levelBtns = new GameObject[20];
        // Level buttons are numbered from 1. At i = 9 the button is named "Level 10" and goes
        // under FirstTenLevels, and at i = 10 it is named "Level 11" and goes under LastTenLevels.
        // Every button starts non-interactable, and levelBtns keeps all 20 in order whichever
        // group holds them.
        for (int i = 0; i < 20; i++)
        {
            selection.levelBtns[i] = Make("Level " + (i + 1), i < 10 ? selection.firstTenLevels : selection.lastTenLevels);
            selection.levelBtns[i].AddComponent<Image>();
            selection.levelBtns[i].AddComponent<Button>().interactable = false;
        }
    }

    static void GamePlayScene()
    {
        // Prefabs is created inactive at the root, so everything parented under it stays inactive
        // in the hierarchy.
        GameObject prefabs = Make("Prefabs", null, false);
        GameObject hitEffect = Make("HitEffect", prefabs);
        GameObject blast = Make("Blast", prefabs);

        // The robot is the only player form built active. The rhino and car start inactive, and
        // all three carry the Player tag.
        GameObject robot = Make("Robot");
        robot.tag = "Player";
        robot.AddComponent<Animator>();
        robot.AddComponent<PlayerShootingControls>();
        robot.AddComponent<AudioSource>();
        robot.AddComponent<BoxCollider>();
        // CameraTarget must stay first in this list, because the main camera follows
        // robot.transform.GetChild(0); reordering the list would point the camera at another part.
        foreach (string part in new[] { "CameraTarget", "Body", "LeftArm", "RightArm", "Target" })
            Make(part, robot);

        GameObject rhino = Make("Rhino", null, false);
        rhino.tag = "Player";
        TigerController tiger = rhino.AddComponent<TigerController>();
        tiger.controller = rhino.AddComponent<CharacterController>();
        tiger.anim = rhino.AddComponent<Animator>();
        tiger.myAudio = rhino.AddComponent<AudioSource>();
        Make("CameraTarget", rhino);
        tiger.headCombatDamage = Make("HeadDamage", rhino, false);
        // There is one spawn point on each side, 1 unit left or right, 1 up and 2 forward of the
        // rhino.
        tiger.bullets_spawnPoints = new[] { Make("SpawnPoint L", rhino, new Vector3(-1, 1, 2)).transform, Make("SpawnPoint R", rhino, new Vector3(1, 1, 2)).transform };
        Make("Target", rhino);
        tiger.jumpAud = Clip("Jump");
        tiger.neckClip = Clip("Neck");
        tiger.footAudio = new[] { Clip("FootFR"), Clip("FootFL"), Clip("FootBR"), Clip("FootBL") };

        GameObject car = Make("PlayerCar", null, false);
        car.tag = "Player";
        PlayerCarController carController = car.AddComponent<PlayerCarController>();
        car.AddComponent<Rigidbody>().isKinematic = true;
        car.AddComponent<BoxCollider>();
        car.AddComponent<AudioSource>();
        Make("Target", car);
        carController.bullets_spawnPoints = new[] { Make("SpawnPoint L", car, new Vector3(-1, 1, 3)).transform, Make("SpawnPoint R", car, new Vector3(1, 1, 3)).transform };
        carController.deadPlayer = Make("DeadCar", prefabs);

        GameObject bulletEffect = Make("BulletEffect", prefabs);
        // PlayerBullet keeps PlayerBulletMover's own damage value, while PlayerBullet1 sets 20.
        // Both bullets last 2 seconds, and the missile lasts 3.
        PlayerBulletMover bullet = Projectile<PlayerBulletMover>("PlayerBullet", prefabs);
        bullet.Lifetime = 2;
        GameObject playerBullet = bullet.gameObject;
        PlayerBulletMover bullet1 = Projectile<PlayerBulletMover>("PlayerBullet1", prefabs);
        bullet1.damage = 20;
        bullet1.Lifetime = 2;
        MissileMover missile = Projectile<MissileMover>("Missile", prefabs);
        missile.Lifetime = 3;
        missile.Speed = 60;
        missile.damage = 40;
        missile.collisionEffect = hitEffect;
        // PlayerBullet and BulletEffect are the same objects for the rhino and the car. HitEffect
        // serves both missile kinds, and Blast serves GameManager, the tank and the traffic car.
        tiger.player_Bullet = playerBullet;
        tiger.player_Bullet1 = bullet1.gameObject;
        tiger.Missile = missile.gameObject;
        tiger.bulletEffect = bulletEffect;
        carController.player_Bullet = playerBullet;
        carController.bulletEffect = bulletEffect;

        // The gameplay Canvas starts inactive, so the bars, joystick and control sets under it are
        // hidden until it is turned on.
        GameObject canvas = Make("Canvas", null, false);
        GameObject bars = Make("Bars", canvas);
        GameObject joystick = Make("Joystick", canvas);
        joystick.AddComponent<Image>();
        Make("Stick", joystick).AddComponent<SimpleJoystick>();
        // RhinoControls starts inactive and RobotControls active, in keeping with the robot being
        // the form built active. ui.Controls lists them in the same robot, rhino order.
        GameObject rhinoControls = Make("RhinoControls", canvas, false);
        tiger.left = ControlButton("Left", rhinoControls);
        tiger.right = ControlButton("Right", rhinoControls);
        tiger.jumpSprite = ControlButton("Jump", rhinoControls);
        GameObject robotControls = Make("RobotControls", canvas);
        GameObject[] powerButtons = Children(robotControls, "Power", 4, true);
        // Each of the four power buttons starts non-interactable, with raycasts off on its Image
        // and an inactive Glow child.
        foreach (GameObject power in powerButtons)
        {
            power.AddComponent<Image>().raycastTarget = false;
            power.AddComponent<Button>().interactable = false;
            Make("Glow", power, false);
        }

        GameObject generalCanvas = Make("GeneralCanvas", null, false);
        GameObject generalUI = Make("GeneralUI", generalCanvas);
        // Only the robot icon starts active. The three icons follow the same robot, rhino, car
        // order as ui.players.
        Image[] dummy = { Add<Image>("RobotIcon", generalUI), Add<Image>("RhinoIcon", generalUI, false), Add<Image>("CarIcon", generalUI, false) };
        Image warning = Add<Image>("Warning", generalCanvas, false);
        GameObject rewardText = Make("RewardText", generalCanvas, false);
        rewardText.AddComponent<Text>();
        GameObject[] unlockImages = Children(generalCanvas, "UnlockImage", 4, false);

        GameObject dialogs = Make("DialogCanvas");
        GameObject winDialog = Make("WinDialog", dialogs, false);
        GameObject instructionBox = Make("InstructionBox", dialogs, false);
        // The hint text sits three levels down, under InstructionBox, then Panel, then Frame.
        Add<Text>("Hint", Make("Frame", Make("Panel", instructionBox)));
        GameObject initialDialogue = Make("InitialDialogue", dialogs, false);
        Fader fader = Make("Fader", dialogs).AddComponent<Fader>();
        fader.fadeImage = fader.gameObject.AddComponent<Image>();
        // The fader starts as transparent black so the screen begins clear, and Fader moves the
        // alpha from this starting value.
        fader.fadeImage.color = new Color(0, 0, 0, 0);

        GameObject rccCanvas = Make("RCCCanvas");
        GameObject rccCamera = Make("RCCCamera");
        rccCamera.AddComponent<Camera>();
        GameObject mainCamera = Make("Main Camera");
        // This tag is the one Unity's Camera.main looks up.
        mainCamera.tag = "MainCamera";
        mainCamera.AddComponent<Camera>();
        mainCamera.AddComponent<SmoothFollow>().target = robot.transform.GetChild(0);
        AudioSource music = mainCamera.AddComponent<AudioSource>();
        bl_MiniMap miniMap = Make("MiniMap").AddComponent<bl_MiniMap>();
        miniMap.m_Target = robot;

        GameObject levels = Make("Levels");
        // Level objects are numbered from 0, unlike the level buttons, and they start inactive.
        // Time and points both grow by 10 per level: Level 0 gets 120 and 50, Level 5 gets 170 and
        // 100, and Level 19 gets 310 and 240.
        for (int i = 0; i < 20; i++)
        {
            LevelStats stats = Add<LevelStats>("Level " + i, levels, false);
            stats.time = 120 + 10 * i;
            stats.pointsToWin = 50 + 10 * i;
        }
        GameObject playerPositions = Make("PlayerPositions");
        // The three positions lie along x at 0, 20 and 40.
        for (int i = 0; i < 3; i++)
            Make("Position " + i, playerPositions, new Vector3(20 * i, 0, 0));
        GameObject spawnPoints = Make("SpawnPoints");
        // Six spawn points lie at x = 50i - 125, which gives -125, -75, -25, 25, 75 and 125. They
        // are 50 apart, centred on 0, and all 150 forward.
        for (int i = 0; i < 6; i++)
            Make("SpawnPoint " + i, spawnPoints, new Vector3(50 * i - 125, 0, 150));

        Timer timer = Make("Timer").AddComponent<Timer>();
        // With a maximum of 1, the time bar clamps whatever it is given to the range 0 to 1.
        timer.timeSlider = Bar("TimeBar", bars, 1);

        GameObject uiObject = Make("UIManager");
        UIManager ui = uiObject.AddComponent<UIManager>();
        ui.instructionSound = uiObject.AddComponent<AudioSource>();
        ui.playerControls = robotControls;
        ui.Controls = new[] { robotControls, rhinoControls };
        ui.joyStick = joystick;
        ui.animObjects = Make("IntroClips", prefabs);
        ui.animObjects.AddComponent<AudioSource>();
        // Three inactive Clip children go under IntroClips. animClipsTime and animClipsText below
        // hold three entries each, in step with these children.
        Children(ui.animObjects, "Clip", 3, false);
        ui.animationClips = new GameObject[3];
        ui.animClipsTime = new[] { 3f, 3f, 3f };
        ui.animClipsText = new[] { "Move with the joystick", "Shoot the enemies before time runs out", "Transform to rhino or car" };
        ui.instructionBox = instructionBox;
        ui.PauseDialouge = Make("PauseDialog", dialogs, false);
        ui.LoadingDialouge = Make("LoadingDialog", dialogs, false);
        ui.WinDialouge = winDialog;
        ui.Next = Make("Next", winDialog);
        ui.LoseDialouge = Make("LoseDialog", dialogs, false);
        ui.unlockImages = unlockImages;
        ui.powerButtons = powerButtons;
        ui.dummy = dummy;
        ui.dummyImages = new[] { new Sprite(), new Sprite(), new Sprite() };
        ui.lockImage = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite() };
        // The points, XP and power bars run from 0 to 1, while the health bar runs from 0 to 100.
        ui.levelPoints = Bar("PointsBar", bars, 1);
        ui.XP = Bar("XPBar", bars, 1);
        ui.powerBar = Bar("PowerBar", bars, 1);
        ui.inGameRewardTxt = rewardText;
        ui.unlockPowers = Add<Text>("UnlockPowers", generalCanvas);
        ui.winAud = Clip("Win");
        ui.loseAud = Clip("Lose");
        ui.stopAudios = new[] { music };
        ui.skipButton = Make("SkipButton", dialogs, false);
        ui.gainedPTS = Add<Text>("GainedPoints", bars);
        ui.totalPTS = Add<Text>("TotalPoints", bars);
        // There are two story lines and two story Text fields, so ss and initialStory have the
        // same length.
        ui.ss = new[] { "The city is overrun.", "Only you can stop them." };
        ui.initialStory = new[] { Add<Text>("Story 0", initialDialogue), Add<Text>("Story 1", initialDialogue) };
        ui.okBtn = Make("OK", initialDialogue, false);
        ui.initialDialogue = initialDialogue;
        ui.players = new[] { robot, rhino, car };

        GameObject managerObject = Make("GameManager");
        GameManager manager = managerObject.AddComponent<GameManager>();
        manager.myAudio = managerObject.AddComponent<AudioSource>();
        manager.roadCollider = Make("Road").AddComponent<MeshCollider>();
        manager.transformation = Make("Transformation", prefabs);
        // CarTransform must be created before RobotTransform, because the next line reaches it as
        // GetChild(0) to add its Animator.
        Make("CameraTarget", Make("CarTransform", manager.transformation, false));
        manager.transformation.transform.GetChild(0).gameObject.AddComponent<Animator>();
        Make("RobotTransform", manager.transformation, false).AddComponent<Animator>();
        manager.bars = bars;
        manager.joyStick = joystick;
        manager.canvas = new[] { canvas, generalCanvas };
        manager.generalUI = generalUI.transform;
        manager.rcc_Canvas = rccCanvas;
        manager.rcc_Camera = rccCamera;
        manager.mainCamera = mainCamera;
        manager.warning = warning;
        manager.robotPlayer = robot;
        manager.crocPlayer = rhino;
        manager.carPlayer = car;
        manager.blast = blast;
        manager.Levels = levels;
        manager.playerPosition = playerPositions;
        manager.totalXP = 5000;
        // The health bar, its value and playerHealth all start at 100. The value is set only after
        // Bar has raised the maximum.
        manager.HealthSlider = Bar("HealthBar", bars, 100);
        manager.HealthSlider.value = 100;
        manager.playerHealth = 100;
        manager.alwaysActiveEnemies = 3;
        manager.enemyCounter = 3;
        manager.spawnPoints = spawnPoints.transform;
        // The enemy kinds are listed in the order zombie, tank, robot, and each is built under
        // Prefabs.
        manager.enemies = new[] { Zombie(prefabs), Tank(prefabs, blast, hitEffect), EnemyRobot(prefabs) };
        manager.timerRef = timer;
        manager.miniMap = miniMap.gameObject;
        manager.bl_MiniMap = miniMap;
        manager.transformAudio = new[] { Clip("ToRhino"), Clip("ToRobot"), Clip("ToCar"), Clip("CarToRobot") };
        manager.civilians = Make("Civilians", prefabs);
        // Three civilians go under Prefabs at x 0, 10 and 20, with z 40. CiviliansAI.GetDamage
        // fetches the Animator from its own object, so each civilian needs an Animator beside its
        // CiviliansAI.
        for (int i = 0; i < 3; i++)
        {
            GameObject civilian = Make("Civilian " + i, manager.civilians, new Vector3(10 * i, 0, 40));
            civilian.tag = "Civilian";
            civilian.AddComponent<Animator>();
            civilian.AddComponent<BoxCollider>();
            civilian.AddComponent<CiviliansAI>();
        }
        TrafficScene(manager, prefabs);
        // The moving object is placed 30 up and 100 forward, turned 90 degrees about the vertical
        // axis, with speed 5.
        NewBehaviourScript mover = Make("MovingObject", null, new Vector3(0, 30, 100)).AddComponent<NewBehaviourScript>();
        mover.transform.rotation = Quaternion.Euler(0, 90, 0);
        mover.speed = 5;
    }

    /// <summary>
    /// Every projectile gets a Rigidbody and a SphereCollider beside its mover component and is
    /// placed under Prefabs.
    /// </summary>
    static T Projectile<T>(string name, GameObject prefabs) where T : Component, new()
    {
        GameObject projectile = Make(name, prefabs);
        projectile.AddComponent<Rigidbody>();
        projectile.AddComponent<SphereCollider>();
        return projectile.AddComponent<T>();
    }

    static void Enemy(GameObject enemy, string tag)
    {
        // EnemyFireGroundedRobot reads SpawnLocation and bl_MiniMapItem from its own object when
        // the enemy dies, so these components have to sit on the enemy's root object.
        enemy.tag = tag;
        enemy.AddComponent<SpawnLocation>();
        enemy.AddComponent<bl_MiniMapItem>();
    }

    static Transform Zombie(GameObject prefabs)
    {
        GameObject zombie = Make("Zombie", prefabs);
        Enemy(zombie, "Enemy");
        zombie.AddComponent<NavMeshAgent>();
        zombie.AddComponent<Animator>();
        zombie.AddComponent<BoxCollider>();
        ZombieAI ai = zombie.AddComponent<ZombieAI>();
        // The zombie has 50 health, a range of 900 and is worth 10 points. The tank is worth 20,
        // the enemy robot 30 and the traffic car 5.
        ai.enemyHealth = 50;
        ai.maxRange = 900;
        ai.destroyPoints = 10;
        ai.bloodeffect = Make("Blood", prefabs);
        Make("Body", zombie);
        // The hand's trigger collider carries ZombieCombat with damage 10, separate from the solid
        // BoxCollider on the root.
        ZombieCombat hand = Add<ZombieCombat>("Hand", zombie);
        hand.damage = 10;
        hand.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        // BloodPoint marks a spot 1.5 units above the zombie's origin.
        Make("BloodPoint", zombie, new Vector3(0, 1.5f, 0));
        return zombie.transform;
    }

    static Transform Tank(GameObject prefabs, GameObject blast, GameObject hitEffect)
    {
        GameObject tank = Make("Tank", prefabs);
        Enemy(tank, "EnemyTank");
        tank.AddComponent<Rigidbody>();
        tank.AddComponent<BoxCollider>();
        EnemyTank enemyTank = tank.AddComponent<EnemyTank>();
        // One Material is shared by 31 renderers: the body plus the parts list. The loop grows
        // that list from the 2 turret parts to 9, 16, 23 and then 30 with the 4 tracks of 7
        // wheels.
        Material paint = new Material();
        Add<MeshRenderer>("Body", tank).materials = new[] { paint };
        GameObject turret = Make("Turret", tank);
        GameObject[] parts = Children(turret, "Part", 2, true);
        for (int i = 0; i < 4; i++)
            parts = parts.Concat(Children(Make("Track " + i, tank), "Wheel", 7, true)).ToArray();
        foreach (GameObject part in parts)
            part.AddComponent<MeshRenderer>().materials = new[] { paint };
        MissileMover rocket = Projectile<MissileMover>("TankRocket", prefabs);
        rocket.Speed = 40;
        rocket.damage = 15;
        rocket.Lifetime = 3;
        rocket.collisionEffect = hitEffect;
        enemyTank.rocket = rocket.gameObject;
        enemyTank.WeaponsPivot = new[] { Make("WeaponPivot", tank, new Vector3(0, 2, 3)) };
        enemyTank.mainCanvas = Make("HealthCanvas", tank);
        // The health bar is set full at 100, matching tankHealth.
        enemyTank.healthSlider = Bar("HealthBar", enemyTank.mainCanvas, 100);
        enemyTank.healthSlider.value = 100;
        enemyTank.maxRange = 1600;
        enemyTank.tankHealth = 100;
        enemyTank.fireRate = 2;
        enemyTank.destroyPoints = 20;
        enemyTank.blast = blast;
        enemyTank.damageMat = new[] { new Material { name = "Burnt" } };
        enemyTank.destroyedMesh = Make("TankWreck", prefabs);
        return tank.transform;
    }

    static Transform EnemyRobot(GameObject prefabs)
    {
        GameObject robot = Make("EnemyRobot", prefabs);
        Enemy(robot, "Enemy");
        EnemyRobotShooter shooter = robot.AddComponent<EnemyRobotShooter>();
        shooter.rgb = robot.AddComponent<Rigidbody>();
        shooter.rgb.isKinematic = true;
        shooter.agent = robot.AddComponent<NavMeshAgent>();
        // EnemyFireGroundedRobot triggers death through GetComponent<EnemyRobotMover>().animator,
        // so this mover has to be on the same root and its animator field filled.
        shooter.eRM = robot.AddComponent<EnemyRobotMover>();
        shooter.eRM.animator = robot.AddComponent<Animator>();
        shooter.eFG = robot.AddComponent<EnemyFireGroundedRobot>();
        // The enemy robot has 1000 health and is worth 30 points.
        shooter.eFG.enemyHealth = 1000;
        shooter.eFG.destroyPoints = 30;
        // The root gets a trigger sphere, while the Body child, tagged RobotEnemy rather than
        // Enemy, carries the solid box.
        robot.AddComponent<SphereCollider>().isTrigger = true;
        GameObject body = Make("Body", robot);
        body.tag = "RobotEnemy";
        body.AddComponent<BoxCollider>();
        shooter.wayPoint = new EnemyRobotShooter.WayPoints();
        shooter.bulletSpawnPoint = Make("BulletSpawnPoint", robot, new Vector3(0, 2, 1)).transform;
        PlayerBulletMover bullet = Projectile<PlayerBulletMover>("EnemyBullet", prefabs);
        bullet.Speed = 0;
        bullet.damage = 0;
        bullet.Lifetime = 2;
        shooter.bulletParticle = bullet.gameObject;
        shooter.bulletSpeed = 60;
        shooter.isWalker = true;
        return robot.transform;
    }

    static void TrafficScene(GameManager manager, GameObject prefabs)
    {
        GameObject traffic = Make("Traffic");
        manager.g = traffic.AddComponent<TSTrafficSpawner>();
        // Unused cars are parked 1000 units behind the origin.
        manager.g.unusedCarsPosition = new Vector3(0, 0, -1000);
        TSMainManager lanes = traffic.AddComponent<TSMainManager>();
        // There is one lane with two points. The sudden-brake trigger below refers to lane 0,
        // point 1, so both indexes have to stay within this array.
        lanes.lanes = new[] { new TSLane { points = new[] { new TSPoint(), new TSPoint() } } };

        // The traffic car is built active at the root, 80 forward, and not under Prefabs.
        GameObject car = Make("TrafficCar", null, new Vector3(0, 0, 80));
        car.tag = "TrafficCar";
        CarDamageNew damage = car.AddComponent<CarDamageNew>();
        damage.rgb = car.AddComponent<Rigidbody>();
        damage.mini_Map = car.AddComponent<bl_MiniMapItem>();
        damage.destroyedCar = Make("CarWreck", prefabs);
        damage.blast = manager.blast;
        damage.destroyPoints = 5;
        car.AddComponent<TSSimpleCar>();
        car.AddComponent<TSTrafficAI>();
        car.AddComponent<TSNavigation>();
        Make("Player Sensor", car);
        GameObject[] wheels = Children(car, "Wheel", 4, true);
        damage.wheelScript = new TSSimpleCar_Wheel[4];
        // wheelScript[i] holds the wheel component of the child named "Wheel i", in child order.
        // Each wheel also gets a WheelCollider with radius 0.4.
        for (int i = 0; i < 4; i++)
        {
            wheels[i].AddComponent<WheelCollider>().radius = 0.4f;
            wheels[i].AddComponent<ITSWheelSize>();
            damage.wheelScript[i] = wheels[i].AddComponent<TSSimpleCar_Wheel>();
        }

        // The sudden-brake trigger sits 120 forward, beyond the traffic car at 80, on a trigger
        // box collider.
        TSEventTriggerSuddenBrake brake = Make("SuddenBrake", traffic, new Vector3(0, 0, 120)).AddComponent<TSEventTriggerSuddenBrake>();
        brake.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        brake.manager = lanes;
        brake.startingPoint = new TSPointReference { lane = 0, point = 1 };
    }
}
