/*
 * Shows a force-field object on each hit and fades its material's _Static value back to zero each
 * frame, hiding the field once the fade ends.
 */
using UnityEngine;

public class PlayerShield : MonoBehaviour
{

	public GameObject ForceFieldRoot;
	public Material ForceFieldMat;
	
	private float ShieldAlpha;
	private Transform cTransform;
	private bool _IsActive;
	void Awake()
	{
		ForceFieldRoot.SetActive(false);
		cTransform = GetComponent<Transform>();
		
	}
	
	public void ActivateShield(float alpha = 1f)
	{
		if(!_IsActive)
		{
			ForceFieldRoot.SetActive(true);
		}
		
		//alpha of shield static trigger
		_IsActive = true;

		// Each hit restarts the fade from alpha, 1 by default, and plays the hit sound.
		ForceFieldMat.SetFloat("_Static", alpha);
			DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtTransformAndForget("ShieldHit", cTransform);
		
	}
	



	// Update is called once per frame
	void LateUpdate ()
	{
		if(_IsActive)
		{
			UpdateShield();
		}
	}
	
	private void UpdateShield()
	{
		ShieldAlpha = ForceFieldMat.GetFloat("_Static");
		// Lerping toward -0.1 instead of 0 lets the clamped value actually reach 0, which ends the
		// fade.
		ShieldAlpha = Mathf.Lerp(ShieldAlpha, -0.1f, 2f * Time.deltaTime);
		ShieldAlpha = Mathf.Clamp(ShieldAlpha, 0f, 1f);

		ForceFieldMat.SetFloat("_Static", ShieldAlpha);
		if(ShieldAlpha <= 0)
		{
			ShieldAlpha = 0;
			ForceFieldRoot.SetActive(false);
			_IsActive = false;
		}

	}
}
