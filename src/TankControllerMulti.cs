/*
 * Networked tank controller for multiplayer, built on Photon. The owning client sends cannon and
 * super-skill shots as RPCs to all clients, and each client snaps the tank to the sender's local
 * pose before firing; death is also broadcast from the owner. OnPhotonSerializeView streams stats
 * and pose from the owner, and remote copies ease toward the received pose in Update. Update and
 * LateUpdate do nothing until isFirstSet is set by Init or by the first received state. After a
 * death, remote copies hide the tank for 5.5 seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class TankControllerMulti : TankController
{
	// 앞선 데이터들을 친구들에게 전송하기 위한 boxing
	[SerializeField]
	private CapsuleCollider[] capsuleCollders;
	private Rigidbody tankRigidBody;
	private MultiGameManager mgm;
	private PhotonView photonView;
	private Vector3 nextPos;
	private Quaternion nextRot;
	private Quaternion nextTurretRot;
	private Quaternion nextCannonRot;
	private bool isFirstSet;
	[SerializeField]
	private MapMarker mapMaker;
	private Transform[] tankComponents;
	
	private void Awake() {
		capsuleCollders = GetComponents<CapsuleCollider>();
		tankRigidBody = GetComponent<Rigidbody>();
		mgm = MultiGameManager.Instance;
		photonView = GetComponent<PhotonView>();
		tank = new Tank();
		// Caches only the direct children, so HideTank can switch them on and off.
		tankComponents = new Transform[transform.childCount];
		int tempIdx = 0;
		foreach(Transform tr in transform) {
			tankComponents[tempIdx] = tr;
			tempIdx++;
		}
	}
	
	// 탱크의 생명 주기를 시작함, 즉 다시 살아남(재정비를 확인하기 위함). 이 코드는 한명의 유저에게만 실행됨
	public override void Init(Tank tank) {
		base.Init(tank);
		MakeTankAlive();
		if(photonView.isMine) {
			Destroy(GetComponent<MapMarker>());
		}
		isFirstSet = true;
	}
	
	// 적 탱크를 파괴함(스코어를 확인하기 위함). 이 코드는 한명의 유저에게만 실행 됨
	public override void BurstEnermy(TankController enermy) {
		base.BurstEnermy(enermy);
		// Kills are counted only on the owning client and only against the other team. The combo
		// announcement below runs on every client.
		if(photonView.isMine && enermy.tank.team != tank.team) {
			tank.killCount += 1;
			CommonData.multiGameDestroyTank += 1;
			CommonData.multiGameKillTank += 1;
		}
		if(tank.comboHitCount > 1) {
			string comboText = null;
			NameOfClip voice;
			AchievementEventType achEvent;
			CommonFunction.OutIngameComboResult(tank.comboHitCount, out comboText, out voice, out achEvent);
			if(!string.IsNullOrEmpty(comboText)) {
				mgm.SetShowTextWithVoice(0f, comboText, voice);
				AchEventListener.Instance.SendEvent(achEvent);
			}
		}
	}
	
	// RPC로 네트워킹에 있는 탱크들을 실시간으로 알림
	public void FireCannonAction() {
		// The cooldown is checked before the RPC, so a tank that is still cooling down sends
		// nothing.
		if(tank.curCoolTime < tank.maxCoolTime) return;
		// PhotonTargets.All includes the sender, so the owner fires through the same
		// FireCannonMulti path as everyone else.
		photonView.RPC("FireCannonMulti", PhotonTargets.All, tankTr.localPosition, tankTr.localRotation);
	}
	[PunRPC]
	public void FireCannonMulti(Vector3 localPos, Quaternion localRot) {
		// Snapping to the sender's pose first makes the shot start from the same place on every
		// client.
		tankTr.localPosition = localPos;
		tankTr.localRotation = localRot;
		FireCannon();
	}
	
	// 탱크가 총을 쏠 경우 쓰일 코드들
	public override void FireCannon() {
		base.FireCannon();
	}
	
	public void FireSuperSkillAction(int skillNum) {
		// The skill is broadcast only once the kill charge has reached its maximum.
		if(tank.curBurstEnermyCountForSkill < tank.maxBurstEnermyCountForSkill) return;
		photonView.RPC("FireSuperSkillMulti", PhotonTargets.All, skillNum, tankTr.localPosition, tankTr.localRotation);
	}
	[PunRPC]
	public void FireSuperSkillMulti(int skillNum, Vector3 localPos, Quaternion localRot) {
		tankTr.localPosition = localPos;
		tankTr.localRotation = localRot;
		// skillNum is the NameOfSuperSkill value, sent as an int over the RPC.
		FireSuperSkill((NameOfSuperSkill)skillNum);
	}
	
	// 총에 맞았을 경우 쌓일 코드들
	public override bool Hit(int teamInt, float attackerATT, int bulletTypeInt, float distance = 1f) {
		bool isDeathTime = base.Hit(teamInt, attackerATT, bulletTypeInt, distance);
		// Only the owner reports a death. On other clients this returns false even when base.Hit
		// says the tank died, and they react to the Dead RPC instead.
		if(isDeathTime && photonView.isMine) {
			CommonData.multiGameDeathCount++;
			photonView.RPC("Dead", PhotonTargets.All);
		} else {
			isDeathTime = false;
		}
		return isDeathTime;
	}
	
	// 탱크의 죽음을 시작하는 코드
	[PunRPC]
	public override void Dead() {
		// The owner counts the death and starts its respawn coroutine. Other clients hide the tank
		// for a while.
		if(photonView.isMine) {
			tank.deathCount += 1;
			StartCoroutine(MultiGameManager.Instance.RespawnUserTank());
		} else {
			StartCoroutine(HideForAWhile());
		}
		base.Dead();
	}
	
	// 5.5초 후에 탱크가 렌더링 됨(유저 탱크는 즉시 활성화 됨)
	private IEnumerator HideForAWhile() {
		HideTank(true);
		yield return new WaitForSeconds(5.5f);
		HideTank(false);
	}
	
	// 체력 업 아이템을 먹는 코드
	public override void HitUp(float ATT) {
		base.HitUp(ATT);
	}
	
	// 탱크를 렌더링되져게 하는 코드
	public void HideTank(bool isHide) {
		if(isHide) {
			for(int i = 0, count = capsuleCollders.Length; i < count; i++) {
				capsuleCollders[i].enabled = false;
			}
			tankRigidBody.useGravity = false;
			mapMaker.isActive = false;
		} else {
			for(int i = 0, count = capsuleCollders.Length; i < count; i++) {
				capsuleCollders[i].enabled = true;
			}
			tankRigidBody.useGravity = true;
			mapMaker.isActive = true;
		}
		
		bool isActive = !isHide;
		// The cached direct child objects are toggled as well.
		for(int i = 0; i < tankComponents.Length; i++) {
			tankComponents[i].gameObject.SetActive(isActive);
		}
	}
	
	// 유저 이외의 탱크를 움직이는 코드들
	protected override void Update() {
		if(!isFirstSet) return;
		base.Update();
		if(!photonView.isMine) {
			// With a factor of deltaTime * 20 at 60 fps, each frame closes about a third of the
			// remaining gap, so remote tanks catch up within a few frames.
			tankTr.localPosition = Vector3.Lerp(tankTr.localPosition, nextPos, Time.deltaTime * 20f);
			tankTr.localRotation = Quaternion.Lerp(tankTr.localRotation, nextRot, Time.deltaTime * 20f);
			turretTr.localRotation = Quaternion.Lerp(turretTr.localRotation, nextTurretRot, Time.deltaTime * 20f);
			cannonTr.localRotation = Quaternion.Lerp(cannonTr.localRotation, nextCannonRot, Time.deltaTime * 20f);
		} else if(photonView.isMine && tank.tankStatus == TankStatus.isAlive && tank.isAutoFire) {
			AutoFire();
		}
	}
	
	// 유저 탱크의 자동 사격
	private void AutoFire() {
		RaycastHit hit;
		// Fires only when the muzzle ray hits an object whose own GameObject has a TankController
		// on the other team.
		if(Physics.Raycast(bulletFirePosTr.position, bulletFirePosTr.forward, out hit, float.PositiveInfinity)) {
			TankController tankCont = hit.transform.gameObject.GetComponent<TankController>();
			if(tankCont != null) {
				if(!tankCont.tank.team.Equals(tank.team)) {
					FireCannonAction();
				}
			}
		}
	}
	
	// UI를 연산
	private void LateUpdate() {
		if(!photonView.isMine) return;
		if(!isFirstSet) return;
		
		if(tank.tankStatus == TankStatus.isAlive) {
			// For example, 30 HP of 120 fills the bar to 0.25.
			mgm.HPSlider.value = tank.curHP / tank.maxHP;
			mgm.coolTimeImage.fillAmount = tank.curCoolTime / tank.maxCoolTime;
			
			if(tank.isTankSkillOn) {
				mgm.skillSlier.value = 1 - (tank.passedSkillSec / tank.maxSkillSec);
			} else {
				mgm.skillSlier.value = (tank.curBurstEnermyCountForSkill / tank.maxBurstEnermyCountForSkill);
				// While the charge is below full it also rises by 0.01 each frame, so it fills
				// over time even without kills.
				if(mgm.skillSlier.value < 1) tank.curBurstEnermyCountForSkill += 0.01f;
				if(mgm.skillSlier.value > 1) mgm.skillSlier.value = 1;
				// Values over 1 are clamped first, and reaching 1 enables the skill button.
				if(mgm.skillSlier.value == 1) mgm.SetSkillButton(true);
			}
			mgm.jumpCoolTimeImageForSlider.fillAmount = tank.curJumpCoolTime / tank.maxJumpCoolTime;
		}
	}
	
	// 포톤 네트워킹의 동기화 작업을 함
	private void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) {
		// The write and read order must match exactly: fourteen values, from ownerId to the cannon
		// rotation.
		if(stream.isWriting) {
			stream.SendNext(tank.ownerId);
			stream.SendNext(tank.country);
			stream.SendNext(tank.ATT);
			stream.SendNext(tank.mass);
			stream.SendNext(tank.curHP);
			stream.SendNext(tank.userName);
			stream.SendNext(tank.team);
			stream.SendNext(tank.tankStatus);
			stream.SendNext(tank.killCount);
			stream.SendNext(tank.deathCount);
			stream.SendNext(transform.localPosition);
			stream.SendNext(transform.localRotation);
			stream.SendNext(turretTr.localRotation);
			stream.SendNext(cannonTr.localRotation);
		} else {
			tank.ownerId = (int)stream.ReceiveNext();
			tank.country = (string)stream.ReceiveNext();
			tank.ATT = (float)stream.ReceiveNext();
			tank.mass = (float)stream.ReceiveNext();
			tank.curHP = (float)stream.ReceiveNext();
			tank.userName = (string)stream.ReceiveNext();
			tank.team = (Team)stream.ReceiveNext();
			tank.tankStatus = (TankStatus)stream.ReceiveNext();
			tank.killCount = (int)stream.ReceiveNext();
			tank.deathCount = (int)stream.ReceiveNext();
			// The received pose becomes the Lerp target in Update instead of being applied at
			// once.
			nextPos = (Vector3)stream.ReceiveNext();
			nextRot = (Quaternion)stream.ReceiveNext();
			nextTurretRot = (Quaternion)stream.ReceiveNext();
			nextCannonRot = (Quaternion)stream.ReceiveNext();
			
			// The first received state initializes a remote copy, puts it in the manager's pool
			// and registers its map marker with its team.
			if(!isFirstSet) {
				Init(tank);
				mgm.SetTankParentPool(transform);
				mgm.SetMapMarker(mapMaker, tank.team);
				isFirstSet = true;
			}
		}
	}
}
