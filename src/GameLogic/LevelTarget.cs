/*
 * A target that must be knocked out to clear the level. It registers with LevelManager, and when
 * hit by the player it fades to DeathColor. After the fade it dies, spawning an effect, hiding and
 * unregistering. A hit spreads through contact with the player, with a target already hit, or by a
 * fixed target being displaced.
 */
using GameLogic.Prop;
using UnityEngine;

namespace GameLogic
{
    public class LevelTarget : LevelObject
    {
        /// <summary>
        /// if is movable,then can be hit by any target
        /// </summary>
        public bool IsMovable;

        public Color DeathColor;

        private LevelManager _levelManager;

        float _checkDieTimer;

        [HideInInspector]
        public Rigidbody Rigidbody;
        [HideInInspector]
        public bool HitReasonIsPlayer;//is this target hit by player's ball

        [HideInInspector]
        public bool IsHitting;

        float _deathColorTimer = 0.4f;
        bool dieAnimCompleted;

        bool _isDie;
        Color _originColor;
        bool _initPos;
        Vector3 _originalPos;

        protected override void Awake()
        {
            CutIntoPieces cut = GetComponent<CutIntoPieces>();
            // An uncut target hides itself and spawns its pieces. The clones wake with HasCut set
            // and take the normal path below, while this original stays inactive and never
            // registers.
            if(cut != null && !cut.HasCut)
            {
                gameObject.SetActive(false);
                cut.Cut();
                return;
            }

            base.Awake();
            Rigidbody = GetComponent<Rigidbody>();
            HitReasonIsPlayer = false;
            _levelManager = LevelManager.Instance;
            _levelManager.RegisterTarget(this);

            // The rest position is recorded 0.5 s after Awake; until then the displacement check
            // in Update is off.
            Invoke("InitPos", .5f);

            _originColor = InitColor.color;
            GradientByMat.Instance.PrepareGradient(Renderer, _originColor, DeathColor, _deathColorTimer);
        }

        protected void InitPos()
        {
            _initPos = true;
            _originalPos = transform.position;
        }

        void Update()
        {
            if (dieAnimCompleted && !_isDie)
            {
                _checkDieTimer += Time.deltaTime;//Timer
                // Once the fade ends, the target dies when its speed is 0.1 or less, when it is
                // beyond SceneLimitY vertically, or after 2 seconds of checks.
                if (Rigidbody.velocity.magnitude <= 0.1f)
                {
                    Die();
                }
                else if (Mathf.Abs(Rigidbody.position.y) > LevelManager.SceneLimitY)
                {
                    Die();
                }
                else if (_checkDieTimer > 2)
                {
                    Die();
                }
            }


            // A fixed target moved more than 0.1 from its recorded position counts as hit by the
            // player even without direct contact.
            if (!IsMovable && _initPos && Vector3.Distance(transform.position, _originalPos) > 0.1f)
            {
                BeenHitByPlayer();
            }
        }


        void Die()
        {
            EffectPoolManager.Instance.GetTargetEffectInstance(transform.position);

            _isDie = true;
            gameObject.SetActive(false);//Set false to invisible
            // Unregistering removes it from LevelTargets, so its IsHitting flag no longer holds
            // back LevelManager's next ball.
            UnregisterThis();
        }


        void OnCollisionEnter(Collision collision)
        {
            if (collision.gameObject.CompareTag(Const.Tags.Player))
            {//Collide with Player 
                BeenHitByPlayer();
                return;
            }
            
            LevelTarget lvTarget = collision.gameObject.GetComponent<LevelTarget>();
            if (lvTarget != null)
            {//Collide with a Target
                if (lvTarget.HitReasonIsPlayer)
                {//If this target is hit by Player,then this will be hit also
                    BeenHitByPlayer();
                    return;
                }
            }
        }

        /// <summary>
        /// To record this one is hit by player
        /// </summary>
        public void BeenHitByPlayer()
        {
            // Repeat hits return here, so the fade, timers and hit report run at most once per
            // target.
            if (HitReasonIsPlayer) return;
            IsHitting = true;
            HitReasonIsPlayer = true;

            GradientByMat.Instance.BeginGradient(Renderer, _originColor, DeathColor, _deathColorTimer);
            Scheduler.Instance.AddTimer(_deathColorTimer,false,delegate { dieAnimCompleted = true;});
            // The hit is reported two frames later; LevelManager completes the level once its hit
            // list covers every registered target.
            Scheduler.Instance.AddFrame(2, false, SendBeenHit);
            
        }

        void UnregisterThis()
        {
            if (_levelManager != null)
                _levelManager.UnregisterTarget(this);
        }

        void SendBeenHit()
        {
            if (_levelManager != null)
                _levelManager.TargetBeenHit(this);
        }
    }
}
