/*
 * Turns a one-finger drag into an impulse on the ball, like a slingshot. Update follows the first
 * touch. A touch start records where the touch meets the horizontal plane through the ball, moves
 * measure the drag on that plane and update the aim drawings, and release applies the impulse.
 * After a flick, touches are ignored until ReActiveControl. The drawings are created in Start and
 * must exist before the first touch.
 */
using UnityEngine;
using System;
using DG.Tweening;

namespace GameLogic
{
    public class ControllBall : MonoBehaviour
    {
        public Material forceMaterial;

        public float force = 6;

        private float radius = 0.5f;

        /// <summary>
        /// Longest drag, in world units on the plane, that still adds strength; longer drags count
        /// as this length.
        /// </summary>
        private const float MAX_DARG_DIS = 4;

        public Rigidbody Rigidbody
        {
            get
            {
                if (rigidBody == null)
                {
                    rigidBody = this.transform.GetComponent<Rigidbody>();
                }
                return rigidBody;
            }
        }
        /// <summary>
        /// Raised right after each impulse is applied.
        /// </summary>
        public event Action OnAddForce;

        Rigidbody rigidBody;
        bool touchBall;
        bool canAddForce;
        Vector3 forceDir;
        float forceDes;

        bool isControl;
        public bool IsControl { get { return isControl; } }

        DrawForce drawForce;
        DrawForceCircle drawForceCircle;
        DrawDownPos drawDownPos;

        Vector3 downPos;

        Vector3 orgPos;

        Vector3 lastpos;

        /// <summary>
        /// Screen position of the first touch, or the zero vector when nothing touches the screen.
        /// </summary>
        Vector3 mousePosition
        {
            get
            {
                if (Input.touchCount > 0)
                {
                    return Input.GetTouch(0).position;
                }

                return Vector3.zero;
            }
        }

        bool IsPointDown
        {
            get
            {
                if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began)
                {

                    return true;
                }

                return false;
            }
        }

        bool IsPointMove
        {
            get
            {
                if (Input.touchCount > 0)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Moved)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        bool IsPointUp
        {
            get
            {
                if (Input.touchCount > 0)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Canceled || Input.GetTouch(0).phase == TouchPhase.Ended)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        // Use this for initialization
        void Start()
        {
            rigidBody = this.transform.GetComponent<Rigidbody>();
            drawForce = DrawForce.Init(forceMaterial);
            drawForceCircle = DrawForceCircle.Init(forceMaterial);
            drawDownPos = DrawDownPos.Init();

            orgPos = transform.position;
        }

        void AddForce(Vector3 dir)
        {
            // Impulse grows linearly with the clamped drag length, from just over 0.5 up to 4
            // units times force.
            Vector3 f = dir * force * forceDes;
            
            rigidBody.AddForce(f, ForceMode.Impulse);

            isControl = true;
            if (OnAddForce != null)
            {
                OnAddForce();
            }
        }

        bool CheckMove()
        {
            return true;
        }

        // Update is called once per frame
        void Update()
        {
            // Input is ignored only when a Game instance exists and reports that it is not
            // playing.
            if (Game.Instance != null && !Game.Instance.IsPlaying)
            {
                return;
            }

            if (IsPointDown)
            {
                // A flicked ball takes no new drag until ReActiveControl clears isControl.
                if (!isControl)
                {
                    var ray = Camera.main.ScreenPointToRay(mousePosition);
                    downPos = CalcScreenToWorldPoint(ray, Vector3.up, transform.position);
                    drawDownPos.SetPosition(downPos);
                    touchBall = true;
                    canAddForce = false;
                }
            }

            //触碰
            if (touchBall && IsPointMove)
            {
                if (CheckMove())
                {
                    Vector3 startPoint = downPos;

                    Ray ray = Camera.main.ScreenPointToRay(mousePosition);
                    Vector3 pos = CalcScreenToWorldPoint(ray, Vector3.up, startPoint);

                    // The direction points from the finger back to the start, so dragging backward
                    // aims forward; height is removed to keep the aim on the plane.
                    forceDir = startPoint - pos;
                    forceDir.y = 0;
                    // Example: a 6 unit drag is clamped to 4, and AddForce then applies an impulse
                    // of 6 × 4 = 24 with the default force.
                    forceDes = Mathf.Clamp(forceDir.magnitude, 0, MAX_DARG_DIS);

                    forceDir = forceDir.normalized;
                    pos = startPoint + forceDir * forceDes;

                    // Drags of 0.5 units or less count as no aim and hide the drawings, so a tap
                    // does not flick.
                    canAddForce = forceDes > 0.5f;

                    if (canAddForce)
                    {
                        // The arrow end is the ball plus the clamped drag vector, so the drawing
                        // sits at the ball, not at the finger.
                        drawForce.SetPosition(transform.position, pos - startPoint + transform.position, radius);
                        drawForceCircle.SetPosition(transform.position, forceDes, radius);
                    }
                    else
                    {
                        drawForce.Clear();
                        drawForceCircle.Clear();
                    }
                }
                else
                {
                    canAddForce = false;
                    drawForce.Clear();
                    drawForceCircle.Clear();
                }
            }

            //释放
            if (IsPointUp)
            {
                // Releasing without a valid aim only clears the drawings and the drag state.
                if (canAddForce)
                    AddForce(forceDir);

                drawForce.Clear();
                drawForceCircle.Clear();
                drawDownPos.Clear();
                touchBall = false;
                canAddForce = false;
            }
        }

        void LateUpdate()
        {

        }
        
        Vector3 CalcScreenToWorldPoint(Ray ray, Vector3 normal, Vector3 planPoint)
        {
            // Ray-plane intersection, where d is how far along the ray the plane lies. Example: a
            // ray from height 10 pointing straight down meets a plane at height 0.5 after d = 9.5.
            float d = (Vector3.Dot(planPoint - ray.origin, normal) / Vector3.Dot(ray.direction, normal));
            return ray.origin + ray.direction * d;
        }

        public void ReActiveControl()
        {
            isControl = false;
        }

        void OnCollisionEnter(Collision collision)
        {
        }

        void OnCollisionExit(Collision collision)
        {
            
        }
    }
}
