/*
 * Grows a wall in from zero height on Start. Each Update then moves it around its parent's origin
 * in local XZ, one angle step per frame scaled by angularSpeed, like Orb but without a bob. Init
 * sets the speed and the start angle.
 */
using UnityEngine;
using DG.Tweening;

public class Wall : MonoBehaviour, IRemovable
{
    [SerializeField]
    private float radius;

    [SerializeField]
    private float angularSpeed;

    private float angle;
    private float angleStart;

    [SerializeField]
    private int direction = 1;

    #region Unity methods

    void Start()
    {
        transform.localScale = new Vector3(1, 0, 1);
        transform.DOScaleY(1, 0.3f)
            .SetDelay(0.1f)
            .SetEase(Ease.OutBack);
    }

    private void Update()
    {
        float x = radius * Mathf.Sin((angle * angularSpeed + angleStart) * Mathf.Deg2Rad);
        float z = radius * Mathf.Cos((angle * angularSpeed + angleStart) * Mathf.Deg2Rad);
        transform.localPosition = new Vector3(x, 0, z);

        // Points the local X axis from the wall's world position toward the world origin.
        transform.right = Vector3.zero - transform.position;

        angle += direction;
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
