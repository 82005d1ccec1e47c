using UnityEngine;
/// <summary>
/// While activeLight is set the lights flash in turn, flashRate times a second; otherwise they are all off.
/// </summary>
public class PoliceLights : MonoBehaviour {
	public GameObject[] lights;
	public float flashRate = 4;
	[HideInInspector]
	public bool activeLight;
	private float timer;

	void Update () {
		timer += Time.deltaTime * flashRate;
		for (int i = 0; i < lights.Length; i++) {
			lights[i].SetActive(activeLight && (int)timer % lights.Length == i);
		}
	}
}
