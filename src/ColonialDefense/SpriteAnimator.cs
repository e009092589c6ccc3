/*
 * Plays SpriteAnimation sequences on a UI Image through one coroutine at a time. Awake indexes
 * every child SpriteAnimation by name. Play and Transition start a coroutine that advances a
 * shared playback time each frame and maps it to a frame, optionally blending with the next frame
 * through the material's _frame2 texture. When the last frame is passed, one-shot playback raises
 * OnAnimationEnd and looping playback raises OnAnimationLoop, and either then starts an animation
 * queued by TransistionAtEnd.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

namespace ColonialDefense
{
    public class SpriteAnimator : MonoBehaviour
    {
        public event Action<string> OnAnimationEnd;
        public event Action<string> OnAnimationLoop;
        /// <summary>
        /// Scales elapsed time: 2 plays twice as fast, and 0 holds the current frame.
        /// </summary>
        public float PlaybackRate = 1.0f;
        /// <summary>
        /// Selects UpdateArtFrameBlended over UpdateArtFrame. The blended path writes the next
        /// frame's texture to the Image material's _frame2 property.
        /// </summary>
        public bool FrameBlending = false;

        private Image _sprite;
        private int _frame2TextureID;
        private Material _targetMaterial;

        private SpriteAnimation _currentAnimation;
        private float _playbackTime = 0.0f;

        public SpriteAnimation AutoPlay;
        /// <summary>
        /// Animation to start when the current one next ends or wraps; it is cleared once started.
        /// </summary>
        private SpriteAnimation _pendingTransistion;
        private Dictionary<string, SpriteAnimation> _animationsByName;
        
        // Internals
        private bool _hasReachedEnd;

        void Awake()
        {
            _sprite = GetComponent<Image>();
            _frame2TextureID = Shader.PropertyToID("_frame2");
            _pendingTransistion = null;
            _animationsByName = new Dictionary<string, SpriteAnimation>();
            
            var animations = GetComponentsInChildren<SpriteAnimation>();
            foreach (var anim in animations)
            {
                // A later child with the same name replaces an earlier one in the lookup.
                _animationsByName[anim.AnimationName] = anim;
            }
        }

		void Start()
        {
			if (AutoPlay != null)
			{
				PlayAnimation(AutoPlay);
			}
        }
		
		/// <summary>
		/// Restarts the AutoPlay animation from time zero.
		/// </summary>
		public void Replay()
		{
			if (AutoPlay != null)
			{
				PlayAnimation(AutoPlay);
			}
		}

        public bool IsPlaying
        {
            get;
            private set;
        }

        public SpriteAnimation CurrentAnimation
        {
            get { return _currentAnimation; }
        }

        /// <summary>
        /// Resets time to zero and stops any running playback coroutine first, so only one
        /// coroutine ever drives the Image.
        /// </summary>
        public void PlayAnimation(SpriteAnimation animation)
        {
            if (animation == null)
                return;

            _currentAnimation = animation;
            _playbackTime = 0.0f;
            StopAllCoroutines();
            _hasReachedEnd = false;
            if (animation.IsLooped)
            {
                StartCoroutine(PlayAnimationLooping());
            }
            else
            {
                StartCoroutine(PlayAnimationOnce());
            }
        }

        public void PlayAnimation(string animationName)
        {
            SpriteAnimation anim;
            if (_animationsByName.TryGetValue(animationName, out anim))
            {
                PlayAnimation(anim);
            }
        }

        public SpriteAnimation FindAnimation(string animationName)
        {
            SpriteAnimation anim = null;
            _animationsByName.TryGetValue(animationName, out anim);
            return anim;
        }

        /// <summary>
        /// Unlike PlayAnimation, this keeps the current playback time, so the new animation
        /// continues from the same point; for example, 0.5 s in shows its frame at 0.5 s.
        /// </summary>
        public void TransitionAnimation(SpriteAnimation animation)
        {
            _currentAnimation = animation;
            StopAllCoroutines();
            _hasReachedEnd = false;
            if (animation.IsLooped)
            {
                StartCoroutine(PlayAnimationLooping());
            }
            else
            {
                StartCoroutine(PlayAnimationOnce());
            }
        }

        public void TransitionAnimation(string animationName)
        {
            SpriteAnimation anim;
            if (_animationsByName.TryGetValue(animationName, out anim))
            {
                TransitionAnimation(anim);
            }
        }

        /// <summary>
        /// Plays at once if nothing is current. Otherwise it queues the animation, replacing any
        /// earlier queued one, until the current animation ends or wraps.
        /// </summary>
        public void TransistionAtEnd(SpriteAnimation animation)
        {
            if (_currentAnimation == null)
            {
                PlayAnimation(animation);
            }
            else
            {
                _pendingTransistion = animation;
            }
        }

        public void TransistionAtEnd(string animationName)
        {
            SpriteAnimation anim;
            if (_animationsByName.TryGetValue(animationName, out anim))
            {
                TransistionAtEnd(anim);
            }
        }

        private void UpdateArtFrame()
        {
            // Time multiplied by the rate gives a fractional frame, which is rounded to the
            // nearest: 0.1 s at 60 fps gives frame 6.
            float normIndex = _playbackTime*_currentAnimation.FramesPerSecond;
            int index = Mathf.RoundToInt(normIndex); // Nearest Neighbor
            
            if (index < 0)
                index = 0;

            // Past the last frame, the code holds that frame, flags the end and resets time to
            // zero, so a looping coroutine restarts from frame 0.
            if (index >= _currentAnimation.Frames.Length)
            {
                _sprite.sprite = _currentAnimation.Frames[_currentAnimation.Frames.Length - 1];
                _hasReachedEnd = true;
                _playbackTime = 0.0f;
                return;
            }

            if (_sprite != null)
            {
                _sprite.sprite = _currentAnimation.Frames[index];
            }
        }

        private void UpdateArtFrameBlended()
        {
            float normIndex = _playbackTime*_currentAnimation.FramesPerSecond;
            // Floor gives the shown frame, and the next frame is the blend partner: 0.11 s at 60
            // fps shows frame 6 with frame 7 in _frame2.
            int index1 = Mathf.FloorToInt(normIndex);
            normIndex -= index1;
            
            // Use Next frame as blending
            int index2 = index1 + 1;
            
            // Ends one frame earlier than unblended playback, as soon as the partner frame would
            // fall past the last one.
            if (index2 > (_currentAnimation.Frames.Length - 1))
            {
                _sprite.sprite = _currentAnimation.Frames[_currentAnimation.Frames.Length - 1];
                _sprite.material.SetTexture(_frame2TextureID, _currentAnimation.Frames[_currentAnimation.Frames.Length - 1].texture);
                _hasReachedEnd = true;
                _playbackTime = 0.0f;
                return;
            }

            _sprite.sprite = _currentAnimation.Frames[index1];
            _sprite.material.SetTexture(_frame2TextureID, _currentAnimation.Frames[index2].texture);
        }

        void Update()
        {
        }

        private IEnumerator PlayAnimationOnce()
        {
            while (!_hasReachedEnd)
            {
                // Time advances before the frame is chosen, so the first frame shown already
                // includes one frame's delta.
                _playbackTime += Time.deltaTime * PlaybackRate;

                if (FrameBlending)
                {
                    UpdateArtFrameBlended();
                }
                else
                {
                    UpdateArtFrame();
                }

                if (_hasReachedEnd)
                {
                    if (OnAnimationEnd != null)
                    {
                        OnAnimationEnd(_currentAnimation.AnimationName);
                    }

                    // The queued animation takes over. PlayAnimation stops all coroutines and
                    // starts a fresh one, so this coroutine exits.
                    if (_pendingTransistion != null)
                    {
                        PlayAnimation(_pendingTransistion);
                        _pendingTransistion = null;
                        yield break;
                    }

                    // Clearing the current animation marks the animator idle, so a later
                    // TransistionAtEnd plays immediately.
                    _currentAnimation = null;
                    yield break;
                }

                yield return null;
            }
        }

        private IEnumerator PlayAnimationLooping()
        {
            while (true)
            {
                _playbackTime += Time.deltaTime * PlaybackRate;

                if (FrameBlending)
                {
                    UpdateArtFrameBlended();
                }
                else
                {
                    UpdateArtFrame();
                }
                
                if (_hasReachedEnd)
                {
                    // The flag was set by the frame update on wrap; clearing it here reports each
                    // wrap exactly once while the loop keeps running.
                    _hasReachedEnd = false;
                    if (OnAnimationLoop != null)
                    {
                        OnAnimationLoop(_currentAnimation.AnimationName);
                    }

                    // A queued animation can only take over at a wrap, never in the middle of a
                    // loop.
                    if (_pendingTransistion != null)
                    {
                        PlayAnimation(_pendingTransistion);
                        _pendingTransistion = null;
                        yield break;
                    }
                }

                yield return null;
            }
        }

    }

}
