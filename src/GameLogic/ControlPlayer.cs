/*
 * Watches the flicked ball and decides when a shot has ended. FixedUpdate runs timers once the
 * ball has been flicked and caps its speed. It forces a stop when the ball crawls or touches
 * nothing for too long. It raises BallStopMoveEvnt when the ball has nearly stopped or left the
 * play area. SetToOriginalPos resets position and all timers for the next shot. Life drives a
 * floating counter that hides when the ball is flicked.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Random = System.Random;

namespace GameLogic
{
    public class ControlPlayer : MonoSingleton<ControlPlayer>
    {
        public event Action BallStopMoveEvnt;
        public Action<int> OnPlayerLifeChange;

        private int _life;
        public int Life
        {
            get { return _life; }
            set
            {
                _life = value;
                // The text shows Life + 1, so a Life of 0 displays 1.
                SetLifeTxt();

                if (OnPlayerLifeChange != null)
                {
                    OnPlayerLifeChange(_life);
                }
            }
        }

        #region Variables
        private ControllBall _controlBall;

        private Vector3 _originalPosition;

        private bool _stopMove;
        /// <summary>
        /// True only after a flick, and only once FixedUpdate has marked the stop.
        /// </summary>
        public bool StopMove { get { return _controlBall.IsControl && _stopMove; } }

        public float MaxSpeed = 40f;

        private float _controlTimer;
        private float _lowSpeedTimer;
        private float _noneCollisionTimer;

        private TextMesh _lifeTxt;
        #endregion

        #region Functions
        private void Awake()
        {
            _controlBall = GetComponent<ControllBall>();
            _lifeTxt = GetComponentInChildren<TextMesh>();

            // A higher sleep threshold lets the rigidbody sleep at higher energy, so a slow ball
            // settles sooner.
            _controlBall.Rigidbody.sleepThreshold = 5f;

            _controlBall.OnAddForce += HideLifeTxt;
        }

        private void FixedUpdate()
        {
            if (!Game.Instance.IsPlaying)
            {
                return;
            }

            if (_controlBall.IsControl)
            {
                // Time.deltaTime inside FixedUpdate gives the fixed step, so these timers add up
                // physics time.
                _controlTimer += Time.deltaTime;
                _noneCollisionTimer += Time.deltaTime;
            }

            if (_controlBall.Rigidbody.velocity.magnitude > MaxSpeed)
            {
                // Keeps the direction and scales the length: velocity (30, 0, 40) with MaxSpeed 40
                // becomes (24, 0, 32).
                _controlBall.Rigidbody.velocity = _controlBall.Rigidbody.velocity.normalized * MaxSpeed;
            }

            // Slow time counts only after the first second of a shot; speeding up again does not
            // reset it, and only SetToOriginalPos does.
            if (_controlTimer > 1f)
            {
                if (_controlBall.Rigidbody.velocity.magnitude < 1f)
                {
                    _lowSpeedTimer += Time.deltaTime;
                }
            }

            if (_lowSpeedTimer > 2f)
            {
                _controlBall.Rigidbody.velocity = Vector3.zero;
            }

            // Collisions and trigger entries reset this timer, so after 3 seconds touching nothing
            // the ball is stopped dead.
            if (_noneCollisionTimer > 3f)
            {
                _controlBall.Rigidbody.velocity = Vector3.zero;
            }

            if (_controlTimer > 1f)
            {
                if (_controlBall.Rigidbody.velocity.magnitude <= 0.1f)
                {
                    _stopMove = true;
                    // While the ball stays still and the game is playing, this fires again on
                    // every physics step.
                    if (BallStopMoveEvnt != null) BallStopMoveEvnt();
                    return;
                }
            }

            //飞出去了也算结束
            if (Mathf.Abs(transform.position.y) > LevelManager.SceneLimitY ||
                (Mathf.Abs(transform.position.x) > 7.5f || Mathf.Abs(transform.position.z) > 13f))
            {
                // These bounds are world coordinates, 7.5 on x, 13 on z and 10 on y either way,
                // and need no one-second wait.
                _stopMove = true;
                if (BallStopMoveEvnt != null) BallStopMoveEvnt();
            }


        }
        #endregion

        public void SetOriginalPos(Vector3 pos)
        {
            _originalPosition = pos;
            SetToOriginalPos();
        }

        public void ReActiveControl()
        {
            _controlBall.ReActiveControl();
        }

        public void SetToOriginalPos()
        {
            _controlBall.Rigidbody.Sleep();
            transform.position = _originalPosition;
            transform.rotation = Quaternion.identity;

            _stopMove = false;
            _controlTimer = 0f;
            _lowSpeedTimer = 0f;
            _noneCollisionTimer = 0f;
        }

        private void SetLifeTxt()
        {
            _lifeTxt.gameObject.SetActive(true);
            _lifeTxt.text = (Life + 1).ToString();
        }

        private void HideLifeTxt()
        {
            _lifeTxt.gameObject.SetActive(false);
        }

        private void OnCollisionEnter(Collision collision)
        {
            _noneCollisionTimer = 0f;

            VibratorTool.Instance.StartVibrator(50, 137);
        }

        private void OnTriggerEnter(Collider other)
        {
            _noneCollisionTimer = 0f;
        }
    }
}
