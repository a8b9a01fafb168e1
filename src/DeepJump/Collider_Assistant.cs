using UnityEngine;

namespace DeepJump
{
    /// <summary>
    /// Handler signature for Collider_Assistant.OnTrigEnter; gets the other collider.
    /// </summary>
    public delegate void TrigDel(Collider _coll);

    /// <summary>
    /// Sits on a collider's object and passes its trigger contacts on to whoever subscribed, so a
    /// parent can tell its child colliders apart.
    /// </summary>
    public class Collider_Assistant : MonoBehaviour
    {
        public event TrigDel OnTrigEnter;

        private void OnTriggerEnter(Collider _coll)
        {
            if (OnTrigEnter != null) OnTrigEnter(_coll);
        }

        public void Enable_Collider(bool _b)
        {
            GetComponent<Collider>().enabled = _b;
        }
    }
}
