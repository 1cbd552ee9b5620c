/*
 * A free-fly camera that turns with the mouse, moves with the numeric keypad and saves PNG
 * screenshots at a fixed resolution. Update handles looking and moving each frame, and LateUpdate
 * renders a screenshot when K is pressed or TakeHiResShot was called. Pressing L hands control
 * back by clearing isFlying on the PlayerCamera component and disabling this script.
 */
using System;
using UnityEngine;

public class FlyingCamera : MonoBehaviour
{
    private float mainSpeed = 10f;
    private float shiftAdd = 50f;
    private float maxShift = 100f;
    private float camSens = 0.15f;
    /// <summary>
    /// Holds the previous mouse position between frames; its starting value only affects the first
    /// frame's delta.
    /// </summary>
    private Vector3 lastMouse = new Vector3(255, 255, 255);
    private float totalRun = 1.0f;
    public int resWidth = 1920;
    public int resHeight = 1080;
    bool takeHiResShot = false;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.L))
        {
            GetComponent<Assets.Scripts.PlayerCamera>().isFlying = false;
            enabled = false;
        }
        // The mouse delta becomes a rotation: vertical movement changes pitch, horizontal movement
        // changes yaw, and roll is forced to 0. Example: moving 10 pixels right adds 1.5 degrees
        // of yaw.
        lastMouse = Input.mousePosition - lastMouse;
        lastMouse = new Vector3(-lastMouse.y * camSens, lastMouse.x * camSens, 0);
        lastMouse = new Vector3(transform.eulerAngles.x + lastMouse.x, transform.eulerAngles.y + lastMouse.y, 0);
        transform.eulerAngles = lastMouse;
        lastMouse = Input.mousePosition;

        //Mouse  camera angle done.  

        //Keyboard commands
        if (Input.GetKey(KeyCode.Keypad7))
        {
            // Keypad 7 and 9 turn by a fixed 2.5 degrees per frame, so the turning rate depends on
            // the frame rate.
            transform.rotation = Quaternion.Euler(new Vector3(transform.eulerAngles.x, transform.eulerAngles.y - 2.5f, transform.eulerAngles.z));
        }
        if (Input.GetKey(KeyCode.Keypad9))
        {
            transform.rotation = Quaternion.Euler(new Vector3(transform.eulerAngles.x, transform.eulerAngles.y + 2.5f, transform.eulerAngles.z));
        }
        float f = 0.0f;
        Vector3 p = GetBaseInput();
        if (Input.GetKey(KeyCode.Keypad0))
        {
            // Holding Keypad 0 grows totalRun by the elapsed seconds and scales speed by totalRun
            // times 50, capped at 100 per axis. Example: totalRun 1 gives 50 units/s, and after
            // one more second it reaches 2 and hits the cap.
            totalRun += Time.deltaTime;
            p = p * totalRun * shiftAdd;
            p.x = Mathf.Clamp(p.x, -maxShift, maxShift);
            p.y = Mathf.Clamp(p.y, -maxShift, maxShift);
            p.z = Mathf.Clamp(p.z, -maxShift, maxShift);
        }
        else
        {
            // Releasing the boost halves totalRun each frame but never below 1, so the next boost
            // starts near 50.
            totalRun = Mathf.Clamp(totalRun * 0.5f, 1f, 1000f);
            p = p * mainSpeed;
        }

        p = p * Time.deltaTime;
        if (Input.GetKey(KeyCode.Keypad2))
        { //If player wants to move on X and Z axis only
            // Moves in local space, then restores the old height so that Keypad 2 keeps the camera
            // level.
            f = transform.position.y;
            transform.Translate(p);
            transform.position = new Vector3(transform.position.x, f, transform.position.z);
        }
        else
        {
            transform.Translate(p);
        }
    }
    public static string ScreenShotName(int width, int height)
    {
        if (!System.IO.Directory.Exists(Application.dataPath + "/screenshots"))
        {
            System.IO.Directory.CreateDirectory(Application.dataPath + "/screenshots");
        }
        // Names go down to the second, so two shots taken in the same second share a name and the
        // later file replaces the earlier one.
        return string.Format("{0}/screenshots/screen_{1}x{2}_{3}.png",
                             Application.dataPath,
                             width, height,
                             System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
    }
    public void TakeHiResShot()
    {
        takeHiResShot = true;
    }
    void LateUpdate()
    {
        takeHiResShot |= Input.GetKeyDown(KeyCode.K);
        if (takeHiResShot)
        {
            // The camera renders once into an off-screen texture of resWidth by resHeight with a
            // 24-bit depth buffer. The pixels are read back, then both render targets are reset
            // before the textures are freed.
            RenderTexture rt = new RenderTexture(resWidth, resHeight, 24);
            Camera camera = GetComponent<Camera>();
            camera.targetTexture = rt;
            Texture2D screenShot = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);
            camera.Render();
            RenderTexture.active = rt;
            screenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
            camera.targetTexture = null;
            RenderTexture.active = null;
            Destroy(rt);
            byte[] bytes = screenShot.EncodeToPNG();
            Destroy(screenShot);
            string filename = ScreenShotName(resWidth, resHeight);
            System.IO.File.WriteAllBytes(filename, bytes);
            Debug.Log(string.Format("Took screenshot to: {0}", filename));
            takeHiResShot = false;
        }
    }

    private Vector3 GetBaseInput()
    { //returns the basic values, if it's 0 than it's not active.
        Vector3 velocity = new Vector3();
        if (Input.GetKey(KeyCode.Keypad8))
        {
            velocity += new Vector3(0, 0, 1);
        }
        if (Input.GetKey(KeyCode.Keypad5))
        {
            velocity += new Vector3(0, 0, -1);
        }
        if (Input.GetKey(KeyCode.Keypad4))
        {
            velocity += new Vector3(-1, 0, 0);
        }
        if (Input.GetKey(KeyCode.Keypad6))
        {
            velocity += new Vector3(1, 0, 0);
        }
        return velocity;
    }
}
