using UnityEngine;
using UnityEngine.UI;
using TouchControlsKit;

/// <summary>
/// Holds scene references for the in-game HUD, controls, audio and pools, assigned in the
/// inspector.
/// Also holds the HUD helpers that both game scenes use.
/// </summary>
public class GameManager : MonoBehaviour 
{
	#region Variables
	public AudioSource buttonAudioSource;
	public AudioSource bgmAudioSource;
	public MapCanvasController miniMapController;
	private Camera mainCamera;
	
	private CameraFollower cameraFollower;	
	public Transform particlePoolTr;
	public Transform tankPool;
	public TCKJoystick moveJoystick = null;
    public TCKTouchpad turretTPad;
	public Slider HPSlider = null;
	public Slider skillSlier = null;
	public Slider cooltimeSlider = null;
	public Slider magSlider = null;
	public Image jumpCoolTimeImageForSlider;
	public Image autoFireButtonImage;
	public Sprite[] autoFireButtonImages;
	public GameObject skillButton1Object;	
	public GameObject skillButton2Object;	
	public GameObject skillButton3Object;	
	public GameObject skillButton4Object;
	public Text timerText;
	public Text redCountText;
	public Text blueCountText;
	#endregion

	// 분:초 (예: 125 초는 02:05)
	protected void SetTimerText(int sec)
	{
		timerText.text = string.Format("{0}:{1}", (sec / 60).ToString().PadLeft(2, '0'), (sec % 60).ToString().PadLeft(2, '0'));
	}

	public void SetAutoFireButton()
	{
		autoFireButtonImage.sprite = autoFireButtonImages[CommonData.isAutoFire ? 1 : 0];
	}

	// 씬에 없는 스킬 버튼은 건너뜀
	public void SetSkillButton(bool isOn)
	{
		foreach (GameObject skillButton in new GameObject[] { skillButton1Object, skillButton2Object, skillButton3Object, skillButton4Object })
		{
			if (skillButton != null)
			{
				skillButton.SetActive(isOn);
			}
		}
	}
}
