/// <summary>
/// Keeps a single copy of this game object alive across scene loads, removing any copy that finds
/// another already present.
/// </summary>
public class NeverDestroyObject : UnityEngine.MonoBehaviour {

    void Awake () {
        // A copy arriving with a newly loaded scene counts the surviving instance and destroys
        // itself.
        if (UnityEngine.Object.FindObjectsOfType <NeverDestroyObject> ().Length > 1) {
            UnityEngine.Object.Destroy (gameObject);
        }
    }
    void Start () {
        UnityEngine.Object.DontDestroyOnLoad (gameObject);
    }

}
