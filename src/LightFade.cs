/*
 * On pool spawn, fades the light from 5 to 0 over one second.
 */
using UnityEngine;

public class LightFade : MonoBehaviour {

	public Light light;

	void OnSpawned(){
		light.intensity = 5;
		LeanTween.value(gameObject, value => {
			light.intensity = value;
		}, 5, 0, 1);
	}
}
