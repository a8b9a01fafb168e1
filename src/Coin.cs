/*
 * Animates a collectible coin. While enabled, Update spins its mesh and bobs it. Use stops that,
 * flies the mesh up to the UI coin position along a sideways curve while spinning and shrinking
 * it, and destroys the coin after one second. Activate turns Update and the collider back on.
 */
using UnityEngine;
using DG.Tweening;

public class Coin : MonoBehaviour
{
    [SerializeField]
    private float rotSpeed;

    [SerializeField]
    private Transform transMesh;

    [SerializeField]
    private AnimationCurve[] curves;

    [SerializeField]
    private ParticleSystem psAura;

    [SerializeField]
    private bool moveUp = true;
    private float y;

    private Tween tw;

    public void Activate()
    {
        enabled = true;
        GetComponent<Collider>().enabled = true;
    }

    void Update()
    {
        transMesh.Rotate(0f, 0f, rotSpeed * Time.deltaTime, Space.Self);
        // With moveUp set, y swings between 0.01 and 0.04; otherwise it keeps its last value,
        // which is 0 if it never bobbed.
        if (moveUp)
            y = 0.025f + 0.015f * Mathf.Sin(Time.time * 5);

        transMesh.localPosition = new Vector3(0, y, 0);
    }

    public void Use(int curveIndex = -1)
    {
        // Turning off Update stops it overwriting the mesh position during the flight, and
        // disabling the collider prevents a second pickup.
        enabled = false;
        GetComponent<Collider>().enabled = false;
        transform.parent = null;
        psAura.Play();

        float _time = 0.5f;
        int _index = curveIndex;
        // Integer Random.Range excludes its max, so this picks curve 0 or 1.
        if (_index == -1)
            _index = Random.Range(0, 2);

        Vector3 vInit = transMesh.position;
        Vector3 vTarget = DeepJump.UI_Controller.instance.GetCoinWorldPos();

        tw = transMesh.DOMoveY(vTarget.y - 0.05f, _time)
            .SetEase(Ease.OutSine)
            .OnUpdate(() =>
            {
                Vector3 v = transMesh.position;
                // X follows the chosen curve by tween progress, scaled by 5: a curve value of 0.1
                // at the halfway point puts the mesh 0.5 units beside its start.
                v.x = vInit.x + 5 * curves[_index].Evaluate(tw.ElapsedPercentage());
                transMesh.position = v;
            });

        transMesh.localEulerAngles = new Vector3(90, 0, 0);
        transMesh.DOLocalRotate(new Vector3(0, 0, 800), _time, RotateMode.LocalAxisAdd)
            .SetEase(Ease.Linear);

        transMesh.DOScale(0.3f, _time)
            .SetEase(Ease.InBack)
            .OnComplete(() =>
            {
                transMesh.gameObject.SetActive(false);
            });

        Audio_Manager.instance.Play(10, 1f);
        Vibro_Controller.instance.Vibrate_Soft();
        
        Destroy(gameObject, 1f);
    }
}
