/*
 * Start reads the chosen level, spawns the user tank on BLUE and the level's number of AI tanks on
 * RED, and connects the camera, buttons and input to the user tank. Tanks get rising owner ids and
 * are kept in aliveTankDic. TankDestroyed removes dead tanks, ends the game when the user dies or
 * RED is empty, and on the last level spawns a new AI tank instead of declaring a win. EndGame
 * updates the play counters, achievements and analytics one frame later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Single scene: the user's tank against the stage's computer tanks; GameManager's fields are its HUD.
/// </summary>
public class SingleGameManager : GameManager
{
    private static SingleGameManager instance;
    public Dictionary<int, TankController> aliveTankDic = new Dictionary<int, TankController>();
    public SingleMenuPanel singleMenuPanel;
    [SerializeField]
    private TankControllerUser userTankPrefab;
    [SerializeField]
    private TankControllerAI aiTankPrefab;
    [SerializeField]
    private MapInfomer mapInfomer;
    [SerializeField]
    private CameraFollower cameraFollower;
    [SerializeField]
    private ButtonManager buttonManager;
    [SerializeField]
    private ResultPanel resultPanel;
    private TankControllerUser userTank;
    private Tank userTankData;
    private int level;
    private int lastOwnerId;
    private int spawnedAICount;
    private float startTime;
    private bool isGameOver;

    public static SingleGameManager Instance
    {
        get { return instance; }
    }

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        level = CommonData.curSelectedSingleLevel;
        int enermyCount = CommonFunction.GetSingleEnermyCntByLevel(level);
        EffectManager.Instance.SetRoomParticleTr(particlePoolTr);
        // One user tank plus the enemies: level 3 expects 2 + 1 = 3 tanks.
        EffectManager.Instance.SetExpectedTankCountPerOneScene(enermyCount + 1);

        userTank = (TankControllerUser)SpawnTank(userTankPrefab, CommonData.curSelectedUserTank, AIType.USER, Team.BLUE);
        userTankData = userTank.tank;
        for (int i = 0; i < enermyCount; i++)
        {
            SpawnAITank();
        }

        cameraFollower.SetTargetGameObject(userTank, userTank.transform, userTank.bulletFirePosTr, userTank.magCameraPosTr);
        buttonManager.SetUserTank(userTank, cameraFollower);
        moveJoystick.axisEvent += userTank.OnMoveUserTank;
        turretTPad.axisEvent += userTank.OnTurretUserTank;
        SetAutoFireButton();
        startTime = Time.time;
    }

    private void SpawnAITank()
    {
        // Cycles through the five NameOfTank values in order, so the sixth AI tank is a Panther
        // again.
        NameOfTank nameOfTank = (NameOfTank)(spawnedAICount % 5);
        SpawnTank(aiTankPrefab, nameOfTank, AIType.AI, Team.RED);
        spawnedAICount++;
    }

    private TankController SpawnTank(TankController prefab, NameOfTank nameOfTank, AIType aiType, Team team)
    {
        Tank tank = (aiType == AIType.USER) ? TankDataManager.Instance.GetUserTank() : TankDataManager.Instance.GetTankByNameOfTank(nameOfTank);
        // Pre-increment makes ids start at 1 and rise by one on every spawn, later last-level
        // spawns included. Ids are never reused within the scene, so the Add below never meets an
        // existing key.
        tank.ownerId = ++lastOwnerId;
        tank.gameType = GameType.Single;
        tank.aiType = aiType;
        tank.team = team;
        if (aiType != AIType.USER)
        {
            // Computer tanks get names such as "Tiger 3" and the RU nation.
            tank.userName = string.Format("{0} {1}", nameOfTank, tank.ownerId);
            tank.nation = Nations.RU;
            tank.country = tank.nation.ToString();
        }

        // 컴퓨터 탱크는 옆으로 6 씩 떨어져서 나오고, 두 진영은 서로 마주봄
        Vector3 point = mapInfomer.GetSinglezeroPoint(aiType) + Vector3.right * (6.0f * (spawnedAICount % 5));
        // The offset uses spawnedAICount before SpawnAITank increments it, so AI tanks sit 0, 6,
        // 12, 18 and 24 to the right and the sixth returns to 0; the user tank, spawned first,
        // gets 0. lookAt takes the other side's spawn point with this tank's own x, so each tank
        // faces straight across.
        Vector3 lookAt = mapInfomer.GetSinglezeroPoint(aiType == AIType.USER ? AIType.AI : AIType.USER);
        lookAt.x = point.x;
        TankController tankController = Instantiate(prefab, point, Quaternion.LookRotation(lookAt - point), tankPool);
        tankController.GetComponent<TankPainter>().SetTankColor(team);
        tankController.Init(tank);
        aliveTankDic.Add(tank.ownerId, tankController);
        return tankController;
    }

    private void Update()
    {
        if (userTankData == null)
        {
            return;
        }
        if (!isGameOver)
        {
            // The timer counts up in whole seconds and stops changing at game over.
            int playSec = (int)(Time.time - startTime);
            SetTimerText(playSec);
        }
        redCountText.text = CountAlive(Team.RED).ToString();
        blueCountText.text = CountAlive(Team.BLUE).ToString();

        // The skill button shows once the burst count reaches the max, and stays hidden after game
        // over.
        bool isSkillReady = userTankData.curBurstEnermyCountForSkill >= userTankData.maxBurstEnermyCountForSkill;
        SetSkillButton(isSkillReady && !isGameOver);
    }

    private int CountAlive(Team team)
    {
        // Dead tanks still in the dictionary are not counted.
        return aliveTankDic.Values.Count(tankController => tankController.tank.team == team && tankController.tank.tankStatus == TankStatus.isAlive);
    }

    public void PlayButtonSound()
    {
        buttonAudioSource.Play();
    }

    public void TankDestroyed(Team team)
    {
        // Removes every dead tank, whichever team it is on. ToList copies the matches first,
        // because removing from a dictionary while enumerating it would throw.
        foreach (KeyValuePair<int, TankController> pair in aliveTankDic.Where(p => p.Value.tank.tankStatus == TankStatus.isDead).ToList())
        {
            aliveTankDic.Remove(pair.Key);
            pair.Value.Clean();
        }
        if (isGameOver)
        {
            return;
        }

        // The user's death is checked first, so if the last enemy and the user die in the same
        // call, the result is a loss.
        if (userTankData.tankStatus == TankStatus.isDead)
        {
            StartCoroutine(EndGame(GameStatus.Lose));
        }
        else if (CountAlive(Team.RED) == 0)
        {
            // 마지막 스테이지는 끝이 없음
            if (level >= CommonData.maxSingleLevel)
            {
                // Spawns a single replacement, matching GetSingleEnermyCntByLevel returning 1 at
                // this level, so on the last level the match ends only when the user dies.
                SpawnAITank();
            }
            else
            {
                StartCoroutine(EndGame(GameStatus.Win));
            }
        }
    }

    // 다음 프레임에 끝냄: 마지막 탄이 공격자의 킬을 센 뒤
    private IEnumerator EndGame(GameStatus status)
    {
        // The flag is set before the yield, so a TankDestroyed call in the frame of waiting cannot
        // start a second EndGame.
        isGameOver = true;
        yield return null;
        bool isWin = (status == GameStatus.Win);
        resultPanel.Init(status, (int)(Time.time - startTime), userTankData.killCount);
        CommonData.playGameCnt += 1;
        CommonData.playSingleGameCnt += 1;
        if (isWin)
        {
            CommonData.singleGameClear += 1;
        }
        else
        {
            CommonData.singleGameFailed += 1;
            // A loss also sends the Dead achievement event with the default value 1.
            AchEventListener.Instance.SendEvent(AchievementEventType.Dead);
        }
        SendSinglePlayEnd(isWin, false);
    }

    public void SendSinglePlayEnd(bool isComplete, bool isQuit)
    {
        // The elapsed time is measured when this method is called, not when the game ended.
        AnalyticsManager.SendSingleplayEnd(level, (int)(Time.time - startTime), userTankData.killCount, isComplete, isQuit, userTank.guidedSkillCount, userTank.uniqueSkillCount);
    }
}
