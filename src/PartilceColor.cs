using UnityEngine;

/// <summary>
/// Keeps the particle start color matching the active color scheme.
/// </summary>
public class PartilceColor : MonoBehaviour
{
    #region Unity methods

    private void OnEnable()
    {
        // Subscribes on enable and unsubscribes on disable, so only one handler is ever added.
        DeepJump.Color_Controller.instance.OnColorUpdate += UpdateColor;
        UpdateColor(DeepJump.Color_Controller.instance.Get_ActiveData());
    }

    private void OnDisable()
    {
        DeepJump.Color_Controller.instance.OnColorUpdate -= UpdateColor;
    }

    #endregion

    private void UpdateColor(ColorData data)
    {
        ParticleSystem ps = GetComponent<ParticleSystem>();
        var main = ps.main;
        main.startColor = data.colorBackParticle;
    }

}
