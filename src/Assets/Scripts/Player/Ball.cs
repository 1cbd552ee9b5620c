/*
 * Drives a rolling ball with physics: input axes become torque measured from the camera's facing,
 * and the same physics step handles jumping, air control, carrying by moving platforms and ground
 * checks. Start wires the components, builds the HUD controller, attaches a PlayerCamera to the
 * main camera and applies the jelly setting. Update handles the visuals (heat tint, jelly squash,
 * syncing the render object) and respawns on overheating or when time runs out. OnCollisionStay
 * sets isGrounded, and the next FixedUpdate reads it, forwards it to BallSound and clears it, so
 * the flag reflects only the latest physics step's contacts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.CrossPlatformInput;
using Assets.Scripts.Managers;
using UnityEngine;

namespace Assets.Scripts.Player
{
    /// <summary>
    /// Start reads PointManager straight away, so the attribute guarantees it is present.
    /// </summary>
    [RequireComponent(typeof(PointManager))]
    public class Ball : MonoBehaviour
    {
        /// <summary>
        /// Update pins this body to the ball, so only the attached body lags behind, and the gap
        /// between the two drives the squash.
        /// </summary>
        public Transform JelleMainBody;
        public Transform JelleAtachedBody;
        /// <summary>
        /// Update moves this visible object to the ball; its first child gets the ball's rotation
        /// and carries the tinted material.
        /// </summary>
        public Transform RenderBallObject;
        public CameraMode InitialMode;

        /// <summary>
        /// Collider radius plus 0.3; used both as the downward ray length and, halved, as the
        /// ground threshold in OnCollisionStay.
        /// </summary>
        private float raycastLength;
        private Transform transform;
        private Rigidbody rigidbody;
        private PlayerCamera camera;
        private Material material;
        private BallSound ballSound;
        private BallInterfaceController interfaceController;

        private bool isGrounded;
        
        public PointManager PointManager { get; private set; }

        /// <summary>
        /// Holds the last platform under the ball, keyed by collider instance ID, so GetComponent
        /// runs only when the platform changes; the default key is 0.
        /// </summary>
        private KeyValuePair<int, Platform> cachingPlatform;
        
        /// <summary>
        /// The camera sits at player position minus its shift, so this offset starts it 10 units
        /// above the ball and 10 along +x.
        /// </summary>
        private Vector3 cameraDistance = new Vector3(-10f, -10f, 0f);
        
        public float MovePower = 5f;
        
        public float JumpPower = 3f;
        
        public float StopPower = 0.2f;
        
        public float JumpMovePower = 0.1f;
        
        public float JumpMaxSpeed = 12f;
        
        /// <summary>
        /// When the temperature reaches this value the ball respawns; it is also the divisor for
        /// the red tint.
        /// </summary>
        public float MaxTempreche = 100f;
        
        /// <summary>
        /// Rises by 20 per second inside "Gun" triggers and cools by 10 per second in Update, so
        /// standing in one heats by a net 10 per second: 0 to 100 in about 10 s.
        /// </summary>
        private float currentTemperature;
        
        public bool IsJelle = true;

        private void Start()
        {
            transform = GetComponent<Transform>();
            PointManager = GetComponent<PointManager>();

            ballSound = GetComponent<BallSound>();

            rigidbody = GetComponent<Rigidbody>();

            interfaceController = new BallInterfaceController();
            
            interfaceController.UpdateScore(PointManager.PointCount, PointManager.TimeCount);
            
            // The camera component is added at runtime and needs this ball to follow, so Init must
            // run before its first Update.
            camera = UnityEngine.Camera.main.gameObject.AddComponent<PlayerCamera>();
            camera.Init(this, cameraDistance, InitialMode);

            // Example: radius 0.5 gives 0.8.
            raycastLength = GetComponent<SphereCollider>().radius + 0.3f;

            var saveManager = SaveManager.CurrentManager;

            // The callback is applied once by hand right after subscribing, so the jelly flag is
            // valid before the first frame.
            saveManager.SubscribeForNewSettings(SetUpJelly);

            SetUpJelly(saveManager.GetSettings());

            currentTemperature = 0f;

            // Renderer.material returns an instance for this renderer, so tinting does not change
            // the shared asset.
            material = RenderBallObject.GetChild(0).GetComponent<Renderer>().material;
        }

        private void Update()
        {
            // The overheat check runs before cooling, so reaching the maximum in a Gun trigger
            // respawns on the next frame.
            if (currentTemperature >= MaxTempreche)
            {
                ResetBall();
            }

            if (currentTemperature > 0f)
            {
                currentTemperature -= Time.deltaTime * 10f;

                // Green and blue fall as heat rises: temperature 50 of 100 gives val 0.5 and
                // colour (1, 0.5, 0.5); at 0 the ball is white.
                var val = System.Math.Max(0f, 1 - (currentTemperature / MaxTempreche));

                material.color = new Color(1f, val, val);
            }

            if (IsJelle)
            {
                // Squash from the lag between bodies: if the main body is 0.4 above the attached
                // one, shift.y is 0.1 and the visible height scale is 0.9; horizontal lag counts
                // half as much.
                var shift = (JelleMainBody.position - JelleAtachedBody.position);
              
                shift.x /= 8f;
                shift.z /= 8f;
                shift.y /= 4f;

                RenderBallObject.localScale = Vector3.one - shift;
                
            }

            RenderBallObject.position = transform.position;
            RenderBallObject.GetChild(0).rotation = transform.rotation;

            
            JelleMainBody.position = transform.position;

            // Running out of time respawns with the flag passed on to PointManager.Reset.
            if (PointManager.timeCount <= 0f)
            {
                ResetBall(true);
            }
        }

        private void FixedUpdate()
        {
            interfaceController.UpdateScore(PointManager.PointCount, PointManager.TimeCount);

            var shift = Vector3.zero;

            var horizontal = CrossPlatformInputManager.GetAxis("Horizontal");
            var vertical = CrossPlatformInputManager.GetAxis("Vertical");

            // Below a 0.01 deadzone on both axes, spin is damped: with StopPower 0.2, each step
            // removes 20% of the remaining angular velocity.
            if (System.Math.Abs(horizontal) < 0.01f && System.Math.Abs(vertical) < 0.01f)
            {
                rigidbody.angularVelocity = Vector3.Lerp(rigidbody.angularVelocity, Vector3.zero,
                    StopPower);
            }

            // The axes are remapped for each of the four camera angles so a given stick direction
            // rolls the ball the same way on screen; any other mode throws.
            switch (camera.CurrentMode)
            {
                case CameraMode.Back:
                    shift = new Vector3(horizontal, 0f, vertical) * MovePower;
                    break;
                case CameraMode.Right:
                    shift = new Vector3(-vertical, 0f, horizontal) * MovePower;
                    break;
                case CameraMode.Front:
                    shift = new Vector3(-horizontal, 0f, -vertical) * MovePower;
                    break;
                case CameraMode.Left:
                    shift = new Vector3(vertical, 0f, -horizontal) * MovePower;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            rigidbody.AddTorque(shift, ForceMode.Impulse);

            // Air control: while airborne and below JumpMaxSpeed horizontally, the torque axis
            // turned 90° about y gives the travel direction. Normalising makes the push
            // JumpMovePower whatever the stick magnitude, e.g. shift (0,0,5) becomes force
            // (-0.1,0,0).
            if (!isGrounded)
            {
                if (new Vector2(rigidbody.velocity.x, rigidbody.velocity.z).magnitude < JumpMaxSpeed)
                {
                    shift.Normalize();

                    rigidbody.AddForce(new Vector3(-shift.z, 0f, shift.x) * JumpMovePower);
                }
            }

            RaycastHit raycastHitInfo;

            var raycasted = Physics.Raycast(transform.position, Vector3.down, out raycastHitInfo, raycastLength,
                -261);
            
            // Jump sets vertical speed to JumpPower instead of adding to it, so holding the button
            // re-applies it on every step the ball still touches ground.
            if (interfaceController.IsJump)
            {
                if (isGrounded || raycasted)
                {
                    var velocity = rigidbody.velocity;
                    velocity.y = JumpPower;

                    rigidbody.velocity = velocity;
                }
            }

            // Carrying by a platform: on each axis the ball keeps its own velocity or takes the
            // platform's, whichever is larger in magnitude. Example: ball x 1, platform x -3 gives
            // -3; ball x 5 stays 5.
            if (raycasted && raycastHitInfo.collider.gameObject.tag == "Platform")
            {
                if (cachingPlatform.Key != raycastHitInfo.collider.GetInstanceID())
                {
                    cachingPlatform =
                        new KeyValuePair<int, Platform>(raycastHitInfo.collider.GetInstanceID(),
                            raycastHitInfo.collider.GetComponent<Platform>());
                }

                rigidbody.velocity = new Vector3(
                    Mathf.Abs(rigidbody.velocity.x) > Mathf.Abs(cachingPlatform.Value.Velocity.x)
                        ? rigidbody.velocity.x
                        : cachingPlatform.Value.Velocity.x,
                    Mathf.Abs(rigidbody.velocity.y) > Mathf.Abs(cachingPlatform.Value.Velocity.y)
                        ? rigidbody.velocity.y
                        : cachingPlatform.Value.Velocity.y,
                    Mathf.Abs(rigidbody.velocity.z) > Mathf.Abs(cachingPlatform.Value.Velocity.z)
                        ? rigidbody.velocity.z
                        : cachingPlatform.Value.Velocity.z);
            }

            // The sound gets the flag before it is cleared, since only the next OnCollisionStay
            // can set it again.
            ballSound.IsGrounded = isGrounded;

            isGrounded = false;
        }

        /// <summary>
        /// Respawns at the parent's origin and clears heat, tint and linear velocity; resetByTime
        /// is passed on to PointManager.Reset.
        /// </summary>
        private void ResetBall(bool resetByTime = false)
        {
            material.SetColor("_Color", new Color(1f, 1f, 1f));

            currentTemperature = 0f;

            camera.UpdateCameraType(InitialMode);

            ballSound.Respawn();

            transform.localPosition = Vector3.zero;

            if (IsJelle)
            {
                JelleMainBody.localPosition = Vector3.zero;
                JelleAtachedBody.localPosition = Vector3.zero;
            }

            rigidbody.velocity = Vector3.zero;

            PointManager.Reset(resetByTime);
        }

        /// <summary>
        /// Settings callback; the scale is reset so a squash does not stay frozen once jelly mode
        /// is turned off.
        /// </summary>
        private void SetUpJelly(SaveManager.SettingsParameters parameters)
        {
            IsJelle = parameters.JellyBall;
            RenderBallObject.localScale = Vector3.one;
        }

        private void OnTriggerEnter(Collider collider)
        {
            CheckTriggerEnter(collider);
        }

        private void OnTriggerStay(Collider collider)
        {
            CheckTriggerStay(collider);
        }

        private void OnCollisionStay(Collision collisionInfo)
        {
            // Only a contact below the centre by more than half raycastLength counts as ground:
            // with radius 0.5 that is 0.4, so side hits against walls are ignored.
            if (collisionInfo.contacts[0].point.y < transform.position.y - raycastLength / 2f)
            {
                isGrounded = true;
            }
        }

        private void CheckTriggerEnter(Collider collider)
        {
            // Tags not listed here are ignored.
            switch (collider.tag)
            {
                case "FallArea":
                    ResetBall();
                    break;
                case "Point":
                    PointManager.GetPoint(collider);
                    ballSound.Point();
                    break;
                case "Time":
                    PointManager.GetTime(collider);
                    ballSound.Time();
                    break;
                // Points are saved and the next level unlocked before the panel appears; the panel
                // pauses the game.
                case "Finish":
                    PointManager.SavePoints();

                    SaveManager.CurrentManager.OpenNewLevelAfterFinishCurrent();

                    interfaceController.ShowNextLevelPanel(PointManager.PointCount, PointManager.TimeCount, PointManager.TimeBonus);
                    break;
            }
        }
        
        private void CheckTriggerStay(Collider collider)
        {
            switch (collider.tag)
            {
                case "Gun":
                    // Called on each physics step the ball stays inside a Gun trigger, adding 20
                    // per second of contact.
                    currentTemperature += Time.deltaTime * 20f;
                    break;
            }
        }
        
        void OnDestroy()
        {
            // Unsubscribing stops SaveManager from calling SetUpJelly on a destroyed ball.
            SaveManager.CurrentManager.Unsubscribe(SetUpJelly);
        }
    }
}
