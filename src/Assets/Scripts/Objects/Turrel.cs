/*
 * Drives a turret that sweeps its tower child back and forth between two yaw limits. When a
 * Player-tagged collider enters its trigger with a clear line of sight, the turret turns toward it
 * and shows a beam whose line and capsule collider stretch to the first obstacle ahead. The
 * trigger callbacks acquire or drop the target through isPlayerInRange, and Update reads that flag
 * each frame to choose between tracking and sweeping. towerAngle holds the sweep position; it is
 * saved on acquire and restored on exit. Gun volume follows the save manager's settings through a
 * subscription.
 */
using Assets.Scripts.Managers;
using UnityEngine;

namespace Assets.Scripts.Objects
{
    public class Turrel : MonoBehaviour
    {
        /// <summary>
        /// Divided by 25 in Start to give the per-frame step in degrees; the default 5 gives 0.2.
        /// </summary>
        public float RotationSpeed = 5.0f;
        public float MaxAngle = 360.0f;
        public float MinAngle = 0;
        public float FreeWay = 15.0f;
        public bool Loop = false;
        public RotationSide Side = RotationSide.Left;
        public bool WacthBollOutZone = false;

        /// <summary>
        /// Per-frame limit in degrees, used both for the sweep step and for turning toward the
        /// player; it is not scaled by frame time.
        /// </summary>
        private float realSpeed;
        /// <summary>
        /// Signed sweep step added to towerAngle each frame; its sign flips at the limits unless
        /// Loop is set.
        /// </summary>
        private float speed;

        private LineRenderer towerGunRender;
        private CapsuleCollider towerGunCollider;

        private Transform tower;
        private GameObject towerGun;
        /// <summary>
        /// Target yaw of the sweep in degrees; with Loop it is never clamped and can run past 360
        /// or below zero.
        /// </summary>
        private float towerAngle;
        private bool isPlayerInRange;

        private Transform player;
        private int playerId;
        /// <summary>
        /// towerAngle saved when the player is acquired, so OnTriggerExit can put the sweep back
        /// there.
        /// </summary>
        private float lastRotation;

        public enum RotationSide
        {
            Left,
            Right
        }

        void Start()
        {
            realSpeed = RotationSpeed / 25;
            // Left sweeps toward smaller angles: with the default speed this gives -0.2.
            speed = (Side == RotationSide.Left ? -1 : 1) * realSpeed;

            tower = transform.FindChild("Turel tower");
            towerGun = tower.GetChild(0).gameObject;

            towerGunRender = towerGun.GetComponent<LineRenderer>();
            towerGunCollider = towerGun.GetComponent<CapsuleCollider>();

            var towerGunAudio = towerGun.GetComponent<AudioSource>();
            towerGunAudio.volume = SaveManager.CurrentManager.GetSettings().SfxVolume / 5;
            SaveManager.CurrentManager.SubscribeForNewSettings(UpdateSound);

            towerGun.SetActive(false);

            // Inverted limits are swapped so the midpoint and the bounds checks in Update hold;
            // Min 90 and Max 30 become 30 and 90.
            if (MaxAngle < MinAngle)
            {
                var tempAngle = MaxAngle;
                MaxAngle = MinAngle;
                MinAngle = tempAngle;
            }
            // Starts aimed at the middle of the range: limits 0 and 360 give 180.
            tower.localRotation = Quaternion.Euler(0, MinAngle + (MaxAngle - MinAngle) / 2, 0);
            towerAngle = MinAngle + (MaxAngle - MinAngle) / 2;

            isPlayerInRange = false;
        }

        void Update()
        {
            if (isPlayerInRange)
            {
                RaycastHit hit;
                // Line of sight is checked every frame, and any non-Player collider between tower
                // and player drops the target.
                if (Physics.Raycast(tower.position, player.transform.position - tower.position, out hit, (player.transform.position - tower.position).magnitude, -261))
                {
                    if (hit.collider.tag != "Player")
                    {
                        isPlayerInRange = false;
                        // Sweep resumes from the current facing; eulerAngles.y lies in 0..360, so
                        // a negative towerAngle is mapped back below zero, turning 350 into -10.
                        towerAngle = towerAngle > 0 ? tower.localRotation.eulerAngles.y : - (360 - tower.localRotation.eulerAngles.y);
                        towerGun.SetActive(false);
                        return;
                    }
                }
                // The beam reaches the first hit ahead, up to 100 units, and the capsule spans
                // that distance plus one, centered halfway; a hit at 9 gives height 10 and center
                // 5.
                if (Physics.Raycast(tower.position, tower.forward, out hit, 100f, -261))
                {
                    towerGunRender.SetPosition(0, new Vector3(0, 0, hit.distance));

                    towerGunCollider.center = new Vector3(0, 0, (hit.distance + 1) / 2);
                    towerGunCollider.height = hit.distance + 1;
                }
                else
                {
                    towerGunRender.SetPosition(0, new Vector3(0, 0, 100));

                    towerGunCollider.center = new Vector3(0, 0, 50);
                    towerGunCollider.height = 100;
                }

                var targetRotation = Quaternion.LookRotation(player.position - tower.position);
                // Turns at most realSpeed degrees per frame, so tracking lags a fast-moving
                // player.
                tower.rotation = Quaternion.RotateTowards(tower.rotation, targetRotation, realSpeed);
            }
            else
            {
                // The target angle moves by speed, and RotateTowards lets the real rotation follow
                // at the same per-frame limit.
                towerAngle += speed;
                tower.localRotation = Quaternion.RotateTowards(tower.localRotation, Quaternion.Euler(0, towerAngle, 0), realSpeed);
                // Without Loop the step reverses at each limit so the tower ping-pongs; with Loop
                // it keeps one direction.
                if (towerAngle <= MinAngle)
                {
                    if (!Loop)
                    {
                        speed = realSpeed;
                    }
                }
                else if (towerAngle >= MaxAngle)
                {
                    if (!Loop)
                    {
                        speed = -realSpeed;
                    }
                }
            }
        }

        public void OnTriggerEnter(Collider collider)
        {
            if (collider.tag == "Player")
            {
                RaycastHit hit;
                // A player seen only through an obstacle is ignored here; OnTriggerStay acquires
                // it later once the view clears.
                if (Physics.Raycast(tower.position, collider.transform.position - tower.position, out hit, (collider.transform.position - tower.position).magnitude, -261))
                {
                    if (hit.collider.tag != "Player")
                    {
                        return;
                    }
                }
                lastRotation = towerAngle;
                isPlayerInRange = true;
                player = collider.transform;
                playerId = collider.GetInstanceID();
                towerGun.SetActive(true);
                towerGunCollider.enabled = true;
            }
        }

        public void OnTriggerExit(Collider collider)
        {
            // Matches by instance ID, so only the tracked collider ends tracking.
            if (collider.GetInstanceID() == playerId)
            {
                isPlayerInRange = false;
                // The sweep continues from where it was when the player was first acquired.
                towerAngle = lastRotation;
                towerGun.SetActive(false);
                towerGunCollider.enabled = false;
            }
        }

        public void OnTriggerStay(Collider collider)
        {
            if (collider.tag == "Player")
            {
                RaycastHit hit;
                if (Physics.Raycast(tower.position, collider.transform.position - tower.position, out hit, (collider.transform.position - tower.position).magnitude, -261))
                {
                    if (hit.collider.tag != "Player")
                    {
                        return;
                    }
                }
                // Acquires only when not already tracking, so lastRotation keeps the angle from
                // before the first acquire.
                if (!isPlayerInRange)
                {
                    lastRotation = towerAngle;
                    isPlayerInRange = true;
                    towerGun.SetActive(true);
                    towerGunCollider.enabled = true;
                    player = collider.transform;
                    playerId = collider.GetInstanceID();
                }
            }
        }

        private void UpdateSound(SaveManager.SettingsParameters settingsParameters)
        {
            var towerGunAudio = towerGun.GetComponent<AudioSource>();
            // Uses the same scaling as Start: the volume is a fifth of the setting.
            towerGunAudio.volume = settingsParameters.SfxVolume / 5;
        }

        private void OnDestroy()
        {
            // Pairs with the subscription made in Start.
            SaveManager.CurrentManager.Unsubscribe(UpdateSound);
        }
    }
}
