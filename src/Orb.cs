/*
 * Circles an orb around its parent's origin in local XZ at the given radius while bobbing Y
 * between 0.08 and 0.12. Init sets the speed and the start angle.
 */
using UnityEngine;
using DG.Tweening;

public class Orb : MonoBehaviour, IRemovable
{
    [SerializeField]
    private float radius;

    [SerializeField]
    private float angularSpeed;

    private float angle;
    public float angleStart;

    [SerializeField]
    private int direction = 1;
    
    #region Unity methods

    private void Update()
    {
        float x = radius * Mathf.Sin((angle * angularSpeed + angleStart) * Mathf.Deg2Rad);
        float z = radius * Mathf.Cos((angle * angularSpeed + angleStart) * Mathf.Deg2Rad);

        float y = 0.1f + 0.02f * Mathf.Sin(Time.time * 5);

        transform.localPosition = new Vector3(x, y, z);
        // angle grows by direction once per Update, so angularSpeed is degrees per frame: with
        // speed 2 and direction 1, 45 frames add 90 degrees.
        angle += direction;
    }

    private void OnTriggerEnter(Collider _coll)
    {
    }
    
    #endregion
    
    public void Init(float _speed, float _angleStart)
    {
        angularSpeed = _speed;
        angleStart = _angleStart;
    }

    public void Remove()
    {
    }
}
