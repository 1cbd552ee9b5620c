/*
 * Adds a coroutine form of Animation.Play that can run a clip in real time, so the clip keeps
 * moving while Time.timeScale is 0, and calls an optional callback when it ends. The caller must
 * run the returned enumerator with StartCoroutine. Because Animation has its own Play(string),
 * this extension is chosen only when the bool argument is passed.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Utilities
{
    /// <summary>
    /// The extention for unity animation
    /// </summary>
    public static class AnimationExtention
    {
        /// <summary>
        /// Stub for normal animation
        /// </summary>
        /// <param name="animation">Animation of object</param>
        /// <param name="clipName">clip name</param>
        /// <param name="useTimeScale">play animation with timescale</param>
        /// <param name="onComplete">Action to do when end</param>
        /// <returns></returns>
        public static IEnumerator Play(this Animation animation, string clipName, bool useTimeScale, System.Action onComplete = null)
        {
            Debug.Log( " Overwritten Play animation, useTimeScale ? " + useTimeScale);
            if (!useTimeScale)
            {
                Debug.Log(" Started this animation!(" + clipName + " ) ");
                var currentState = animation[clipName];
                var isPlaying = true;
                float progressTime = 0F;
                float timeAtLastFrame = 0F;
                float timeAtCurrentFrame = 0F;
                float deltaTime = 0F;

                // Inside the extension, this call binds to Animation.Play(string) itself, since
                // instance methods take precedence over extension methods.
                animation.Play(clipName);
                timeAtLastFrame = Time.realtimeSinceStartup;

                while (isPlaying)
                {
                    timeAtCurrentFrame = Time.realtimeSinceStartup;
                    // Elapsed time comes from realtimeSinceStartup, which ignores timeScale.
                    deltaTime = timeAtCurrentFrame - timeAtLastFrame;
                    timeAtLastFrame = timeAtCurrentFrame;

                    progressTime += deltaTime;
                    // The clip is positioned by hand and sampled each frame. Example: a 2 s clip
                    // with frames 0.5 s apart gets normalizedTime 0.25, 0.5, 0.75 and 1.0, then
                    // the loop stops.
                    currentState.normalizedTime = progressTime / currentState.length;
                    animation.Sample();

                    if (progressTime >= currentState.length)
                    {
                        // A looping clip restarts from zero and never leaves this loop, so
                        // onComplete is never reached for it.
                        if (currentState.wrapMode != WrapMode.Loop)
                        {
                            isPlaying = false;
                        }
                        else
                        {
                            progressTime = 0.0f;
                        }
                    }

                    yield return new WaitForEndOfFrame();
                }
                yield return null;
            }
            else
            {
                animation.Play(clipName);
                // Waits while any clip on this Animation is playing, not only clipName, and scaled
                // time applies here.
                while (animation.isPlaying)
                {
                    yield return null;
                }
            }

            if (onComplete != null)
            {
                Debug.Log( " Start onComplete");
                onComplete();
            }
        }
    }
}
