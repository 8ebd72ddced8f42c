using UnityEngine;

/// <summary>
/// The marker over an enemy on screen; tapping it makes the enemy the player's target.
/// </summary>
public class AIHudFollow : MonoBehaviour
{
    public AIController Target;
    public UISprite image;
    public Vector3 posOffset = new Vector3(0, 2, 0);
    public Color orColor = Color.white;
    public Color selectedColor = new Color(1, 0, 0);
    public bool Selected;

    private Camera gameCamera, uiCamera;

    public void Init()
    {
        TargetDeSelected();
        gameCamera = GameController.Instance.mainCamera;
        uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
        LateUpdate();
    }

    /// <summary>
    /// Stands at the enemy's place on the UI camera, hidden while the enemy is behind the game camera.
    /// </summary>
    void LateUpdate()
    {
        Vector3 pos = gameCamera.WorldToViewportPoint(Target.cTransform.position + posOffset);
        image.enabled = pos.z > 0;
        pos.z = 0;
        transform.position = uiCamera.ViewportToWorldPoint(pos);
    }

    public void TargetSelected()
    {
        Selected = true;
        image.color = selectedColor;
        GameController.Instance.Player.SetTarget(Target);
    }

    public void TargetDeSelected()
    {
        Selected = false;
        image.color = orColor;
    }
}
