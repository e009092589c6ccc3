/*
 * Holds one named frame sequence with its rate and looping flag. Awake orders the frames by sprite
 * name, and frame dropping can halve both the frames and the rate.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

namespace ColonialDefense
{
    public class SpriteAnimation : MonoBehaviour
    {
        public string AnimationName;

        public Sprite[] Frames;
		public float FramesPerSecond = 60.0f;
		public float PlaybackSpeed = 1.0f;
		
		public bool IsLooped;
		
		[HideInInspector]
		public bool DropOddFrames;
		
		
		void Awake()
		{
			SortFrames();
		}
		

		void SortFrames()
		{
			Frames = Frames.OrderBy((Sprite s) => s.name).ToArray();
		}
		
		
		/// <summary>
		/// Keeps the even-indexed frames and halves the rate so the duration stays the same: 10
		/// frames at 60 fps become 5 at 30. The flag makes repeat calls do nothing.
		/// </summary>
		public void EnableFrameDropping()
		{
			if (DropOddFrames)
				return;
		
			SortFrames();
			
			List<Sprite> remainingFrames = new List<Sprite>();
			
			for (int i = 0; i < Frames.Length; i++)
			{
				if ((i % 2) == 0)
					remainingFrames.Add( Frames[i] );
			}
			
			Frames = remainingFrames.ToArray();
			
			FramesPerSecond *= 0.50f;
			DropOddFrames = true;
		}
	}
}
