/*
 * Drives a chase camera for the user's tank in LateUpdate. It either eases behind and above the
 * target or sits on a magnification point, and it projects a crosshair onto the screen where a ray
 * from the cannon hits. LateUpdate returns while the target is null, so nothing moves until
 * SetTargetGameObject is called. SetCameraFieldOfView reads the magnification slider from
 * whichever game manager Start picked and tells the tank controller about the mode switch.
 */
using UnityEngine;
using System.Collections;

public class CameraFollower : MonoBehaviour {
	
	private Transform tr;
	private Transform targetTr;
	private Transform magPosTr;
	private Transform crossBeginTr;
	public RectTransform crossTransform;
	private GameObject crossObejct;
	private Camera mainCamera;
	private Camera thisCamera;
	private TankController tankController;
	private bool isMaginified = false;
	[SerializeField]
	private SingleGameManager sgm;
	[SerializeField]
	private MultiGameManager mgm;
	/// <summary>
	/// Multiplier on Time.deltaTime for every Lerp here. At 3 the camera follows smoothly;
	/// ShowBeginCameraEffect drops it to 0.04 for 2.2 seconds so the camera drifts slowly into
	/// place at the start.
	/// </summary>
	private float cameraMoveDeltaTimes = 3f;
	
	[SerializeField]
	private GameType gameType = GameType.Single;
	
	// 게임 타입에 맞는 매니저를 설정
	private void Start() {
		tr = transform;
		crossObejct = crossTransform.gameObject;
		if(CommonData.CUR_GAME_TYPE == GameType.Single) {
			sgm = SingleGameManager.Instance;
			gameType = GameType.Single;
		} else {
			mgm = MultiGameManager.Instance;
			gameType = GameType.Multi;
		}
	}
	
	public void SetTargetGameObject(TankController userTankController, Transform targetTr, Transform crossBeginTr, Transform magTr, bool showCameraBeginEffect = true) {
		tankController = userTankController;
		this.targetTr = targetTr;
		this.crossBeginTr = crossBeginTr;
		magPosTr = magTr;
		thisCamera = GetComponent<Camera>();
		
		if(showCameraBeginEffect)
			StartCoroutine(ShowBeginCameraEffect());
	}
	
	private IEnumerator ShowBeginCameraEffect() {
		cameraMoveDeltaTimes = 0.04f;
		yield return new WaitForSeconds(2.2f);
		cameraMoveDeltaTimes = 3f;
	}
	
	// 카메라를 준비 중인 탱크의 뒤로 보냄
	private void LateUpdate() {
		if(targetTr == null) {
			return;
		}
		
		if(isMaginified) {
			tr.rotation = Quaternion.Lerp(tr.rotation, magPosTr.rotation, Time.deltaTime * cameraMoveDeltaTimes);
			tr.position = magPosTr.position;
		} else {		
			// Looks at a point 7 units ahead of the tank, while the camera itself heads for a spot
			// 13.7 units behind and 4.2 units above it.
			Vector3 dir = targetTr.position + targetTr.forward * 7 - tr.position;
			Quaternion targetRot = Quaternion.LookRotation(dir);
			tr.rotation = Quaternion.Lerp(tr.rotation, targetRot, Time.deltaTime * cameraMoveDeltaTimes);
			Vector3 nextPos = targetTr.position - (targetTr.forward * 13.7f) + Vector3.up * 4.2f;
			tr.position = Vector3.Lerp(tr.position, nextPos, Time.deltaTime * cameraMoveDeltaTimes);
		}
		
		RaycastHit hit;
		// The inverted mask makes the crosshair ray ignore layer 8 and hit every other layer.
		int mask = 1 << 8;
		mask = ~mask;
		if(Physics.Raycast(crossBeginTr.position, crossBeginTr.forward * 1000, out hit, float.PositiveInfinity, mask)) {
			crossObejct.SetActive(true);
			Vector3 nextPos = hit.point;
			// The hit point is converted to pixels, and z is zeroed, so it can place the UI
			// crosshair directly.
			nextPos = thisCamera.WorldToScreenPoint(nextPos);
			nextPos.z = 0;
			crossTransform.position = nextPos;
		} else {
			crossObejct.SetActive(false);
		}
	}
	
	// 카메라가 확대되는 작업
	public void SetCameraFieldOfView() {
		float sliderValue = 0f;
		if(sgm != null) {
			sliderValue = sgm.magSlider.value;
		} else if(mgm != null) {
			sliderValue = mgm.magSlider.value;
		}
		
		if(sliderValue == 0) {
			isMaginified = false;
			thisCamera.fieldOfView = 60;
		} else {
			isMaginified = true;
			// A slider value of 0.5 gives 10 - 4.5 = 5.5 degrees and 1 gives 1 degree. Only an
			// exact 0 restores the normal 60.
			thisCamera.fieldOfView = 10 - ((sliderValue) * 9);
		}
		tankController.SwitchMagnified(isMaginified);
	}
}
