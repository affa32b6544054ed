/*
 * Teleports the player to a paired gate. On entering a working gate, the player is moved to
 * RelativeGate at the same height offset, and its speed is redirected along the partner's
 * Direction. A gate with no partner at Awake is disabled.
 */
using UnityEngine;

namespace GameLogic.Prop
{
    public class TransGate : LevelObject
    {
        /// <summary>
        /// Use to transmit
        /// </summary>
        public Vector3 Direction = Vector3.forward;

        /// <summary>
        /// Another Gate ,this one will transmit to
        /// </summary>
        public TransGate RelativeGate;
        bool _invalid;

        EWorkState _workState = EWorkState.Free;

        bool isFromMe;

        public enum EWorkState : byte
        {
            Free,
            Transting
        }

        protected override void Awake()
        {
            base.Awake();
            if(RelativeGate == null)
            {
                _invalid = true;
                Debug.LogWarning("This transGate will not work because of the relativeGate is null");
            }

        }

        public void SetState(EWorkState workState)
        {
            _workState = workState;
        }

        void OnTriggerEnter(Collider other)
        {
            if (_invalid) return;
            if (_workState == EWorkState.Transting) return;
            if (other.gameObject.CompareTag(Const.Tags.Player))
            {//Player into this one

                isFromMe = true;
                // Marking the partner busy stops it from sending the player straight back on
                // arrival; its OnTriggerExit frees it again.
                RelativeGate.SetState(EWorkState.Transting);

                Vector3 toPos = RelativeGate.transform.position;
                // Example: the player at y 1.5, this gate at y 1 and the partner at y 3 give a new
                // y of 3.5.
                toPos.y = other.transform.position.y - transform.position.y + toPos.y;//Keep y one
                other.transform.position = toPos;
                //Add force with this direction to make it move even out

                Rigidbody rb = other.gameObject.GetComponent<Rigidbody>();
                float tmpPower = rb.velocity.magnitude;
                // Speed is kept and only direction changes, so 5 units per second in any direction
                // leaves at 5 along Direction.
                rb.velocity = RelativeGate.Direction.normalized * tmpPower;
            }
        }

        void OnTriggerExit(Collider other)
        {
            if (_invalid) return;
            if (_workState == EWorkState.Transting)
            {
                SetState(EWorkState.Free);
                return;
            }
        }

    }

}
