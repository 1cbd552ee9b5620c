using UnityEngine;

namespace Assets.Scripts.CrossPlatformInput
{
    /// <summary>
    /// Tells horizontal swipes of the mouse (a touch on a phone)
    /// </summary>
    public class SwipeController : MonoBehaviour
    {
        /// <summary>
        /// A swipe's direction
        /// </summary>
        public enum SwipeType
        {
            /// <summary>No swipe</summary>
            None,
            /// <summary>A drag to the left</summary>
            LeftSwipe,
            /// <summary>A drag to the right</summary>
            RightSwipe
        }

        private static SwipeController instance;

        private int frame = -1;
        private Vector3 startPosition;
        private SwipeType swipeType;

        /// <summary>
        /// The kept controller, made on first use
        /// </summary>
        public static SwipeController Instance
        {
            get
            {
                if (instance == null)
                {
                    var gameObject = new GameObject("SwipeController");
                    DontDestroyOnLoad(gameObject);
                    instance = gameObject.AddComponent<SwipeController>();
                }

                return instance;
            }
        }

        /// <summary>
        /// The swipe that ended this frame, the same for every reader of the frame
        /// </summary>
        public SwipeType CurrentSwiperType
        {
            get
            {
                ReadInput();
                return swipeType;
            }
        }

        private void Update()
        {
            ReadInput();
        }

        /// <summary>
        /// Reads the button once a frame: a press keeps the start, a release after a mostly
        /// horizontal drag of more than a fifth of the screen is a swipe
        /// </summary>
        private void ReadInput()
        {
            if (frame == Time.frameCount)
            {
                return;
            }

            frame = Time.frameCount;
            swipeType = SwipeType.None;

            if (Input.GetMouseButtonDown(0))
            {
                startPosition = Input.mousePosition;
            }

            if (Input.GetMouseButtonUp(0))
            {
                var drag = Input.mousePosition - startPosition;

                if (Mathf.Abs(drag.x) > Screen.width / 5f && Mathf.Abs(drag.x) > Mathf.Abs(drag.y))
                {
                    swipeType = drag.x < 0f ? SwipeType.LeftSwipe : SwipeType.RightSwipe;
                }
            }
        }
    }
}
