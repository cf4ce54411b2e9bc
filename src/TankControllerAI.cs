/*
 * Each frame, this computer tank finds the nearest enemy in SingleGameManager's live tank table
 * and steers toward it through OnMoveUserTank. It calls FireCannon when the shot lines up, and it
 * does nothing until Init has given it a tank and made that tank alive.
 */
using UnityEngine;
using TouchControlsKit;

// 컴퓨터 탱크: 가장 가까운 적에게 돌아서 다가가고, 장전되면 쏨
public class TankControllerAI : TankController
{
    // 이 거리 안에서는 멈춰서 쏨
    [SerializeField]
    private float stopDistance = 15.0f;
    // 이 거리와 각도 안에 적이 있으면 쏨
    [SerializeField]
    private float fireDistance = 30.0f;
    [SerializeField]
    private float fireAngle = 3.0f;

    public override void Init(Tank _tank)
    {
        base.Init(_tank);
        MakeTankAlive();
    }

    protected override void Update()
    {
        base.Update();
        if (tank == null || tank.tankStatus != TankStatus.isAlive)
        {
            return;
        }
        Transform target = CommonFunction.GetNearestEnermyObject(tank.team, transform.localPosition, SingleGameManager.Instance.aliveTankDic);
        if (target == null)
        {
            // With no enemy left, a zero input with the Ended phase stops the tank.
            OnMoveUserTank(0, 0, ETouchPhase.Ended);
            return;
        }

        Vector3 direction = target.position - transform.position;
        direction.y = 0;
        Vector3 forward = transform.forward;
        // This is the signed angle to the target in degrees, positive to the right: a heading of
        // (0,0,1) and a direction of (1,0,0) give a cross y of 1 and a dot of 0, so atan2 gives
        // 90.
        float angle = Mathf.Rad2Deg * (float)System.Math.Atan2(Vector3.Cross(forward, direction).y, Vector3.Dot(forward, direction));
        float drive = (direction.magnitude > stopDistance) ? 0.5f : 0.0f;
        // Steering saturates beyond one degree, so an angle of 90 turns fully while an angle of
        // 0.5 turns at half input.
        OnMoveUserTank(Mathf.Clamp(angle, -1.0f, 1.0f), drive, ETouchPhase.Moved);

        if (direction.magnitude < fireDistance && Mathf.Abs(angle) < fireAngle && tank.curCoolTime >= tank.maxCoolTime)
        {
            FireCannon();
        }
    }
}
