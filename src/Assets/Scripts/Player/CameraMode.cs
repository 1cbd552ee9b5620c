namespace Assets.Scripts.Player
{
    /// <summary>
    /// The side the camera looks at the ball from; PlayerCamera steps through them in this order
    /// </summary>
    public enum CameraMode
    {
        /// <summary>Behind the ball</summary>
        Back,
        /// <summary>On its right</summary>
        Right,
        /// <summary>In front of it</summary>
        Front,
        /// <summary>On its left</summary>
        Left
    }
}
