/*
 * Follow camera that Ball adds to the main camera. It keeps an offset from the player, rotated in
 * 90° steps around y for the four CameraMode values, and left or right swipes step through them.
 * Each frame it eases position and rotation toward the target. Pressing L enables a FlyingCamera
 * and stops this follow logic while isFlying stays true.
 */
using Assets.Scripts.Player;
using UnityEngine;
using Assets.Scripts.CrossPlatformInput;

namespace Assets.Scripts
{
    public class PlayerCamera : MonoBehaviour
    {
        private Ball player;
        private Vector3 backShift;
        private Vector3 shift;
        private FlyingCamera flyCamera;
        private Transform playerTransform;
        
        public CameraMode CurrentMode { get; private set; }
        
        public bool isFlying = false;

        /// <summary>
        /// Must run before the first Update, which reads playerTransform; it also snaps the camera
        /// into place so play does not start with a long glide.
        /// </summary>
        public void Init(Ball player, Vector3 shift, CameraMode currentMode)
        {
            this.player = player;
            backShift = shift;

            this.shift = backShift;

            playerTransform = player.transform;

            CurrentMode = currentMode;
            UpdateShift();

            transform.position = playerTransform.position - this.shift;
        }

        public void UpdateCameraType(CameraMode mode)
        {
            CurrentMode = mode;
            UpdateShift();
        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.L))
            {
                isFlying = true;

                if (flyCamera == null)
                {
                    flyCamera = gameObject.AddComponent<FlyingCamera>();
                }

                flyCamera.enabled = true;
            }

            if (!isFlying)
            {
                if (SwipeController.Instance.CurrentSwiperType == SwipeController.SwipeType.LeftSwipe)
                {
                    BackCamera();
                }

                if (SwipeController.Instance.CurrentSwiperType == SwipeController.SwipeType.RightSwipe)
                {
                    NextCamera();
                }
                
                // The easing factor is frame time times 10 passed through SmoothStep: at 60 fps
                // 0.167 becomes about 0.074 per frame, and the rotation's factor of 15 gives about
                // 0.156.
                transform.position = Vector3.Slerp(transform.position, playerTransform.position - shift,
                    Mathf.SmoothStep(0f, 1f,
                        Time.smoothDeltaTime * 10f));
            
                transform.rotation = Quaternion.Slerp(transform.rotation,
                    Quaternion.LookRotation(playerTransform.position - transform.position),
                    Mathf.SmoothStep(0f, 1f,
                        Time.smoothDeltaTime * 15f));
            }
        }

        /// <summary>
        /// Relies on enum order from Back to Left; stepping past Left wraps to Back, and BackCamera
        /// wraps the other way.
        /// </summary>
        private void NextCamera()
        {
            if (CurrentMode + 1 <= CameraMode.Left)
            {
                CurrentMode += 1;
            }
            else
            {
                CurrentMode = CameraMode.Back;
            }
            
            UpdateShift();
        }

        private void BackCamera()
        {
            if (CurrentMode - 1 >= CameraMode.Back)
            {
                CurrentMode -= 1;
            }
            else
            {
                CurrentMode = CameraMode.Left;
            }
            
            UpdateShift();
        }

        /// <summary>
        /// Turns the base offset a quarter turn per mode: with (-10,-10,0), Back is (-10,-10,0),
        /// Right (0,-10,-10), Front (10,-10,0) and Left (0,-10,10), and the camera sits at player
        /// minus shift.
        /// </summary>
        private void UpdateShift()
        {
            switch (CurrentMode)
            {
                case CameraMode.Back:

                    shift = new Vector3(backShift.x, backShift.y, 0f);
                    break;
                case CameraMode.Right:
                    shift = new Vector3(0f, backShift.y, backShift.x);
                    break;
                case CameraMode.Front:
                    shift = new Vector3(-backShift.x, backShift.y, 0f);
                    break;
                case CameraMode.Left:
                    shift = new Vector3(0f, backShift.y, -backShift.x);
                    break;
            }
        }
    }
}
