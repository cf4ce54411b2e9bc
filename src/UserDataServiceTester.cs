using UnityEngine;

/// <summary>
/// Component with a serialized UserDataService reference and an empty Start.
/// </summary>
public class UserDataServiceTester : MonoBehaviour
{
	[SerializeField]
	private UserDataService userDataService;

	void Start ()
	{
	}
}
