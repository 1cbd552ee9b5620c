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
        /// <param name="animation">Animatino of object</param>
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
                var _currState = animation[clipName];
                var isPlaying = true;
                float _startTime = 0F;
                float _progressTime = 0F;
                float _timeAtLastFrame = 0F;
                float _timeAtCurrentFrame = 0F;
                float deltaTime = 0F;

                animation.Play(clipName);
                _timeAtLastFrame = Time.realtimeSinceStartup;

                while (isPlaying)
                {
                    _timeAtCurrentFrame = Time.realtimeSinceStartup;
                    deltaTime = _timeAtCurrentFrame - _timeAtLastFrame;
                    _timeAtLastFrame = _timeAtCurrentFrame;

                    _progressTime += deltaTime;
                    _currState.normalizedTime = _progressTime / _currState.length;
                    animation.Sample();

                    if (_progressTime >= _currState.length)
                    {
                        if (_currState.wrapMode != WrapMode.Loop)
                        {
                            isPlaying = false;
                        }
                        else
                        {
                            _progressTime = 0.0f;
                        }
                    }

                    yield return new WaitForEndOfFrame();
                }
                yield return null;
            }
            else
            {
                animation.Play(clipName);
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
