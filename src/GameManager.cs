using UnityEngine;
using UnityEngine.UI;
using TouchControlsKit;

/// <summary>
/// Holds scene references for the in-game HUD, controls, audio and pools, assigned in the
/// inspector.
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
}
