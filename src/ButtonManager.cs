using UnityEngine;

// 핸드폰에서 조작할 수 있는 UI 버튼들에 대한 코드
public class ButtonManager : MonoBehaviour {
	
	private TankControllerUser userController;
	private CameraFollower cameraFollower;
	
	private SingleGameManager sgm;
	
	private void Awake() {
		sgm = SingleGameManager.Instance;
	}
	
	// UI에 임의로 입력한 플레이어의 컨트롤러와 맞추어지는 카메라 코드
	public void SetUserTank(TankControllerUser user, CameraFollower follower) {
		userController = user;
		cameraFollower = follower;
	}
	
	// 좌측 상단(MENU)의 버튼을 눌렀을 때
	public void PressedMenu() {
		sgm.singleMenuPanel.Init();
	}
	
	// 탱크의 파괴너 시간 버튼(이하 궁극기)을 누를 때
	public void PressKillButton() {
		// Every button does nothing until SetUserTank has supplied a controller.
		if(userController) userController.FireSuperSkill(userController.tank.superSkill);
	}
	
	// 사실 유도탄은 지금 사용하지 않지만 바운드 버튼으로 대체해서 사용함
	public void PressGuadedMissileButton() {
		if(userController) userController.FireSuperSkill(NameOfSuperSkill.GuardedMissile);
	}
	
	// 탱크의 캐논을 발사 시키는 버튼
	public void PressedFireButton() {
		if(userController) userController.FireCannon();
	}
	
	// 탱크에게 점프를 뛰게하는 버튼
	public void PressedJumpButton() {
		if(userController) userController.Jump();
	}
	
	// 카메라가 확대되는데에 쓰이는 마그니피케이션(확대)바
	public void SlideMagBar() {
		// Only userController is checked here, not cameraFollower.
		if(userController) cameraFollower.SetCameraFieldOfView();
	}
	
	// 오토파이어 버튼
	public void ToggleAutoFireButton() {
		if(userController) {
			// The new state is flipped from the global CommonData value, not from the tank, so the
			// two stay in step.
			bool isOn = !CommonData.isAutoFire;
			userController.tank.isAutoFire = isOn;
			CommonData.isAutoFire = isOn;
			sgm.SetAutoFireButton();
		}
	}
}
